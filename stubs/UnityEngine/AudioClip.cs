// Stands in for the Unity engine: AudioClip, a sound asset known by its name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }
}
