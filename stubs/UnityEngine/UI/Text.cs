// Stands in for the Unity engine: Text, a UI element showing a string in a font.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";

        public Font font { get; set; }

        public int fontSize { get; set; } = 14;
    }
}
