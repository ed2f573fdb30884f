// Stands in for the Unity engine: UploadHandlerRaw, a request body given as bytes.
namespace UnityEngine.Networking
{
    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            payload = data;
        }
    }
}
