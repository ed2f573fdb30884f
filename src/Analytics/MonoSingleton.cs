/*
 * Gives each MonoBehaviour type T one lazily found or created instance that survives scene loads;
 * after any instance is destroyed, Instance returns null from then on.
 */
using UnityEngine;

namespace Analytics
{
    public class MonoSingleton<T> : MonoBehaviour
        where T : MonoBehaviour
    {
        private static T s_Instance;
        public static T Instance
        {
            get
            {
                if (s_IsDestroyed)
                    return null;

                if (s_Instance == null)
                {
                    // Reuses an existing T in the scene before creating one.
                    s_Instance = FindObjectOfType(typeof(T)) as T;

                    if (s_Instance == null)
                    {
                        var instanceObj = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(instanceObj);
                        s_Instance = instanceObj.AddComponent(typeof(T)) as T;
                    }
                }

                return s_Instance;
            }
        }
        private static bool s_IsDestroyed;
        protected virtual void OnDestroy()
        {
            if (s_Instance)
                Destroy(s_Instance);

            s_Instance = null;
            // Once set, Instance never searches or creates again, even if a new T appears.
            s_IsDestroyed = true;
        }
    }
}
