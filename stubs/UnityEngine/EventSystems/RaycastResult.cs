// Stands in for the Unity engine: RaycastResult, a UI object found under a pointer.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
