// Stand-in for Unity's asset types (Sprite, AudioClip, Material) and Resources: a plain,
// headless replacement written for this project. There is no art here: every asset is a blank.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }

        /// <summary>
        /// A blank sprite is 100 x 100 pixels.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, 100, 100); } }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    public sealed class Material : Object
    {
        internal Material()
        {
        }

        public Color color { get; set; } = Color.white;
    }

    public static class Resources
    {
        /// <summary>
        /// The prefab at Resources/path, kept outside the scene; null if there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            return null;
        }

        /// <summary>
        /// Nothing is loaded in the background here: the operation is done at once.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        internal static void Reset()
        {
        }
    }
}
