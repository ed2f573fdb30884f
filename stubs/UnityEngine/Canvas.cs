// Stands in for the Unity engine: Canvas, the root of a UI with its sorting and the way it is drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        // Over the screen, a UI's world units are screen pixels; otherwise its camera places it on the screen.
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

        public Camera worldCamera { get; set; }
    }
}
