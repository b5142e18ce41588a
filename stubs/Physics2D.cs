// Stand-in for Unity's 2D physics (Collider2D, BoxCollider2D, CircleCollider2D, Physics2D): a
// plain, headless replacement written for this project.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal Collider2D()
        {
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
    }

    public sealed class CircleCollider2D : Collider2D
    {
    }

    public static class Physics2D
    {
        internal static void Step()
        {
        }

        internal static void Reset()
        {
        }
    }
}
