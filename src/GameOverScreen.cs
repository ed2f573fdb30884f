/*
 * Shows the end-of-day results screen and pays out its coin rewards each time its object is
 * enabled. OnEnable logs completion analytics, hides the navigation buttons and hand pointers,
 * then runs SetData and setMapCount. SetData lights stars by popularity, fills the objective row,
 * bonus, progress bar and top-selling products, and adds coins to XP.Coins and
 * GameData.CoinsMadeCount. It adds coins for the objective reward, the popularity-scaled bonus
 * and, when popularity is at least 100, Bonus_Reward. handleButtons later reveals the buttons, and
 * backPressed closes open popups before it navigates away.
 */
using System.Collections;
using Game;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Assets.SimpleLocalization;

public class GameOverScreen : MonoBehaviour
{
	public ParticleSystem normalConfettiParticle;
	public ParticleSystem bounsConfettiParticle;
	public ParticleSystem getBounsParticle;
	public GameObject lineParticle;
	public GameObject perfectionRewardPopup;
	/// <summary>
	/// Assigned in Awake and never cleared here, so it keeps pointing at the last awakened screen
	/// even while that screen is disabled.
	/// </summary>
	public static GameOverScreen Instance;
	public RawImage dummyImage;
	public GameObject dailyRewards;

	public Text EarningsText;
	public Text nextDayButtonText;
	public Text bonusText;
	public Text rewardText;
	public Text mapCount;

	public GameObject Organic_POpup;
	public GameObject more;
	/// <summary>
	/// tickRight and tickWrong are swapped onto the objective tick images according to whether the
	/// objective was completed, and BonusTick always gets tickRight.
	/// </summary>
	public Sprite gemSp, tickRight, tickWrong;
	public GameObject mapHandObject, NextDayHandObject;
	/// <summary>
	/// giveStars lights starContainer's children in child order, so the first, second and third
	/// children are the one-, two- and three-star positions.
	/// </summary>
	public GameObject starContainer, dayContainer, objectiveContainer, sellItems, earnCoins, maintHappiness, ServeCustomers;
	public Text ItemsText, CoinsText, HappinessText, ServeText, TotalCoinsText;

	public Image tickItems, tickCoins, tickHappiness, tickServeText;

	public Transform productSoldParent;
	public Text GemsText;

	public GameObject productSoldPrefeb;

	public Button mapBUtton;
	public Button NextButton;

	public Image BonusTick;
	public Text bonusCoins;

	public RectTransform ProgressBar;
	public Text popularityText;

	public Text ExtraBonusText;
	public Text ExtraBonusCoinsValueText;
	public Text ExtraBonusCoinsValueTextRecieved;

	void Awake()
	{
		Instance = this;
	}

	private void OnEnable()
	{
		// A UnityException from the achievement unlock is swallowed so analytics and SetData below
		// still run.
		try
		{
			ToDoHandler.getInstance().unlockGoogleAchivementsAchivements();
		}
		catch (UnityException e)
		{

		}

		Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, ObjectiveHandler.totalCoinsEarned, "Ingame Customer Coins");

		Singleton<CustomAnalytics>.Instance.logIngameCompletedEvent();

		// XP.CurrentDAY is one past the day whose results are shown (SetData labels the day with
		// CurrentDAY - 1), so 2 marks the first finished day and 3 the second.
		if (XP.CurrentDAY == 2)
			Singleton<CustomAnalytics>.Instance.FTUE_Step_Analytics(2, "Frist ingame completed");
		else if (XP.CurrentDAY == 3)
			Singleton<CustomAnalytics>.Instance.FTUE_Step_Analytics(5, "Second ingame completed");

		// Buttons and hand pointers stay hidden until handleButtons is called, which keeps the
		// player on the results screen.
		mapBUtton.interactable = false;

		NextDayHandObject.SetActive(false);
		mapHandObject.SetActive(false);
		mapBUtton.gameObject.SetActive(false);
		NextButton.gameObject.SetActive(false);

		SetData();
		setMapCount();
	}



	/// <summary>
	/// Shows both buttons, then picks one of three states. On days up to 3 the Next button is
	/// hidden again right away, and the hand points at the now-interactable map button. The
	/// achievement branch sets AchivementHelpShown, so it runs at most once. Apart from that flag,
	/// it leaves the same state as the final branch.
	/// </summary>
	public void handleButtons()
	{

		mapBUtton.gameObject.SetActive(true);

		NextButton.gameObject.SetActive(true);



		if (XP.CurrentDAY <= 3)
		{

			mapHandObject.SetActive(true);

			NextDayHandObject.SetActive(false);

			mapBUtton.interactable = true;

			NextButton.gameObject.SetActive(false);

		}
		else if (!Singleton<FtueManager>.Instance.AchivementHelpShown && ToDoHandler.getInstance().IsOnlyAchivementAvailableToCollect())
		{
			Singleton<FtueManager>.Instance.AchivementHelpShown = true;
			dummyImage.gameObject.SetActive(false);
			mapHandObject.SetActive(false);
			NextDayHandObject.SetActive(false);
			mapBUtton.interactable = true;

			NextButton.interactable = true;

		}
		else
		{

			dummyImage.gameObject.SetActive(false);
			mapHandObject.SetActive(false);

			NextDayHandObject.SetActive(false);
			mapBUtton.interactable = true;
			NextButton.interactable = true;

		}

	}

	/// <summary>
	/// Chooses the badge on mapCount's parent. FTUE step 9 with help unfinished forces a count of
	/// 1. A positive count gives a blue badge with the number. Otherwise, an achievement waiting to
	/// be collected gives a red badge with "!". If neither applies, the badge is hidden.
	/// </summary>
	public void setMapCount()
	{

		var mapManCount = 0;
		if (!Singleton<FtueManager>.Instance.isHelpComplete() && Singleton<FtueManager>.Instance.FTUE_INDEX == 9)
		{
			mapManCount = 1;
		}
		else
		{
			mapManCount = UIManager.Instance.getFactoryManpCount();

		}

		if (mapManCount > 0)
		{
			mapCount.text = mapManCount.ToString();
			mapCount.font = Localise.getFont();
			mapCount.transform.parent.GetComponent<Image>().color = LoadAllAssets.Instance.BlueLight;
			mapCount.transform.parent.gameObject.SetActive(true);
		}
		else if (ToDoHandler.getInstance().IsOnlyAchivementAvailableToCollect())
		{
			mapCount.transform.parent.GetComponent<Image>().color = LoadAllAssets.Instance.RedDark;

			mapCount.text = Util.AppendString(Assets.SimpleLocalization.LocalizationManager.getCyratixString("!"));


			mapCount.font = Localise.getFont();
			mapCount.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			mapCount.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Started by name from SetData, so renaming it breaks StartCoroutine("giveStars"). With three
	/// star children, popularity 95 or more lights 3 stars, 85 to 94 lights 2, and anything lower
	/// lights 1. It waits 0.3 s first and 0.2 s between stars.
	/// </summary>
	IEnumerator giveStars()
	{

		yield return new WaitForSeconds(.3f);

		if (CustomerGenerationDetails.CurrentPopularityForLevel >= 95)
		{


			for (int i = 0; i < starContainer.transform.childCount; i++)
			{
				starContainer.transform.GetChild(i).GetComponent<StarHandler>().setState(STAR_STATE.star_recieved);

				// The last lit star is flagged isLastStar; its index is always the tier's star
				// count minus one.
				if (i == 2)
					starContainer.transform.GetChild(i).GetComponent<StarHandler>().isLastStar = true;


				yield return new WaitForSeconds(0.2f);
			}
		}
		else
			if (CustomerGenerationDetails.CurrentPopularityForLevel >= 85)
		{


			for (int i = 0; i < starContainer.transform.childCount - 1; i++)
			{
				starContainer.transform.GetChild(i).GetComponent<StarHandler>().setState(STAR_STATE.star_recieved);


				if (i == 1)
					starContainer.transform.GetChild(i).GetComponent<StarHandler>().isLastStar = true;

				yield return new WaitForSeconds(0.2f);


			}
		}
		else
		{


			for (int i = 0; i < starContainer.transform.childCount - 2; i++)
			{
				starContainer.transform.GetChild(i).GetComponent<StarHandler>().setState(STAR_STATE.star_recieved);

				if (i == 0)
					starContainer.transform.GetChild(i).GetComponent<StarHandler>().isLastStar = true;

				yield return new WaitForSeconds(0.2f);


			}
		}

		yield return null;
	}

	public void SetData()
	{

		try
		{
			// Destroy is deferred to the end of the frame, so childCount stays constant and index
			// i stays valid while old product rows are removed.
			for (int i = 0; i < productSoldParent.childCount; i++)
			{
				Destroy(productSoldParent.GetChild(i).gameObject);
			}
		}
		catch (UnityException e)
		{
			Debug.Log(e.Message);
		}
		// The screen is reused each day, so every star is reset before the coroutine lights this
		// day's stars.
		for (int i = 0; i < starContainer.transform.childCount; i++)
		{
			starContainer.transform.GetChild(i).GetComponent<StarHandler>().setState(STAR_STATE.star_not_recieved);
		}





		StartCoroutine("giveStars");

		OBJECTIVE_TYPE objectiveTypeCompleted = ObjectiveHandler.getInstance().Objective;

		// getReward's result is truncated to int. A reward of 0 skips the credit, analytics and
		// HUD effect below.
		int objectiveReward = (int)(ObjectiveHandler.getInstance().getReward(false));

		GemsText.text = Util.AppendString(Assets.SimpleLocalization.LocalizationManager.getCyratixString("+"), objectiveReward.ToString());


		bonusText.text = SupermallConstants.REWARD;
		rewardText.text = SupermallConstants.REWARD;
		ExtraBonusText.text = SupermallConstants.BONUS;
		nextDayButtonText.text = SupermallConstants.Next_Day;
		EarningsText.text = SupermallConstants.EARNINGS;
		GemsText.font = Localise.getFont();

		bonusText.font = Localise.getFont();

		rewardText.font = Localise.getFont();

		nextDayButtonText.font = Localise.getFont();

		EarningsText.font = Localise.getFont();
		ExtraBonusText.font = Localise.getFont();

		if (objectiveReward != 0)
		{
			XP.Coins += objectiveReward;
			Game.GameData.CoinsMadeCount += objectiveReward;

			Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, objectiveReward, "inGame Finish reward");

			HudEffect.Insatnce.Effect(GemsText.transform.position, EFFECT_TYPE.COINS, objectiveReward.ToString(), LoadAllAssets.Coins);
		}

		// Shows the Bonus_Reward amount whatever the popularity; the "received" text is set
		// separately in resetBonusText.
		ExtraBonusCoinsValueText.text = "" + ObjectiveHandler.Bonus_Reward;


		// For example, when CurrentDAY is 5 the label is built from 4.
		dayContainer.GetComponentInChildren<Text>().text = Util.GetDayString(XP.CurrentDAY - 1);

		dayContainer.GetComponentInChildren<Text>().font = Localise.getFont();

		// Perfection Bonus text setting
		resetBonusText();

		// resetBonusText sets the bonus colours and text and plays confetti first.
		// rewardPerfectionBonus then credits Bonus_Reward, only at popularity 100 or more.
		rewardPerfectionBonus();

		// Each known objective type shows only its own row and hides the other three. Its tick
		// turns white with tickRight when completed, or red with tickWrong otherwise. Any other
		// type hides the whole container.
		switch (objectiveTypeCompleted)
		{
			case OBJECTIVE_TYPE.OBJECTIVE_SELL_ITEMS:
				objectiveContainer.SetActive(true);

				sellItems.gameObject.SetActive(true);
				earnCoins.gameObject.SetActive(false);
				maintHappiness.gameObject.SetActive(false);
				ServeCustomers.gameObject.SetActive(false);

				ItemsText.text = Util.AppendString(SupermallConstants.Sell, " ", ObjectiveHandler.getInstance().Target.ToString(), " ", SupermallConstants.Items);

				ItemsText.font = Localise.getFont();
				if (ObjectiveHandler.getInstance().isObjectiveCompleted())
				{
					tickItems.color = new Color(1, 1, 1, 1);
					tickItems.sprite = tickRight;
				}
				else
				{
					tickItems.color = new Color(1, 0, 0, 1);
					tickItems.sprite = tickWrong;
				}

				break;
			case OBJECTIVE_TYPE.OBJECTIVE_EARN_COINS:
				objectiveContainer.SetActive(true);

				sellItems.gameObject.SetActive(false);
				earnCoins.gameObject.SetActive(true);
				maintHappiness.gameObject.SetActive(false);
				ServeCustomers.gameObject.SetActive(false);

				CoinsText.text = Util.AppendString(SupermallConstants.Earn, " ", ObjectiveHandler.getInstance().Target.ToString());
				CoinsText.font = Localise.getFont();


				if (ObjectiveHandler.getInstance().isObjectiveCompleted())
				{
					tickCoins.color = new Color(1, 1, 1, 1);
					tickCoins.sprite = tickRight;
				}
				else
				{
					tickCoins.color = new Color(1, 0, 0, 1);
					tickCoins.sprite = tickWrong;
				}



				break;
			case OBJECTIVE_TYPE.OBJECTIVE_MAINTAIN_HAPPINESS:
				objectiveContainer.SetActive(true);

				sellItems.gameObject.SetActive(false);
				earnCoins.gameObject.SetActive(false);
				maintHappiness.gameObject.SetActive(true);
				ServeCustomers.gameObject.SetActive(false);


				HappinessText.text = Util.AppendString(SupermallConstants.Maintain, " ", ObjectiveHandler.getInstance().Target.ToString());

				HappinessText.font = Localise.getFont();

				if (ObjectiveHandler.getInstance().isObjectiveCompleted())
				{
					tickHappiness.color = new Color(1, 1, 1, 1);
					tickHappiness.sprite = tickRight;
				}
				else
				{
					tickHappiness.color = new Color(1, 0, 0, 1);
					tickHappiness.sprite = tickWrong;
				}
				break;
			case OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS:

				objectiveContainer.SetActive(true);

				sellItems.gameObject.SetActive(false);
				earnCoins.gameObject.SetActive(false);
				maintHappiness.gameObject.SetActive(false);
				ServeCustomers.gameObject.SetActive(true);


				ServeText.text = Util.AppendString(SupermallConstants.Serve, " ", ObjectiveHandler.getInstance().Target.ToString());

				ServeText.font = Localise.getFont();

				if (ObjectiveHandler.getInstance().isObjectiveCompleted())
				{
					tickServeText.color = new Color(1, 1, 1, 1);
					tickServeText.sprite = tickRight;
				}
				else
				{
					tickServeText.color = new Color(1, 0, 0, 1);
					tickServeText.sprite = tickWrong;
				}
				break;

			default:
				objectiveContainer.SetActive(false);
				break;
		}


		popularityText.text = CustomerGenerationDetails.CurrentPopularityForLevel.ToString();
		popularityText.font = Localise.getFont();

		// Popularity below 100 is shown in red. At 100 or more it turns green and the bonus
		// particle plays.
		if (CustomerGenerationDetails.CurrentPopularityForLevel < 100)
		{
			popularityText.color = LoadAllAssets.Instance.RedLite;
		}
		else
		{
			popularityText.color = LoadAllAssets.Instance.greenLite;
			getBounsParticle.Play();
		}
		// Percentage is clamped to 100 and the bar width scales into 156. For example, popularity
		// 73 gives 156 * 73 / 100 = 113.
		int percentage = ((CustomerGenerationDetails.CurrentPopularityForLevel * 100) / 100);
		if (percentage >= 100)
		{
			percentage = 100;
		}
		ProgressBar.sizeDelta = new Vector2((156 * percentage) / 100 > 156 ? 156 : (156 * percentage) / 100, ProgressBar.sizeDelta.y);


		// Integer division truncates the bonus. For example, WinScreenReward 200 at popularity 85
		// gives 170. The bonus is credited and logged on every call, even when it is 0.
		int coins = (ObjectiveHandler.WinScreenReward * CustomerGenerationDetails.CurrentPopularityForLevel) / 100;

		bonusCoins.text = Util.AppendString(Assets.SimpleLocalization.LocalizationManager.getCyratixString("+"), "" + coins);
		bonusCoins.font = Localise.getFont();

		BonusTick.color = new Color(1, 1, 1, 1);
		BonusTick.sprite = tickRight;


		Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, coins, "inGame Finish Bonus_Reward");

		XP.Coins += coins;
		Game.GameData.CoinsMadeCount += coins;

		// Both the objective reward and this bonus animate from GemsText's position.
		HudEffect.Insatnce.Effect(GemsText.transform.position, EFFECT_TYPE.COINS, coins.ToString(), LoadAllAssets.Coins);

		int count = 0;

		// Deferred query that orders served items by revenue (SellingCost truncated to int, times
		// quantity sold), highest first. It is evaluated by the foreach below.
		var soldDictionary = from entry in ObjectiveHandler.getInstance().ItemsServedDetails orderby (int)Inventory.getProduct(entry.Key).SellingCost * entry.Value descending select entry;


		int productSoldCoins = 0;

		foreach (var item in soldDictionary)
		{
			ProductInfo productInfo = Inventory.getProduct(item.Key);
			// Only the three highest-earning products get a row, but every product adds to
			// productSoldCoins. For example, revenues of 50, 40, 30 and 10 produce three rows and
			// a total of 130.
			if (count < 3)
			{
				GameObject tempObj = Instantiate(productSoldPrefeb) as GameObject;
				// Assigning parent keeps world scale, so localScale is reset to one afterwards to
				// match the layout.
				tempObj.transform.parent = productSoldParent;
				tempObj.transform.localScale = Vector3.one;
				int organic_count = 0;
				// TryGetValue leaves organic_count at 0 for products with no organic sales. A
				// single organic unit switches the whole row to the organic icon.
				ObjectiveHandler.getInstance().OrganicItemsServedDetails.TryGetValue(item.Key, out organic_count);
				int nonOrganic = item.Value - organic_count;
				if (organic_count > 0)
				{
					tempObj.GetComponent<ProductSold>().setData((int)productInfo.SellingCost * item.Value, item.Value, LoadAllAssets.GetProductIconO(productInfo.OrganincProductIconName));
				}
				else
				{
					tempObj.GetComponent<ProductSold>().setData((int)productInfo.SellingCost * item.Value, item.Value, LoadAllAssets.GetProductIcon(productInfo.Name, true));
				}
			}
			count++;
			productSoldCoins += (int)productInfo.SellingCost * item.Value;
		}

		// Profit is a percentage of all coins earned, based on the current mall index. For
		// example, 500 earned at 20% gives 100. With 300 in product revenue, extra becomes 500 -
		// (300 + 100) = 100.
		int profit = ObjectiveHandler.totalCoinsEarned * MallUpgrader.getProfitPercentage(Singleton<FtueManager>.Instance.SupermMallIndex) / 100;
		int extra = (int)(ObjectiveHandler.totalCoinsEarned - (productSoldCoins + profit));
		int total = profit + extra;

		// Shows only the summed product revenue, not totalCoinsEarned.
		TotalCoinsText.text = productSoldCoins.ToString();

		bonusCoins.font = Localise.getFont();

		Debug.Log("XP.CurrentDAY " + XP.CurrentDAY + " :: " + DayRewardsUiHandler.PhyscialDay + " :: " + DayRewardsUiHandler.alreadyShownDailyRewards);
	}

	/// <summary>
	/// Updates the received-bonus text and opens the popup only at popularity 100 or more; below
	/// that it shows +0 in red and hides the popup. It credits no coins itself.
	/// </summary>
	public void showPerfectionRewardPopup()
	{
		if (CustomerGenerationDetails.CurrentPopularityForLevel < 100)
		{
			ExtraBonusCoinsValueTextRecieved.color = LoadAllAssets.Instance.RedLite;

			ExtraBonusCoinsValueTextRecieved.text = "+" + 0;

			perfectionRewardPopup.SetActive(false);

			ExtraBonusText.color = LoadAllAssets.Instance.RedLite;
		}
		else
		{
			ExtraBonusCoinsValueTextRecieved.color = Color.black;

			ExtraBonusCoinsValueTextRecieved.text = "+" + ObjectiveHandler.Bonus_Reward;

			perfectionRewardPopup.SetActive(true);

			ExtraBonusText.color = LoadAllAssets.Instance.greenLite;
		}
	}

	/// <summary>
	/// The line particle is shown only when enable is true and popularity is at least 100.
	/// </summary>
	public void enableLineParticles(bool enable)
	{
		if (enable)
		{
			if (CustomerGenerationDetails.CurrentPopularityForLevel < 100)
			{
				lineParticle.SetActive(false);
			}
			else
			{
				lineParticle.SetActive(true);
			}
		}
		else
		{
			lineParticle.SetActive(false);
		}
	}

	/// <summary>
	/// Below 100 popularity, the received bonus reads +0 in red and normal confetti plays.
	/// Otherwise it reads +Bonus_Reward, the popup is hidden and bonus confetti plays.
	/// </summary>
	public void resetBonusText()
	{
		if (CustomerGenerationDetails.CurrentPopularityForLevel < 100)
		{
			lineParticle.SetActive(false);

			ExtraBonusText.color = LoadAllAssets.Instance.RedLite;

			ExtraBonusCoinsValueTextRecieved.color = LoadAllAssets.Instance.RedLite;

			ExtraBonusCoinsValueTextRecieved.text = "+" + 0;

			normalConfettiParticle.Play();
		}
		else
		{
			lineParticle.SetActive(true);

			ExtraBonusText.color = LoadAllAssets.Instance.greenLite;

			perfectionRewardPopup.SetActive(false);

			ExtraBonusCoinsValueTextRecieved.color = Color.black;

			ExtraBonusCoinsValueTextRecieved.text = "+" + ObjectiveHandler.Bonus_Reward;

			bounsConfettiParticle.Play();
		}
	}

	/// <summary>
	/// Credits Bonus_Reward on every call at popularity 100 or more. SetData calls it once per
	/// enable, so each showing of the screen pays it once.
	/// </summary>
	public void rewardPerfectionBonus()
	{
		if (CustomerGenerationDetails.CurrentPopularityForLevel < 100)
		{
			ExtraBonusText.color = LoadAllAssets.Instance.RedLite;
		}
		else
		{
			ExtraBonusText.color = LoadAllAssets.Instance.greenLite;

			XP.Coins += ObjectiveHandler.Bonus_Reward;
			Game.GameData.CoinsMadeCount += ObjectiveHandler.Bonus_Reward;

			Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, ObjectiveHandler.Bonus_Reward, "inGame Finish reward");


			HudEffect.Insatnce.Effect(ExtraBonusCoinsValueTextRecieved.transform.position, EFFECT_TYPE.COINS, ObjectiveHandler.Bonus_Reward.ToString(), LoadAllAssets.Coins);


			perfectionRewardPopup.SetActive(false);
		}
	}

	public void showOrganicPopup()
	{
		Organic_POpup.SetActive(true);
	}

	public void openDetailedSummary()
	{
		more.gameObject.SetActive(true);
	}

	void OnDisable()
	{
	}

	/// <summary>
	/// Back is handled in priority order: claim the perfection popup, close the level-up popup,
	/// close the summary, and only then navigate.
	/// </summary>
	public void backPressed()
	{
		if (perfectionRewardPopup.activeSelf)
		{
			perfectionRewardPopup.GetComponent<PerfectionRewardPopup>().Claim();
		}
		else if (UIManager.Instance.LevelUpPopUp.activeSelf)
		{
			UIManager.Instance.LevelUpPopUp.GetComponent<LevelUp>().closeLevelUpPopup();
		}
		else if (more.activeSelf)
		{
			more.GetComponent<Summary>().closeSumary();
		}
		else
		{

			// Next counts only when handleButtons has shown it and made it interactable. On days
			// up to 3, or before handleButtons runs, back goes to Factory instead.
			if (NextButton.gameObject.activeSelf && NextButton.interactable)
			{
				Singleton<UiTest>.Instance.RestartGame();
			}
			else
				Singleton<UiTest>.Instance.Factory();
		}
	}



}
