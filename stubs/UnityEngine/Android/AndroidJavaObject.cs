// Stands in for the Unity engine: AndroidJavaObject, a Java object reached through JNI; off Android there is none and calls give their type's default.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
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

        // Releases the JNI reference; off Android there is none.
        public void Dispose()
        {
        }
    }
}
