/*
 * Works as a single-use fill. Fill sets the start point, the sprite, the count and the target
 * shelf, and a coroutine spawns that many clones. Update flies each clone along an arc to the
 * shelf. Each arrival tries to move one unit from the trolley onto the shelf and updates the
 * shelf's count and label, or shows a text saying why nothing moved. After count arrivals, a UI
 * effect plays and this object destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParabolicFill : MonoBehaviour
{
    [Tooltip("Position we want to hit")]
    private Vector3 startPos;

    private Transform targetPos;

    public List<Transform> AnimationItem;

    public Transform product;

    [Tooltip("Horizontal speed, in units/sec")]
    public float speed = 8;

    [Tooltip("How high the arc should be, in units")]
    public float arcHeight = 1;

    private int count = 4;

    private Vector3 vTargetPos;

    private ShelfView shelfView;

    private int destroyCount;

    System.Collections.IEnumerator StartAnim(Sprite sp)
    {
        if(AnimationItem == null)
        {
            AnimationItem = new List<Transform>();
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < count; i++)
        {
            Transform trm = Instantiate(product);
            // Here the sprite and the FrontUI layer are set on each clone, not on the template.
            trm.GetComponent<SpriteRenderer>().sprite = sp;
			trm.GetComponent<SpriteRenderer>().sortingLayerName = SupermallConstants.FrontUI;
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
            // x moves at most speed times frame time. y follows the straight line to the target
            // plus a parabola that peaks at arcHeight halfway and is zero at both ends.
            var nextX = Mathf.MoveTowards(AnimationItem[i].position.x, x1, speed * Time.deltaTime);
            var baseY = Mathf.Lerp(startPos.y, targetPos.position.y, dist == 0 ? 1f : (nextX - x0) / dist);
            var arc = dist == 0 ? 0f : arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
            var nextPos = new Vector3(nextX, baseY + arc, AnimationItem[i].position.z);
            AnimationItem[i].position = nextPos;
            vTargetPos = targetPos.position;
            vTargetPos.z = nextPos.z;
            if (nextPos == vTargetPos)
            {
                //object reached
                Arrived(AnimationItem[i]);
            }
        }
    }

    private void Arrived(Transform trm)
    {
        // Moves at most one unit of the shelf's current item from the trolley. A result below 1
        // means nothing moved.
        int productCountFilled = Trolley.getInstance().fillFromTrolley(1, shelfView.Shelf.CurrentItemId);
        ProductInfo product = Inventory.GetProduct(shelfView.Shelf.CurrentItemId);
        if (productCountFilled < 1)
        {
            // When nothing moved, exactly one message appears, checked in this order: shelf at
            // capacity, trolley holding other items, trolley empty.
            if (shelfView.Shelf.CurrentItemsCount == SupermallEngine.Instance.GetShelfCapacity(shelfView.Shelf))
            {
                TextManager.Instance.addText(shelfView.gameObject, TextManager.TEXTS.SHELF_LIMIT_REACHED, Inventory.getProductNameLocalised(product.Id), false,-1);
            }
            else if (Trolley.getInstance().CurrentItemsCount > 0)
            {
                TextManager.Instance.addText(shelfView.gameObject, TextManager.TEXTS.DONT_HAVE_THIS_ITEM, Inventory.getProductNameLocalised(product.Id), false, -1);
            }
            else
            {
                TextManager.Instance.addText(InvetoryView.Instance.gameObject, TextManager.TEXTS.INVENTORY_IS_EMPTY, string.Empty, false,-1);
                if (Trolley.getInstance().CurrentItemsCount <= 0 && SupermallEngine.Instance.isCustomerAvailableForOrder())
                {
                    // The inventory highlight appears only when a customer is available to order.
                    InvetoryView.Instance.highlight();
                }
            }
        }
        else
        {
            // Only index 0 of RemoveCount's result is used, as the organic count added to the
            // shelf.
            int[] dotContent = product.RemoveCount(productCountFilled);
            shelfView.Shelf.AddCurrentItemsCount(productCountFilled);
            shelfView.Shelf.addOrganicProductCount(dotContent[0]);
            shelfView.ProgressBar.fillAmount = 0;
            shelfView.Count.text = shelfView.Shelf.CurrentItemsCount+"";
            shelfView.SetShelfProduct(false);
        }
		
		AnimationItem.Remove(trm);
        Destroy(trm.gameObject);
        destroyCount++;
		// Every arrival counts, whether or not stock moved. Destroying this object also removes
		// any clones still parented to it.
		if (destroyCount >= count)
		{
			SupermallEngine.Instance.showUIEffect(shelfView.transform.position + new Vector3(0, -0.5f, 0), 1);
			
			Destroy(this.gameObject);
		}

    }

    /// <summary>
    /// Tiny helper to convert a vector into a quaternion.
    /// </summary>
    static Quaternion LookAt2D(Vector2 forward)
    {
        return Quaternion.Euler(0, 0, Mathf.Atan2(forward.y, forward.x) * Mathf.Rad2Deg);
    }


    /// <summary>
    /// Call this once after instantiating. Update moves nothing until the coroutine started here
    /// adds clones, so targetPos is set before it is read.
    /// </summary>
    public void Fill(Transform startPosi, Sprite productUI, int _count,ShelfView shelfView)
    {
        this.shelfView = shelfView;
        count = _count;
        destroyCount = 0;
        startPos = startPosi.position;
        targetPos = shelfView.transform;
        StartCoroutine(StartAnim(productUI));
    }

    public void DestroyGameObjects()
    {
        // Destroy takes effect at the end of the frame, so the child indices stay valid throughout
        // the loop.
        for (int i = 0; i < transform.childCount; i++)
        {
            AnimationItem.Remove(transform.GetChild(i));
            Destroy(transform.GetChild(i).gameObject);

        }
    }
}
