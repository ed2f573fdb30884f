// Stands in for the Unity engine: Texture, an image with a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int widthValue;
        internal int heightValue;

        public virtual int width
        {
            get { return widthValue; }
        }

        public virtual int height
        {
            get { return heightValue; }
        }
    }
}
