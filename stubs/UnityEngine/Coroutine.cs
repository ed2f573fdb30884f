// Stands in for the Unity engine: Coroutine, an IEnumerator stepped by the frame driver (null waits a frame,
// WaitForSeconds, WaitForEndOfFrame, a nested IEnumerator or Coroutine, an AsyncOperation until done).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private enum Wait
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            Routine,
            Operation
        }

        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static bool inEndOfFrame;

        private readonly MonoBehaviour owner;
        private readonly string methodName;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private bool finished;
        private Wait wait;
        private int resumeFrame;
        private float resumeTime;
        private Coroutine waitRoutine;
        private AsyncOperation waitOperation;

        private Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            running.Add(co);
            co.Resume();
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine coroutine, string methodName)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (!ReferenceEquals(co.owner, owner) || co.finished)
                {
                    continue;
                }
                if ((coroutine != null && co == coroutine) || (methodName != null && co.methodName == methodName))
                {
                    co.Finish();
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (ReferenceEquals(co.owner, owner))
                {
                    co.Finish();
                }
            }
        }

        internal static void StopEverything()
        {
            foreach (Coroutine co in running.ToArray())
            {
                co.finished = true;
            }
            running.Clear();
            inEndOfFrame = false;
        }

        // Resumes the coroutines whose wait is over, after Update.
        internal static void RunFrame()
        {
            RunPhase(false);
        }

        // Resumes the coroutines waiting for the end of the frame.
        internal static void RunEndOfFrame()
        {
            inEndOfFrame = true;
            RunPhase(true);
            inEndOfFrame = false;
        }

        private static void RunPhase(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.finished)
                {
                    continue;
                }
                if (co.owner.destroyed)
                {
                    co.Finish();
                    continue;
                }
                if (co.Ready(endOfFrame))
                {
                    co.Resume();
                }
            }
        }

        private bool Ready(bool endOfFrame)
        {
            if (endOfFrame != (wait == Wait.EndOfFrame))
            {
                return false;
            }
            switch (wait)
            {
                case Wait.NextFrame:
                case Wait.EndOfFrame:
                    return Time.frameCount >= resumeFrame;
                case Wait.Seconds:
                    return Time.frameCount >= resumeFrame && Time.time >= resumeTime;
                case Wait.Routine:
                    return waitRoutine.finished;
                case Wait.Operation:
                    return waitOperation.isDone;
            }
            return true;
        }

        private void Finish()
        {
            finished = true;
            running.Remove(this);
        }

        private void Resume()
        {
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (finished)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds)
                {
                    wait = Wait.Seconds;
                    resumeFrame = Time.frameCount + 1;
                    resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    wait = Wait.EndOfFrame;
                    resumeFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                }
                else if (current is Coroutine)
                {
                    wait = Wait.Routine;
                    waitRoutine = (Coroutine)current;
                    if (waitRoutine.finished)
                    {
                        continue;
                    }
                }
                else if (current is AsyncOperation)
                {
                    wait = Wait.Operation;
                    waitOperation = (AsyncOperation)current;
                    if (waitOperation.isDone)
                    {
                        continue;
                    }
                }
                else
                {
                    // Any other value, WaitForFixedUpdate included, just waits one frame here;
                    // Unity resumes a coroutine that yields WaitForFixedUpdate after the next
                    // physics step.
                    wait = Wait.NextFrame;
                    resumeFrame = Time.frameCount + 1;
                }
                return;
            }
        }
    }
}
