// Stands in for the Unity engine: Scrollbar, a Selectable a scroll view is moved with.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
    }
}
