/*
 * Shows the prize the wheel landed on and, when its reveal finishes, grants that prize to the
 * player. animOver reads SpinWheelHandler.Instance.currentItemSelected, which wheel slots set on
 * contact, and applies its reward by type. Coins and gems go to XP and the game counters with a
 * HUD effect at the gift's screen position, and products go to the inventory only if the barn has
 * room. Replay and star slots move the last spin time back. Coins, gems, none, replay and a stored
 * product reset the jackpot index to -1, while star increments it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftItemUI : MonoBehaviour
{
    public SpriteRenderer gift;
    public void setGift(Sprite sp)
    {
        gift.sprite = sp;
    }

    public void enableGift()
    {
        // The ready sound plays before the object is activated, so it starts as the gift appears.
        SoundManager.Play(SOUND.ITEM_READY);
        this.transform.gameObject.SetActive(true);
    }

    public void disableUI()
    {
        this.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// With no selected slot, this skips every reward and only hides the gift and refreshes the
    /// wheel UI.
    /// </summary>
    public void animOver()
    {

        if (SpinWheelHandler.Instance.currentItemSelected != null)
        {
			// Analytics is logged before the type switch, so a none slot or a product refused for
			// lack of storage is still recorded as a use.
			Singleton<CustomAnalytics>.Instance.SpinWheelUsed(SpinWheelHandler.Instance.currentItemSelected.type.ToString(), SpinWheelHandler.Instance.currentItemSelected.rewardQty);
            switch (SpinWheelHandler.Instance.currentItemSelected.type)
            {
                case SPIN_ITEM_TYPE.SPIN_ITEM_COINS:
                    {
                        SpinWheelHandler.Instance.JackPotIndex = -1;
                        XP.Coins += SpinWheelHandler.Instance.currentItemSelected.rewardQty;
                        Game.GameData.CoinsMadeCount += SpinWheelHandler.Instance.currentItemSelected.rewardQty;
                        Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, SpinWheelHandler.Instance.currentItemSelected.rewardQty, "Spin Wheel");
                        // Converting world to viewport and then viewport to screen gives the
                        // gift's screen-space position, which is where the coin effect starts.
                        Vector3 pos = CameraController.mainCamera.WorldToViewportPoint(this.transform.position);
                        pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                        HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.COINS, SpinWheelHandler.Instance.currentItemSelected.rewardQty.ToString(), null, false);
                    }
                    break;
                case SPIN_ITEM_TYPE.SPIN_ITEM_GEMS:
                    {
                        SpinWheelHandler.Instance.JackPotIndex = -1;
                        XP.Gems += SpinWheelHandler.Instance.currentItemSelected.rewardQty;
                        Game.GameData.GemsMadeCount += SpinWheelHandler.Instance.currentItemSelected.rewardQty;
                        Vector3 pos = CameraController.mainCamera.WorldToViewportPoint(this.transform.position);
                        pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                        HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.GEMS, SpinWheelHandler.Instance.currentItemSelected.rewardQty.ToString(), null, false);
                    }
                    break;
                case SPIN_ITEM_TYPE.SPIN_ITEM_NONE:
                    {
                        SpinWheelHandler.Instance.JackPotIndex = -1;
                    }
                    break;
                case SPIN_ITEM_TYPE.SPIN_ITEM_PRODCUT:
                    {
                        // The reward fits only if capacity covers current stock plus the reward,
                        // for example capacity 50, 49 items stored, reward 1 gives 50 >= 50 and is
                        // accepted, while 50 stored is refused.
                        if ((GameEngine.xpDetails.BARN_CAPACITY) >= (Inventory.Instance.totalItems() + SpinWheelHandler.Instance.currentItemSelected.rewardQty))
                        {
                            Inventory.AddProductUnitQty((PRODUCT_IDS)SpinWheelHandler.Instance.currentItemSelected.ProdcutID, SpinWheelHandler.Instance.currentItemSelected.rewardQty);
                            Sprite sp = LoadAllAssets.GetProductIconO(SpinWheelHandler.Instance.currentItemSelected.Pinfo.OrganincProductIconName);
                            Vector3 pos = CameraController.mainCamera.WorldToViewportPoint(this.transform.position);
                            pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                            HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.BARN, SpinWheelHandler.Instance.currentItemSelected.rewardQty.ToString(), sp, false);
                            // The jackpot index resets only on a successful store, so a refused
                            // product keeps the current index.
                            SpinWheelHandler.Instance.JackPotIndex = -1;
                        }
                        else
                        {
                            // On refusal nothing is added and the storage pop-up is shown instead,
                            // with this object passed as its data owner; the gift is still hidden
                            // below.
                            UIManager.ShowPage(UI_PAGES_ID.POP_UP);
                            Singleton<PopUp>.Instance.SetData<GiftItemUI>(this, SupermallConstants.Barn_Capacity,
                                           SupermallConstants.You_dont_have_enough_storage_to_continue,
                                          PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.CONFIRMATION);
                        }
                    }
                    break;
                case SPIN_ITEM_TYPE.SPIN_ITEM_REPLAY:
                    {
                        SpinWheelHandler.Instance.JackPotIndex = -1;
                        // Moving LastSpinnTime back by one hold period (milliseconds, the same
                        // unit spin stores) lets the cooldown measured from that time pass one
                        // period sooner.
                        Singleton<FtueManager>.Instance.LastSpinnTime -= SpinWheelHandler.SPINNER_HOLD_TIME;
                    }
                    break;
                case SPIN_ITEM_TYPE.SPIN_ITEM_STAR:
                    {

                        // Counting stars up from -1 gives 0, 1, 2, which getJackpotReward maps to
                        // the three jackpot amounts; a star also refunds the hold time like
                        // replay.
                        SpinWheelHandler.Instance.JackPotIndex += 1;
                        Singleton<FtueManager>.Instance.LastSpinnTime -= SpinWheelHandler.SPINNER_HOLD_TIME;
                    }
                    break;
            }



        }
        // Hiding and refreshing happen on every path, including the storage pop-up case and the
        // no-selection case.
        this.transform.gameObject.SetActive(false);
        Singleton<SpinWheelUIHandler>.Instance.updateUI();
    }
}
