// Stands in for the Unity engine: AndroidJavaObject, a Java object reached through JNI; off Android there is none and calls give their type's default.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }
    }
}
