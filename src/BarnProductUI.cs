/*
 * Fills a fixed array of barn product slots with a product's icon, localised name, header colour
 * and count, choosing the organic or regular icon and quantity by a flag. Each slot keeps its
 * ProductInfo and organic flag, so the second SetData overload can later refresh only the count
 * without looking the product up again. Trash moves the shared BarnUI trash panel onto a slot's
 * icon and hands it that slot and this view. Trash does nothing while BarnUI.isTrashEnabled is
 * false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BarnProductUI : MonoBehaviour
{
    [Serializable]
    public class product
    {
        public GameObject gameobject;
        public Image Icon;
        public Text Qty;
        public Text Name;
        public GameObject Lock;
        public Image Header;
        public ProductInfo info;
        public bool organic = false;

    }

    public product[] products;

    /// <summary>
    /// item indexes products and must be within the array. Every call activates the slot and hides
    /// its lock. openTrashUI only has an effect for slot 0.
    /// </summary>
    public void SetData(int item, ProductInfo _info, bool _organic = false,bool openTrashUI=false)
    {
        products[item].organic = _organic;
        products[item].info = _info;
        products[item].gameobject.SetActive(true);
        if (_organic)
        {
             products[item].Icon.sprite = LoadAllAssets.GetProductIconO(_info.OrganincProductIconName);
        }
        else
        {
             products[item].Icon.sprite = LoadAllAssets.GetProductIcon(_info.Name,true);
        }
       
        products[item].Name.text = Inventory.getProductNameLocalised(_info.Id);
        products[item].Name.font = Assets.SimpleLocalization.Localise.getFont();
        products[item].Name.color=Color.white;
        products[item].Header.color = _info.Colour;
        products[item].Lock.gameObject.SetActive(false);
        if ((item == 0) && openTrashUI)
        {
            StartCoroutine(invokeTashUI(item));
        }
     
        if (_organic)
        {
             products[item].Qty.text = "x" + _info.OrganicCount;
        }
        else
        {
             products[item].Qty.text = "x" + _info.NonOrganic;
        }
        item++;
       
    }

    IEnumerator invokeTashUI(int item)
    {
        // Waits 0.2 seconds so that Trash runs after SetData has returned and the slot is already
        // active.
        yield return new WaitForSeconds(0.2f);
        Trash(item);
    }
    /// <summary>
    /// Refreshes only activation and the count text of a slot already filled by the indexed
    /// SetData, reading from the info stored in that slot; for example, an organic slot with
    /// OrganicCount 3 shows "x3".
    /// </summary>
    public void SetData(product item)
    {
        item.gameobject.SetActive(true);
        if (item.organic)
        {
            item.Qty.text = "x" + item.info.OrganicCount;
        }
        else
        {
            item.Qty.text = "x" + item.info.NonOrganic;
        }        
    }
    /// <summary>
    /// The panel is placed at the slot icon's world position before setUI receives the slot, so it
    /// opens over the product that was tapped.
    /// </summary>
    public void Trash(int item)
    {
        if (BarnUI.isTrashEnabled == false)
        {
            return;
        }
        
        SoundManager.Play(SOUND.BTN_CLICK);
        Singleton<BarnUI>.Instance.trashUI.transform.position = products[item].Icon.transform.position;
        Singleton<BarnUI>.Instance.trashUI.setUI(products[item],this);
    }
    public void closeTrashUI()
    {
        Singleton<BarnUI>.Instance.closeTrashUI();
    }
}
