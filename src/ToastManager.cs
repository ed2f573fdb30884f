/*
 * Keeps a static reference to the last-awakened instance and shows at most one toast at a time as
 * a child of this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToastManager : MonoBehaviour
{
    public ToastHandler toast;

    public static ToastManager instance;

    private void Awake()
    {
        instance = this;
    }

    public static ToastManager Instance
    {
        get { return instance; }
    }

    public void addToast(TOST_TYPE type)
    {
        // Requests that arrive while a toast is still a child are dropped, not queued.
        if (transform.childCount == 0)
        {
            ToastHandler tmp = Instantiate(toast);
            tmp.transform.parent = transform;
            Vector3 pos = tmp.transform.localPosition;
            pos.x = 0;
            tmp.transform.localPosition = pos;
            tmp.transform.localScale = Vector3.one;
            tmp.type = type;
            tmp.gameObject.SetActive(true);
        }
    }

}
