// Stands in for the Unity engine: UnityAction and UnityAction<T0>, the delegates a UnityEvent's listeners are.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}
