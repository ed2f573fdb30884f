/*
 * Shows one floating message per target GameObject, and a second request for the same target is
 * ignored while the first is still tracked. addText checks the tracking list through
 * isTextAvailableFor and instantiates the prefab under this object. It places the copy just above
 * the target, either in world space or, when asked, as a screen point from the main camera. It
 * then fills in localized text, color and the optional icon according to the TEXTS value.
 * removeText is the matching release step: it drops the entry from the list and destroys it, which
 * frees that target for a new message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextManager : Singleton<TextManager>
{

    public GameObject textObject;
    /// <summary>
    /// Vertical offset in world units added above the target, so a target at y = 2 gets its text at
    /// y = 3 before any screen conversion.
    /// </summary>
    float tempPadding = 1f;
    /// <summary>
    /// Selects the message and, for some values, its color; values whose case sets no color keep
    /// the prefab's text color.
    /// </summary>
    public enum TEXTS
    {
        TROLLEY_IS_EMPTY,
        INVENTORY_IS_EMPTY,
        SHELF_LIMIT_REACHED,
        TROLLEY_IS_FULL,
        DONT_HAVE_THIS_ITEM,
        HANDS_FULL,
        APPLE_COLLECT_TIME,
        APPLE_COLLECTED,
        UNLOCKED_AT_LEVEL,
        CAN_NOT_MOVE,
        LESS_THAN_FOUR,
        TWO_X_PROFIT,
        VIP_1_GEM,
        CART_NOT_AVAILBLE,
        TRUCK_NOT_AVAILBLE,
        NOT_ENOUGH_BLOCKS,
        ADS_NO_AVAILABLE,
        PLUS_1_Basket,
        Car_Is_Busy,
        Cart_Is_Busy
    }
    /// <summary>
    /// Messages created by addText, matched to their targets through TextController.Parent;
    /// removeText is what takes an entry out.
    /// </summary>
    List<GameObject> allTexts = new List<GameObject>();
    public void removeText(GameObject gameObject)
    {
        allTexts.Remove(gameObject);
        Destroy(gameObject);
    }
    /// <summary>
    /// True when any tracked message already has this target as its Parent; it scans the whole
    /// list, so the cost grows with the number of live messages.
    /// </summary>
    bool isTextAvailableFor(GameObject parent)
    {
        List<GameObject> allTextsss = 
        allTexts.FindAll(x => x.GetComponent<TextController>().Parent == parent);
        if (allTextsss.Count > 0)
            return true;
        return false;
    }
    public void addText(GameObject parent, TEXTS texts, string additionalParameter = "",bool camera =false,int unlockedAtLevel = -1)
    {
        
       // Only one message per target: a call while one exists for this parent does nothing, even
       // if the TEXTS value differs.
       if(! isTextAvailableFor(parent))
        {
            GameObject gameObject = Instantiate(textObject);
            gameObject.transform.SetParent(transform);
            TextController textController = gameObject.GetComponent<TextController>();
            textController.Parent = parent;
            // The icon is hidden by default and switched on only in the VIP_1_GEM case below.
            textController.image.gameObject.SetActive(false);
            gameObject.transform.localScale = Vector3.one;
            Vector3 parentPosition = parent.transform.position;
            parentPosition.y += tempPadding;
            // With camera set, the raised world point is turned into screen pixels by Camera.main;
            // otherwise the world point is used directly.
            if (camera)
            {
                gameObject.transform.position = Camera.main.WorldToScreenPoint(parentPosition);
            }
            else
            {
                gameObject.transform.position = parentPosition;
                
            }
            allTexts.Add(gameObject);
            Text text = textController.text;
            // The localized font is applied before any text is assigned, for every message type.
            text.font = Assets.SimpleLocalization.Localise.getFont();
            switch (texts)
            {
                case TEXTS.TROLLEY_IS_EMPTY:
                    text.text = SupermallConstants.Trolley_is_empty;
                    break;
                case TEXTS.INVENTORY_IS_EMPTY:
                    text.text = SupermallConstants.No_items_available_to_sell;
                    break;
                case TEXTS.SHELF_LIMIT_REACHED:
                    text.text = SupermallConstants.Shelf_is_full;
                    break;
                case TEXTS.TROLLEY_IS_FULL:
                    text.text = SupermallConstants.Trolley_is_full;
                    break;
                case TEXTS.LESS_THAN_FOUR:
                    text.text = SupermallConstants.Need_minimum_4_units;
                    break;
                case TEXTS.DONT_HAVE_THIS_ITEM:
                    // Example: additionalParameter "Milk" gives the pieces No, Milk and availbale,
                    // with a space between each.
                    text.text = Util.AppendString(SupermallConstants.No,

                     " ", additionalParameter, " ", SupermallConstants.availbale);
                    break;
                case TEXTS.HANDS_FULL:
                    text.text = SupermallConstants.Hands_full;
                    break;
                case TEXTS.APPLE_COLLECT_TIME:
                    text.text = additionalParameter;
                    break;
                case TEXTS.APPLE_COLLECTED:
                    text.text = SupermallConstants.Apple_collected;
                    break;
                case TEXTS.UNLOCKED_AT_LEVEL:
                    text.color = Color.white;
                    // Callers should pass unlockedAtLevel here, because the default -1 would
                    // otherwise be shown as the level.
                    text.text = Util.AppendString(SupermallConstants.Unlocks_at_Xp_Level,

                       " ", unlockedAtLevel.ToString());
                    break;
                case TEXTS.CAN_NOT_MOVE:
                    text.color = Color.red;
                    text.text = SupermallConstants.This_can_not_shift;
                    break;
                case TEXTS.TWO_X_PROFIT:
                    text.color = Color.yellow;
                    text.text = SupermallConstants.TWO_X_PROFIT;
                    break;
                case TEXTS.VIP_1_GEM:
                    text.color = Color.yellow;
                    text.text = SupermallConstants.VIP;
                    textController.image.gameObject.SetActive(true);
                    break;

                case TEXTS.CART_NOT_AVAILBLE:
                    text.color = Color.red;
                    text.text = SupermallConstants.CART_NOT_AVAILABLE_STRING;
                    break;

                case TEXTS.TRUCK_NOT_AVAILBLE:
                    text.color = Color.red;
                    text.text = SupermallConstants.TRUCK_NOT_AVAILABLE_STRING;
                    break;
            case TEXTS.NOT_ENOUGH_BLOCKS:
                    text.color = Color.red;
                    text.text = SupermallConstants.NOT_ENOUGH_BLOCKS;
                    break;
           case TEXTS.ADS_NO_AVAILABLE:
                    text.color = Color.red;
                    // additionalParameter is appended with no separator here and in the two busy
                    // cases, so any spacing has to come with it.
                    text.text = SupermallConstants.ADS_NOT_AVAILABLE + additionalParameter;
                    break;
           case TEXTS.Cart_Is_Busy:
                    text.color = Color.red;
                    text.text = SupermallConstants.Cart_is_busy + additionalParameter;
                    break;
           case TEXTS.Car_Is_Busy:
                    text.color = Color.red;
                    text.text =SupermallConstants.Car_is_busy + additionalParameter;
                    break;
            case TEXTS.PLUS_1_Basket:
                    text.color = Color.green;
                    text.text = Util.AppendString(Assets.SimpleLocalization.LocalizationManager.getCyratixString("+1 "),
                        SupermallConstants.PLLUS_1_BASKET);
                    break;
            }
        }
        

    }
}
