// Stands in for the Unity engine: UIBehaviour, the base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        // Active in the hierarchy and enabled.
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
