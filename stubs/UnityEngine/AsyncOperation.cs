// Stands in for the Unity engine: AsyncOperation, work finished in the background; a coroutine yielding it waits until isDone.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private volatile bool done;
        private bool raised;
        private Action<AsyncOperation> completedHandlers;

        public bool isDone
        {
            get { return done; }
        }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        public int priority { get; set; }

        // Raised on the game's thread once the operation is done; a handler added after that is called at once.
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (raised)
                {
                    value(this);
                    return;
                }
                completedHandlers += value;
            }
            remove { completedHandlers -= value; }
        }

        // Marks the operation done (progress 1). Derived operations call it, from any thread, when their work is in;
        // completed is raised by the frame driver at the start of the next frame.
        protected internal void SetDone()
        {
            if (done)
            {
                return;
            }
            progress = 1f;
            done = true;
            FrameDriver.QueueCompleted(this);
        }

        internal void RaiseCompleted()
        {
            raised = true;
            Action<AsyncOperation> handlers = completedHandlers;
            completedHandlers = null;
            if (handlers != null)
            {
                handlers(this);
            }
        }
    }
}
