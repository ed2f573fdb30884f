// Stands in for the Unity engine: EventTrigger, the component a scene wires UI events to methods with; the
// host calls those methods itself.
namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
    }
}
