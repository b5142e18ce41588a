// Stand-in for Unity's rendering components (Renderer, SpriteRenderer, ParticleSystem, Camera,
// Canvas, CanvasGroup): a plain, headless replacement written for this project that draws
// nothing. A particle system plays when it is enabled and is alive for its duration of scaled
// time; the main camera maps world units to screen pixels at a fixed scale.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _material;

        public Material material
        {
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// How long a burst stays alive, in seconds of scaled time.
        /// </summary>
        [SerializeField] float _duration = 1;
        [SerializeField] float _startSize = 1;
        [SerializeField] float _startSpeed = 1;
        bool _playing;
        float _startTime;

        public float startSize
        {
            get { return _startSize; }
            set { _startSize = value; }
        }

        public float startSpeed
        {
            get { return _startSpeed; }
            set { _startSpeed = value; }
        }

        public void Play(bool withChildren)
        {
            _playing = true;
            _startTime = Time.time;
        }

        public void Stop()
        {
            _playing = false;
        }

        public bool IsAlive()
        {
            return _playing && Time.time - _startTime < _duration;
        }

        internal override void Activate()
        {
            if (!_playing)
            {
                Play(true);
            }
        }

        internal override void Deactivate()
        {
            _playing = false;
        }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Screen pixels per world unit.
        /// </summary>
        internal const float Pixels_Per_Unit = 100;
        static Camera _main;

        /// <summary>
        /// The one camera: it looks at the world's origin from the centre of the screen.
        /// </summary>
        public static Camera main
        {
            get { return _main ?? (_main = new GameObject("Main Camera", true).AddComponent<Camera>()); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Pixels_Per_Unit + Screen.width / 2f, position.y * Pixels_Per_Unit + Screen.height / 2f, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3((position.x - Screen.width / 2f) / Pixels_Per_Unit, (position.y - Screen.height / 2f) / Pixels_Per_Unit, position.z);
        }

        internal static void Reset()
        {
            _main = null;
        }
    }

    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// A root canvas of a higher order is drawn over the others.
        /// </summary>
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float _alpha = 1;
        [SerializeField] bool _blocksRaycasts = true;

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp01(value); }
        }

        public bool blocksRaycasts
        {
            get { return _blocksRaycasts; }
            set { _blocksRaycasts = value; }
        }
    }
}
