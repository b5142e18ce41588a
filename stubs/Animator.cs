// Stand-in for Unity's Animator: a plain, headless replacement written for this project. It keeps
// the parameters that are set; nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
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
        }

        internal static void RunEvents()
        {
        }

        internal static void Reset()
        {
        }
    }
}
