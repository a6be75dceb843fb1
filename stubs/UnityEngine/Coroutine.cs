// Stand-in for Unity's yield instructions and Coroutine. The engine (Engine.cs) steps
// coroutines on the frame clock.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Yield instructions here only carry their wait, and Engine's Step records which one a
    /// coroutine yielded so that Coroutine.Ready can test it each frame.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float seconds;
        private float until = -1f;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0f)
                    until = Time.realtimeSinceStartup + seconds;
                if (Time.realtimeSinceStartup < until)
                    return true;
                until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;

        /// <summary>
        /// progress is only 0 or 1, and allowSceneActivation is never read, so a load finishes
        /// either way; in Unity, progress rises during the load and a held activation stops it at
        /// 0.9.
        /// </summary>
        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        internal void Complete()
        {
            isDone = true;
            if (completed != null)
                completed(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int steppedFrame;      // the frame of the last step: resumes on a later one
        internal float resumeAt = -1f;  // WaitForSeconds, on scaled time
        internal bool endOfFrame;
        internal Coroutine waitingOn;
        internal AsyncOperation operation;
        internal IEnumerator custom;    // CustomYieldInstruction or any IEnumerator run in place

        internal bool Ready
        {
            get
            {
                // Never resumes on the frame it yielded, but at the end of that frame.
                if (endOfFrame || steppedFrame >= Time.frameCount)
                    return false;
                if (waitingOn != null)
                    return waitingOn.done;
                if (operation != null)
                    return operation.isDone;
                if (custom != null)
                    return !custom.MoveNext();
                return resumeAt < 0f || Time.time >= resumeAt;
            }
        }
    }
}
