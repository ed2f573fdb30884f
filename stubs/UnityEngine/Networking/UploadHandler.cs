// Stands in for the Unity engine: UploadHandler, the body a web request sends, with its content type.
namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] payload;

        public string contentType { get; set; }
    }
}
