// Stands in for the Unity engine: BaseEventData, what a UI event carries: the event system it came from.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        protected readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
        }
    }
}
