// Stands in for the Unity engine: UnityAction, the delegate a UnityEvent listener is.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
