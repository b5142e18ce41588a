// Stand-in for Unity's coroutine and yield types (Coroutine, WaitForSeconds,
// CustomYieldInstruction, AsyncOperation): a plain replacement written for this project. The
// Player runs the coroutines once a frame, after Update.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        /// <summary>
        /// The frame of the last yield: nothing resumes in the frame it yielded.
        /// </summary>
        internal int yieldFrame;
        internal object waitingOn;
        internal float resumeTime;
        /// <summary>
        /// The coroutine that waits for this one to end.
        /// </summary>
        internal Coroutine waiter;
        /// <summary>
        /// Started by a yield of an IEnumerator: it runs as part of its waiter and stops with it.
        /// </summary>
        internal bool nested;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        /// <summary>
        /// Waits the given seconds of scaled time: it never ends while Time.timeScale is 0.
        /// </summary>
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        /// <summary>
        /// The coroutine resumes in the first frame in which this is false.
        /// </summary>
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation()
        {
        }

        /// <summary>
        /// Nothing loads in the background here, so every operation is done at once.
        /// </summary>
        public bool isDone { get { return true; } }
    }
}
