// Stands in for the UnityFx.Async plug-in: WebRequestResult, an asynchronous operation over a UnityWebRequest.
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace UnityFx.Async.Helpers
{
    public class WebRequestResult<T> where T : UnityWebRequest
    {
        readonly T request;

        public WebRequestResult(T request)
        {
            this.request = request;
        }

        public T WebRequest
        {
            get { return request; }
        }

        /// <summary>
        /// Raised on the game's thread once the request has its answer or its error.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Sends the request.
        /// </summary>
        public void Start()
        {
            AsyncOperation operation = request.Send();
            operation.completed += OnDone;
        }

        void OnDone(AsyncOperation operation)
        {
            EventHandler handler = Completed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
