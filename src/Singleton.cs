using UnityEngine;

/// <summary>
/// A MonoBehaviour base whose static Instance is the live component of type T: the one set, else the
/// active one in the scene. Reading it never creates one, so it is null where none is loaded.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }
}
