/*
 * Shows the gem price of an extra production-queue slot for one MapItem. On purchase it spends
 * gems and raises that item's queue count, or opens the shop when gems fall short. SetData must
 * run first so that mapItem is set.
 */
using UnityEngine;
using Assets.SimpleLocalization;
using UnityEngine.UI;

public class BuyProductionQueItem : MonoBehaviour {

    MapItem mapItem;
    public Text text;

    public void SetData( MapItem item, string buyValue)
    {
        mapItem = item;
        text.text = buyValue;
        text.font = Assets.SimpleLocalization.Localise.getFont();
    }

    public void Buy()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
         
        // The price is read back from the label, so SetData must put a plain integer there or
        // int.Parse throws. For example, 30 gems against a price of 10 leaves 20 and adds one
        // slot.
        int value = int.Parse(text.text);
        if ( XP.Gems >= value )
        {
            XP.Gems -= value;
            Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, value, "Buy production Slot");
            mapItem.CurrentQueCount++;
            SoundManager.Play(SOUND.ITEM_READY);
            MapEngine.Instance.showUIEffect(transform.position - new Vector3(0f, 50f, 0f),
                               Vector3.one, SupermallConstants.Ui_Effect_Unlock);
            ShowTimeUI.Instance.updateUi();
        }
        else
        {
            UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
            ShopScreen.Instance.setData(0);
        }
    }
}
