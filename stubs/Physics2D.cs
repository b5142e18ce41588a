// Stand-in for Unity's 2D physics (Collider2D, BoxCollider2D, CircleCollider2D, Physics2D): a
// plain, headless replacement written for this project. Nothing moves by physics. At each fixed
// step, every two enabled colliders on objects active in the hierarchy, one of them a trigger,
// that overlap in world space (a box by its size, offset and rotation, a circle by its radius and
// offset, both scaled) get OnTriggerEnter2D on both objects when they begin to, then
// OnTriggerStay2D at each step while they do.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        static int _nextId;
        internal readonly int id = ++_nextId;
        [SerializeField] internal bool _isTrigger;
        [SerializeField] internal Vector2 _offset;

        internal Collider2D()
        {
            Physics2D.colliders.Add(this);
        }

        internal Vector2 center { get { return transform.TransformPoint(_offset); } }

        internal Vector2 scale
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] internal Vector2 _size = Vector2.one;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        [SerializeField] internal float _radius = 0.5f;
    }

    public static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Unlike Unity, this stub fires a trigger pair with no Rigidbody2D on either object. It
        /// also sends nothing when two non-trigger colliders touch, where Unity gives
        /// OnCollisionEnter2D and its kin. And it sends no OnTriggerExit2D when a pair stops
        /// overlapping: the pair just drops out of _touching at the next step.
        /// </summary>
        internal static void Step()
        {
            colliders.RemoveAll(c => c.destroyed);
            var live = colliders.FindAll(c => c.isActiveAndEnabled);
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if ((!a._isTrigger && !b._isTrigger) || a.gameObject == b.gameObject || !a.isActiveAndEnabled || !b.isActiveAndEnabled || !Overlap(a, b))
                    {
                        continue;
                    }
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    touching.Add(pair);
                    string message = _touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    Send(a, b, message);
                    Send(b, a, message);
                }
            }
            _touching = touching;
        }

        static void Send(Collider2D to, Collider2D other, string message)
        {
            foreach (Component c in to.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && to.gameObject.activeInHierarchy)
                {
                    Player.SendMessage(mb, message, other);
                }
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                return Vector2.Distance(a.center, b.center) <= Radius(ca) + Radius(cb);
            }
            if (a is CircleCollider2D circle)
            {
                return BoxCircle((BoxCollider2D)b, circle);
            }
            if (b is CircleCollider2D circle2)
            {
                return BoxCircle((BoxCollider2D)a, circle2);
            }
            return BoxBox((BoxCollider2D)a, (BoxCollider2D)b);
        }

        static float Radius(CircleCollider2D c)
        {
            Vector2 s = c.scale;
            return c._radius * Math.Max(s.x, s.y);
        }

        static Vector2 Half(BoxCollider2D box)
        {
            return Vector2.Scale(box._size, box.scale) / 2;
        }

        static float Angle(Collider2D c)
        {
            return c.transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
        }

        static Vector2 Rotate(Vector2 v, float angle)
        {
            float cos = Mathf.Cos(angle), sin = Mathf.Sin(angle);
            return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
        }

        static bool BoxCircle(BoxCollider2D box, CircleCollider2D circle)
        {
            Vector2 local = Rotate(circle.center - box.center, -Angle(box));
            Vector2 half = Half(box);
            var nearest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
            return Vector2.Distance(local, nearest) <= Radius(circle);
        }

        static bool BoxBox(BoxCollider2D a, BoxCollider2D b)
        {
            float angleA = Angle(a), angleB = Angle(b);
            Vector2[] cornersA = Corners(a, angleA), cornersB = Corners(b, angleB);
            foreach (float angle in new[] { angleA, angleA + Mathf.PI / 2, angleB, angleB + Mathf.PI / 2 })
            {
                var axis = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                if (Separated(cornersA, cornersB, axis))
                {
                    return false;
                }
            }
            return true;
        }

        static Vector2[] Corners(BoxCollider2D box, float angle)
        {
            Vector2 half = Half(box), center = box.center;
            return new[]
            {
                center + Rotate(new Vector2(-half.x, -half.y), angle),
                center + Rotate(new Vector2(half.x, -half.y), angle),
                center + Rotate(new Vector2(half.x, half.y), angle),
                center + Rotate(new Vector2(-half.x, half.y), angle)
            };
        }

        static bool Separated(Vector2[] a, Vector2[] b, Vector2 axis)
        {
            float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
            foreach (Vector2 p in a)
            {
                float d = p.x * axis.x + p.y * axis.y;
                minA = Math.Min(minA, d);
                maxA = Math.Max(maxA, d);
            }
            foreach (Vector2 p in b)
            {
                float d = p.x * axis.x + p.y * axis.y;
                minB = Math.Min(minB, d);
                maxB = Math.Max(maxB, d);
            }
            return maxA < minB || maxB < minA;
        }

        internal static void Reset()
        {
            colliders.Clear();
            _touching.Clear();
        }
    }
}
