/*
 * Keeps the reward table and the collected flag in static fields, so the config loader can fill
 * them before the page exists, and each opening of the page reads them. setRewardsJson replaces
 * the table and then calls setDay, which clears the collected flag only when the day index
 * changes. Loading the same day's config again therefore leaves a collected reward collected.
 * Collect grants today's reward at most once, asks for a storage save and closes the page either
 * way.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily rewards page (UI_PAGES_ID.DailyRewards). The welcome config gives a reward per day in
/// a row ("dayRewards": {type Coins or Gems, qty}); the page shows today's (PhyscialDay, -1 when
/// there is none) and Collect grants it once.
/// </summary>
public class DayRewardsUiHandler : MonoBehaviour
{
    public static int PhyscialDay = -1;
    public static bool alreadyShownDailyRewards = false;

    private static List<string> rewardTypes = new List<string>();
    private static List<int> rewardQtys = new List<int>();
    private static bool collected = false;

    public Text dayText;
    public Text rewardText;
    public Image rewardIcon;
    public Button collectButton;

    public static void setDay(int day)
    {
        if (day != PhyscialDay)
        {
            collected = false;
        }
        PhyscialDay = day;
    }

    public static void setRewardsJson(JSONArray rewards, int day)
    {
        rewardTypes.Clear();
        rewardQtys.Clear();
        for (int i = 0; i < rewards.Count; i++)
        {
            rewardTypes.Add((string)rewards[i]["type"]);
            rewardQtys.Add(rewards[i]["qty"].AsInt);
        }
        setDay(day);
    }

    void OnEnable()
    {
        alreadyShownDailyRewards = true;
        // The day is zero-based: PhyscialDay 0 shows day 1, and the -1 of no day shows day 0.
        dayText.text = Util.AppendString(SupermallConstants.DAY, " ", (PhyscialDay + 1).ToString());
        dayText.font = Assets.SimpleLocalization.Localise.getFont();
        // This is the same guard as in Collect: a day outside the table, or a reward already
        // collected, shows 0 and disables the button.
        bool hasReward = PhyscialDay >= 0 && PhyscialDay < rewardQtys.Count && !collected;
        if (hasReward)
        {
            rewardText.text = rewardQtys[PhyscialDay].ToString();
            rewardIcon.sprite = isGems(PhyscialDay) ? LoadAllAssets.Gems : LoadAllAssets.Coins;
        }
        else
        {
            rewardText.text = "0";
        }
        rewardText.font = Assets.SimpleLocalization.Localise.getFont();
        collectButton.interactable = hasReward;
    }

    static bool isGems(int day)
    {
        // A type starting with "gem" in any case, such as "Gems", pays gems; a null or any other
        // type pays coins.
        return rewardTypes[day] != null && rewardTypes[day].ToLower().StartsWith("gem");
    }

    public void Collect()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (PhyscialDay >= 0 && PhyscialDay < rewardQtys.Count && !collected)
        {
            // The flag is set before the grant, and because it is static it survives the page
            // closing and reopening until setDay moves to another day.
            collected = true;
            int qty = rewardQtys[PhyscialDay];
            if (isGems(PhyscialDay))
            {
                XP.Gems += qty;
                Game.GameData.GemsMadeCount += qty;
                Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Gems_Key, qty, "Daily Reward");
                HudEffect.Insatnce.Effect(rewardIcon.transform.position, EFFECT_TYPE.GEMS, qty.ToString(), LoadAllAssets.Gems, false);
            }
            else
            {
                XP.Coins += qty;
                Game.GameData.CoinsMadeCount += qty;
                Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, qty, "Daily Reward");
                HudEffect.Insatnce.Effect(rewardIcon.transform.position, EFFECT_TYPE.COINS, qty.ToString(), LoadAllAssets.Coins, false);
            }
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
        }
        UIManager.HidePage(UI_PAGES_ID.DailyRewards);
    }
}
