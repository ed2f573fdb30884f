// Stands in for the Unity engine: Font, a typeface asset known by its name.
namespace UnityEngine
{
    public class Font : Object
    {
        internal Font()
        {
        }
    }
}
