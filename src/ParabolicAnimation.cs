/*
 * Fill puts a sprite on the product template and starts a coroutine that spawns count clones, 0.1
 * seconds apart, as children of this object. Each frame, Update moves every clone along an arc
 * toward targetPos. When a clone arrives it is destroyed and ShelfViewUI fills the next slot.
 * After the last one arrives, a sound plays and the shelf view closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParabolicAnimation : MonoBehaviour
{
    [Tooltip("Position we want to hit")]
    public Vector3 startPos;

    [Tooltip("Position we want to hit")]
    public Transform targetPos;

    public static ParabolicAnimation Instance;

    public Transform product;

    public List<Transform> AnimationItem;

    [Tooltip("Horizontal speed, in units/sec")]
    public float speed = 8;

    [Tooltip("How high the arc should be, in units")]
    public float arcHeight = 1;

    public int count = 4;

    private SpriteRenderer Product_ui;

    private Vector3 vTargetPos;

    private int destroyCount;
    // Start is called before the first frame update
    public void Start()
    {
        // Fill writes through this cached renderer, so Start must run before Fill. Instance points
        // at whichever object ran Start last.
        Product_ui = product.GetComponent<SpriteRenderer>();
        Instance = this;
    }

    System.Collections.IEnumerator StartAnim()
    {
        if (AnimationItem == null)
        {
            AnimationItem = new List<Transform>();
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < count; i++)
        {
            // Each clone copies the sprite and sorting layer that Fill set on the template itself.
            Transform trm = Instantiate(product);
            trm.position = startPos;
            trm.SetParent(this.transform);
            AnimationItem.Add(trm);
            yield return new WaitForSeconds(0.1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < AnimationItem.Count; i++)
        {
            // Compute the next position, with arc added in
            float x0 = startPos.x;
            float x1 = targetPos.position.x;
            float dist = x1 - x0;
            // MoveTowards moves x by at most speed times frame time and stops exactly on x1.
            var nextX = Mathf.MoveTowards(AnimationItem[i].position.x, x1, speed * Time.deltaTime);
            var baseY = Mathf.Lerp(startPos.y, targetPos.position.y, dist == 0 ? 1f : (nextX - x0) / dist);
            // This parabola is zero at both ends and equals arcHeight halfway: with x0 0 and x1 4,
            // nextX 2 gives 2*(-2)/(-4) = 1.
            var arc = dist == 0 ? 0f : arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
            var nextPos = new Vector3(nextX, baseY + arc, AnimationItem[i].position.z);
            AnimationItem[i].position = nextPos;
            vTargetPos = targetPos.position;
            vTargetPos.z = nextPos.z;
            // Only x and y are compared, because z is copied. At x1 the arc term is 0 and baseY
            // equals the target's y.
            if (nextPos == vTargetPos)
            {
                //object reached
                Arrived(AnimationItem[i]);
            }
        }
    }

    private void Arrived(Transform trm)
    {
        AnimationItem.Remove(trm);
        Destroy(trm.gameObject);
        // destroyCount is the slot index, so the first clone to arrive fills slot 0. Fill sets it
        // back to 0.
        ShelfViewUI.Instance.SetShelfSlot(destroyCount);
        destroyCount++;
        if (AnimationItem.Count == 0)
        {
            SoundManager.Play(SOUND.ShelF_Product_Changed);
            ShelfViewUI.Instance.Close();
           
        }
    }

    /// <summary>
    /// Tiny helper to convert a vector into a quaternion.
    /// </summary>
    static Quaternion LookAt2D(Vector2 forward)
    {
        return Quaternion.Euler(0, 0, Mathf.Atan2(forward.y, forward.x) * Mathf.Rad2Deg);
    }


    public void Fill(Transform startPosi, Sprite productUI)
    {
        destroyCount = 0;
        Product_ui.sprite = productUI;
        Product_ui.sortingLayerName = SupermallConstants.FrontUI;
        startPos = startPosi.position;
        StartCoroutine(StartAnim());
    }

    public void DestroyGameObjects()
    {
        // Destroy takes effect at the end of the frame, so childCount and the child indices stay
        // fixed during this loop.
        for (int i = 0; i < transform.childCount; i++)
        {
            AnimationItem.Remove(transform.GetChild(i));
            Destroy(transform.GetChild(i).gameObject);
           
        }
    }
}
