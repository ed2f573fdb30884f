// Stands in for the Unity engine: UnityWebRequestAsyncOperation, done when its web request's answer (or error) is in.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
