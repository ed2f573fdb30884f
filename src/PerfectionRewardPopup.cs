/*
 * Shows the end-of-level perfection reward. When it opens, it fills the title and labels, the
 * level's popularity and the bonus amount, cheers and turns on confetti. Claim then pays
 * ObjectiveHandler.Bonus_Reward into the coin balance and closes the popup.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class PerfectionRewardPopup : MonoBehaviour
{
    public Text title;
    public RectTransform ProgressBar;
    public Text popularityText;
    public Text rewardText;
    public Text rewardedText;
    public Text claimText;
    public GameObject confiett;

    private void OnEnable()
    {
        title.text = SupermallConstants.PERFECTION_REWARD;
        rewardedText.text = SupermallConstants.Rewarded;
        popularityText.text = CustomerGenerationDetails.CurrentPopularityForLevel.ToString();
        rewardText.text = ObjectiveHandler.Bonus_Reward.ToString();
        claimText.text = SupermallConstants.Claim;

        claimText.font = Assets.SimpleLocalization.Localise.getFont();
        rewardedText.font = Assets.SimpleLocalization.Localise.getFont();
        title.font = Assets.SimpleLocalization.Localise.getFont();

        // Forces the bar to a fixed width of 156 while keeping its current height.
        ProgressBar.sizeDelta = new Vector2(156f, ProgressBar.sizeDelta.y);

        SoundManager.Play(SOUND.CHEERS);
        confiett.SetActive(true);

    }

    /// <summary>
    /// Adds the bonus to both the spendable coins and the lifetime coin counter. It logs the amount
    /// as a coin source for analytics and plays the coin HUD effect from the claim label's
    /// position. Deactivating the popup last means OnEnable runs again the next time it is shown.
    /// </summary>
    public void Claim()
    {
        XP.Coins += ObjectiveHandler.Bonus_Reward;
        Game.GameData.CoinsMadeCount += ObjectiveHandler.Bonus_Reward;
        Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, ObjectiveHandler.Bonus_Reward, "inGame Finish reward");
        HudEffect.Insatnce.Effect(claimText.transform.position, EFFECT_TYPE.COINS, ObjectiveHandler.Bonus_Reward.ToString(), LoadAllAssets.Coins);
        gameObject.SetActive(false);
    }
}
