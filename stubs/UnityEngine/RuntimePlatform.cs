// Stands in for the Unity engine: the platforms the game asks about.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }
}
