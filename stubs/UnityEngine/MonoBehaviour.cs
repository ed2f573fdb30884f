// Stands in for the Unity engine: MonoBehaviour, the base of scripts (messages, Invoke, coroutines).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableSent;

        public void Invoke(string methodName, float time)
        {
            FrameDriver.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            FrameDriver.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            FrameDriver.CancelInvokes(this, null);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.CallForRoutine(this, methodName, value);
            if (routine == null)
            {
                return null;
            }
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutine.Stop(this, routine, null);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutine.Stop(this, null, methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }
    }
}
