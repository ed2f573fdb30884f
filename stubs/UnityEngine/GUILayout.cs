// Stands in for the Unity engine: the immediate-mode GUI layout. No GUI is drawn off the player, so a
// space only moves the layout cursor, which the stand-in keeps.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static float Cursor { get; private set; }

        public static void Space(float pixels)
        {
            Cursor += pixels;
        }
    }
}
