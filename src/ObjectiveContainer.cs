/*
 * Fills a challenge panel. It sets the title and reward labels, then shows one of four objective
 * rows according to the objective type and writes the target into that row. The reward amount
 * comes from ObjectiveHandler and not from the arguments. Fonts are fetched from Localise on each
 * call so that every label uses the current language's font.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ObjectiveContainer : Singleton<ObjectiveContainer>
{
    public GameObject sellItems;
    public GameObject earnCoins;
    public GameObject maintHappiness;
    public GameObject ServeCustomers;
    public Text ItemsText;
    public Text CoinsText;
    public Text HappinessText;
    public Text ServeText;
    public Text rewardText;
    public Text TitleText;
    public Text rewardstText;

    /// <summary>
    /// target appears only in the active row's text, for example Sell, " ", 20, " ", Items for a
    /// sell-items objective with target 20.
    /// </summary>
    public void SetData(OBJECTIVE_TYPE type, int target)
    {
        TitleText.text = SupermallConstants.CHALLENGE;
        // For Hindi the reward label is the bare word; every other language gets " : " after it.
        if (Assets.SimpleLocalization.LocalizationManager.Language.Equals("Hindi")) {
            rewardstText.text = Util.AppendString(new string[] { SupermallConstants.Reward});
        }
        else
        rewardstText.text = Util.AppendString(new string[] { SupermallConstants.Reward, " : " });
        // getReward(true) supplies the amount shown.
        rewardText.text = ObjectiveHandler.getInstance().getReward(true).ToString();

        TitleText.font =Assets.SimpleLocalization.Localise.getFont();
        rewardstText.font = Assets.SimpleLocalization.Localise.getFont();
        rewardText.font = Assets.SimpleLocalization.Localise.getFont();
        
        // Each case turns on its own row and turns off the other three; a type outside these four
        // changes no row, so panels and texts from the previous call remain.
        switch (type)
        {
            case OBJECTIVE_TYPE.OBJECTIVE_SELL_ITEMS:
                sellItems.gameObject.SetActive(true);
                earnCoins.gameObject.SetActive(false);
                maintHappiness.gameObject.SetActive(false);
                ServeCustomers.gameObject.SetActive(false);

                ItemsText.text = Util.AppendString(new string[] { SupermallConstants.Sell," ", target.ToString()," ", SupermallConstants.Items});
                ItemsText.font = Assets.SimpleLocalization.Localise.getFont();

                break;
            case OBJECTIVE_TYPE.OBJECTIVE_EARN_COINS:
                sellItems.gameObject.SetActive(false);
                earnCoins.gameObject.SetActive(true);
                maintHappiness.gameObject.SetActive(false);
                ServeCustomers.gameObject.SetActive(false);
                CoinsText.text = Util.AppendString(new string[] { SupermallConstants.Earn, " ", target.ToString()});
                CoinsText.font = Assets.SimpleLocalization.Localise.getFont();
                break;
            case OBJECTIVE_TYPE.OBJECTIVE_MAINTAIN_HAPPINESS:
                sellItems.gameObject.SetActive(false);
                earnCoins.gameObject.SetActive(false);
                maintHappiness.gameObject.SetActive(true);
                ServeCustomers.gameObject.SetActive(false);
                HappinessText.text = Util.AppendString(new string[] { SupermallConstants.Maintain, " ", target.ToString()});
                HappinessText.font = Assets.SimpleLocalization.Localise.getFont();
                break;
            case OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS:
                sellItems.gameObject.SetActive(false);
                earnCoins.gameObject.SetActive(false);
                maintHappiness.gameObject.SetActive(false);
                ServeCustomers.gameObject.SetActive(true);
                ServeText.text = Util.AppendString(new string[] { SupermallConstants.Serve, " ", target.ToString() });
                ServeText.font = Assets.SimpleLocalization.Localise.getFont();
                break;
        }
    }
}
