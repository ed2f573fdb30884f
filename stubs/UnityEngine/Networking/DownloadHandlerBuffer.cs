// Stands in for the Unity engine: DownloadHandlerBuffer, keeping the answer's body in memory.
namespace UnityEngine.Networking
{
    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
