/*
 * Floats its own GameObject upward along its up axis at one unit per second for animateTime
 * seconds (1) from Start. After that, it asks TextManager to remove the object on every frame
 * until it is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextController : MonoBehaviour
{
    public Image image;
    public Text text;
    float animateTime = 1;
    float timeRequire;
    GameObject parent;

    public GameObject Parent
    {
        get
        {
            return parent;
        }

        set
        {
            parent = value;
        }
    }

    void Start()
    {
        timeRequire = Time.time + animateTime;
    }

    void Update()
    {
        if (Time.time < timeRequire)
        {
            transform.position += transform.up * Time.deltaTime;
        }
        else
        {
            TextManager.Instance.removeText(this.transform.gameObject);
        }
    }
}
