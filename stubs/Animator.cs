// Stand-in for Unity's Animator: a plain, headless replacement written for this project. It keeps
// the parameters that are set; nothing animates. A prefab's data may give it animation events by
// state or trigger name: SetTrigger or Play of that name then calls each named method, after its
// time in scaled seconds, on every MonoBehaviour of the Animator's object, as Unity's animation
// events do (a method may have several times); a name that has events replaces the events still
// pending from the one before.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        static readonly List<Animator> _playing = new List<Animator>();

        /// <summary>
        /// State or trigger name, then method name and its times in seconds.
        /// </summary>
#pragma warning disable 0649
        [SerializeField] Dictionary<string, Dictionary<string, float[]>> _events;
#pragma warning restore 0649
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        readonly List<(float time, string method)> _pending = new List<(float, string)>();

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
            Schedule(name);
        }

        public void ResetTrigger(string name)
        {
            _parameters[name] = false;
        }

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            _parameters[name] = value;
        }

        public void Play(string stateName)
        {
            Schedule(stateName);
        }

        void Schedule(string name)
        {
            if (_events == null || !_events.TryGetValue(name, out Dictionary<string, float[]> events) || !enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            _pending.Clear();
            foreach (var e in events)
            {
                foreach (float time in e.Value)
                {
                    _pending.Add((Time.time + time, e.Key));
                }
            }
            _pending.Sort((a, b) => a.time.CompareTo(b.time));
            if (!_playing.Contains(this))
            {
                _playing.Add(this);
            }
        }

        internal override void OnDisabled()
        {
            _pending.Clear();
        }

        /// <summary>
        /// Calls the animation events that are due, once a frame after the coroutines.
        /// </summary>
        internal static void RunEvents()
        {
            foreach (Animator animator in _playing.ToArray())
            {
                while (animator._pending.Count > 0 && animator._pending[0].time <= Time.time && animator.isActiveAndEnabled)
                {
                    string method = animator._pending[0].method;
                    animator._pending.RemoveAt(0);
                    foreach (Component c in animator.gameObject.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && !mb.destroyed)
                        {
                            Player.SendMessage(mb, method);
                        }
                    }
                }
                if (animator._pending.Count == 0 || animator.destroyed)
                {
                    _playing.Remove(animator);
                }
            }
        }

        internal static void Reset()
        {
            _playing.Clear();
        }
    }
}
