/*
 * Drives the inventory's sprites and its highlight animation. Start, in the gameplay scene only,
 * picks a sprite pair by FtueManager's SupermMallIndex and copies it to both back/front renderer
 * pairs. The four public methods set the animator's State integer (0 normal, 1 highlight, 2
 * highlight without finger, 3 click) and record whether the finger highlight is on. Update uses
 * that flag during play to drop back while help is showing.
 */
using UnityEngine;

using System.Collections.Generic;

public class InvetoryView : Singleton<InvetoryView>
{
    public SpriteRenderer back;
    public SpriteRenderer front;
    public SpriteRenderer back1;
    public SpriteRenderer front1;
    [SerializeField]
    public List<InventorySprites> sprites;
    public Animator inventoryAnimator;
    public bool isHIghlightingWithFinger=false;
    // Use this for initialization
    void Start()
    {
        if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME))
        {
            // SupermMallIndex must be a valid index into sprites, or this throws.
            back.sprite = getSpriteForLevel().back;
            front.sprite = getSpriteForLevel().front;
            back1.sprite = back.sprite;
            front1.sprite = front.sprite;
        }
    }
    InventorySprites getSpriteForLevel()
    {
         return sprites[Singleton<FtueManager>.Instance.SupermMallIndex];
    }

    public void highlight()
    {
        isHIghlightingWithFinger = true;
        inventoryAnimator.SetInteger(SupermallConstants.State, 1);
    }

    public void normal()
    {
         isHIghlightingWithFinger = false;
        inventoryAnimator.SetInteger(SupermallConstants.State,0);
    }

    public void click()
    {
        isHIghlightingWithFinger = false;
        inventoryAnimator.SetInteger(SupermallConstants.State, 3);
    }

    public void highlightWithoutFinger()
    {
        isHIghlightingWithFinger = false;
        inventoryAnimator.SetInteger(SupermallConstants.State, 2);
    }

    void Update()
    {
        if (SupermallEngine.State == SupermallEngine.STATE.STATE_PLAY)
        {
            // The first branch wins when both hold: a finger highlight under help becomes the
            // fingerless one instead of normal. Normal is also forced whenever no items are
            // assigned to shelves.
            if (Singleton<FtueManager>.Instance.isHelpShowing()&&isHIghlightingWithFinger==true)
            {
                highlightWithoutFinger();
            }
            else if (Singleton<FtueManager>.Instance.isHelpShowing() || Inventory.Instance.totalItemAssignShelf() == 0)
            {
                normal();
            }
        }
    }
}
