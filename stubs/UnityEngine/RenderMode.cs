// Stands in for the Unity engine: where a canvas is drawn: over the screen, in front of a camera, or in the world.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }
}
