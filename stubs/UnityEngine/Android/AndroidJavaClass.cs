// Stands in for the Unity engine: AndroidJavaClass, a Java class reached through JNI; off Android its calls give their type's default.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
