// Stands in for the Unity engine: DownloadHandler, what a web request keeps of the answer's body.
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler
    {
        // The whole body, set once the answer is in.
        internal byte[] received;

        // The body read as UTF-8.
        public string text
        {
            get { return received == null ? null : Encoding.UTF8.GetString(received); }
        }
    }
}
