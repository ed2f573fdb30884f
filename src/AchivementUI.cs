using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Assets.SimpleLocalization;
using System.Text;

public class AchivementUI : MonoBehaviour {


	public GameObject handObject;

	public Text targetText;
	public Text title;
	public Text msg;
	public Text xpReward;
	public Text gemReward;

	public Image bronze;
	public Image silver;
	public Image gold;

	public Button clamButton;

	private TaskType tasktype;
	private int itemId;


	/// <summary>
	/// Static, so it is shared by every row: once one claimable row has shown the hand, later rows
	/// skip it while this stays true.
	/// </summary>
	public static bool alreadyhandActivated = false;

	private int currentCount;
	private int targetCount;

	private int xp;
	private int gems;
	public Image loadingsprite;

	public Image parentBoundsSprite;

    private Vector2 sizedeltaToSet = new Vector2();

	/// <summary>
	/// The achievement this row shows; updateUi reads it, so setData must have been called with a
	/// task before updateUi runs.
	/// </summary>
	private AchiveMent task;

	public Image mainImage;

	public Text claimButtonText;

	/// <summary>
	/// Background colour for unclaimed rows; claimed rows get a translucent green tint instead.
	/// </summary>
	public Color normalColor;
	/// <summary>
	/// Copies the given values into the labels and fields, then works out the gem reward, button
	/// state, hand hint, medal sprites, bar width and title font size.
	/// </summary>
	public void setData(string _targetText,
		string _title, string _msg, string _xpReward,
		string _gemReward, TaskType _tasktype, int _itemID,
		int _currentCount, int _targetCount ,int _xp,int _gem,
        AchiveMent _task, bool claimed = false) {
		task = _task;

		tasktype = _tasktype;
		itemId = _itemID;

		targetText.text = _targetText;

		title.text = _title;


		msg.text = _msg;

		xpReward.text = _xpReward;

		gemReward.text = _gemReward;

		claimButtonText.text = SupermallConstants.Claim;
		claimButtonText.font = Assets.SimpleLocalization.Localise.getFont();


		targetText.font = Assets.SimpleLocalization.Localise.getFont();
		title.font = Assets.SimpleLocalization.Localise.getFont();
		msg.font = Assets.SimpleLocalization.Localise.getFont();
		xpReward.font = Assets.SimpleLocalization.Localise.getFont();
		gemReward.font = Assets.SimpleLocalization.Localise.getFont();



		currentCount = _currentCount;
		targetCount = _targetCount;

		xp = _xp;


		// The gem reward comes from TarrgetIndex alone: 0 when it is 0, otherwise 1. The same
		// value decides whether the gem label's parent is shown and how many gems
		// showEffectComplete grants.
		if(task.TarrgetIndex == 0)
		{
			gems = 0;
		}
		else
		{
			gems = 1;
		}

		if(gems==0)
		{
			gemReward.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			gemReward.transform.parent.gameObject.SetActive(true);

		}




		if(claimed)
		{
			clamButton.gameObject.SetActive(false);
			GetComponent<Image>().color = new Color(0,1,0,0.2f);
		}
		else
		{
			GetComponent<Image>().color = normalColor;

			// An unclaimed row stays greyed out until currentCount reaches targetCount; for
			// example, 4 of 5 keeps it disabled.
			if(currentCount<targetCount)
			{
				clamButton.interactable = false;

			}
			else
			{
				clamButton.interactable = true;
			}
		}

		// The hand hint needs a claimable button, the achievement help not yet seen in FTUE, and
		// no other row that has already shown it.
		if(clamButton.interactable == true && ! Singleton<FtueManager>.Instance.AchivementHelpShown && !alreadyhandActivated)
		{
			alreadyhandActivated = true;
			handObject.SetActive(true);
		}
		else
			handObject.SetActive(false);


		// Medals follow TarrgetIndex. At 0 no medal is lit, at 1 bronze is lit, and at 2 or more
		// bronze and silver are lit. Gold is also lit at 2 or more once CurrentCount reaches
		// Target.
		if (task.TarrgetIndex == 0) {
            bronze.sprite = LoadAllAssets.NormalMedal;
            silver.sprite = LoadAllAssets.NormalMedal;
            gold.sprite = LoadAllAssets.NormalMedal;
        } else if (task.TarrgetIndex > 0 && task.TarrgetIndex < 2) {
            bronze.sprite = LoadAllAssets.BronzeMedal;
            silver.sprite = LoadAllAssets.NormalMedal;
            gold.sprite = LoadAllAssets.NormalMedal;
        } else if (task.TarrgetIndex > 1 && task.CurrentCount < task.Target) {
            bronze.sprite = LoadAllAssets.BronzeMedal;
            silver.sprite = LoadAllAssets.SilverMedal;
            gold.sprite = LoadAllAssets.NormalMedal;
        } else {
            bronze.sprite = LoadAllAssets.BronzeMedal;
            silver.sprite = LoadAllAssets.SilverMedal;
            gold.sprite = LoadAllAssets.GoldMedal;
        }


        // Runs after currentCount and targetCount are set, because the bar width is computed from
        // them.
        setUpdate();

		// Titles in the listed languages use size 26. Any other language resets
		// LocalizationManager.Language to "English" and uses size 28.
		switch(Assets.SimpleLocalization.LocalizationManager.Language)
		{
			case "Russian":
				title.fontSize = 26;
				break;
			case "French":

				title.fontSize = 26;
				break;

			case "Spanish":
				LocalizationManager.Language = "Spanish";
				title.fontSize = 26;
				break;
			
			case "Bhasha":
				LocalizationManager.Language = "Bhasha";
				title.fontSize = 26;
				break;

			case "Portuguese":
				LocalizationManager.Language = "Portuguese";
				title.fontSize = 26;

				break;
			case "Hindi":
				LocalizationManager.Language = "Hindi";
				title.fontSize = 26;
				break;
			default:

				LocalizationManager.Language = "English";
				title.fontSize = 28;

				break;
			

		}


	}





	/// <summary>
	/// Sets the bar's width to the completed share of the parent's width and keeps the bar's
	/// current height.
	/// </summary>
	private void setUpdate()
	{
		// A target of zero or less leaves the bar unchanged and avoids dividing by zero.
		if (targetCount <= 0) {
			return;
		}
		// Integer percent: 3 of 4 gives 300 / 4 = 75, and 6 of 4 gives 150, which is capped to 100
		// below.
		int percentatge = (100 * currentCount) / targetCount;

		if(percentatge>100)
		{
			percentatge=100;
		}


		// With a parent 200 units wide and 75 percent, the bar becomes 150 units wide.
		sizedeltaToSet.x = parentBoundsSprite.rectTransform.rect.width * percentatge / 100;
		sizedeltaToSet.y = loadingsprite.rectTransform.sizeDelta.y;

		loadingsprite.rectTransform.sizeDelta = sizedeltaToSet;
	}


    /// <summary>
    /// Builds the "current/target" text from the task, looks up the localised title and message by
    /// task ID, and passes everything to setData.
    /// </summary>
    public void updateUi()
    {
					StringBuilder sb = new StringBuilder ();
                    sb.Length = 0;
                    sb.Capacity = 0;
                    sb.Append (task.CurrentCount.ToString());
                    // Hindi text uses the glyph returned by UnicodeToKrutidev for "@" as the
                    // separator instead of "/".
                    if(LocalizationManager.Language.Equals("Hindi"))
                    {
                        sb.Append (UnicodeToKrutidev.changeHindiGlyph("@"));
                       
                    }
                    else
                    {
                        sb.Append("/");
                    }
                     sb.Append (task.Target.ToString());


		string titleText =   ToDoHandler.getAchivementsTitle(task.ID);
		string messege = ToDoHandler.getAchivementsMessege(task.ID);

		setData(sb.ToString(), titleText,
			messege,  task.XpReward.ToString(), task.GemReward.ToString(), task.Type,task.ItemID,
			task.CurrentCount, task.Target, task.XpReward, task.GemReward,task,task.Claimed);




    }
	


	public void Claim() {
		SoundManager.Stop (SOUND.BTN_CLICK);
		SoundManager.Play(SOUND.BTN_CLICK);
        // Needs both a complete count and an enabled button. The button is disabled at once, so a
        // second tap before the coroutine ends does nothing.
        if (currentCount >= targetCount && clamButton.interactable == true) {
			clamButton.interactable = false;

			Singleton<CustomAnalytics>. Instance.AchivementClaimed(task.ID.ToString(),task.TarrgetIndex);


			SocialManager.Instance.EnabledConfetti ();
			SoundManager.Stop (SOUND.CHEERS);
			SoundManager.Play (SOUND.CHEERS);
			Singleton<FtueManager>.Instance.AchivementHelpShown = true;

			SocialManager.isAchivementHelpenabled = false;

			// Turns the button's world position into viewport and then screen coordinates for the
			// UI effect.
			Vector3 effectpostion = CameraController.mainCamera.WorldToViewportPoint (clamButton.transform.position);

			effectpostion = CameraController.mainCamera.ViewportToScreenPoint (effectpostion);


			MapEngine.Instance.showUIEffect (effectpostion, Vector3.one, SupermallConstants.Ui_Effect_claimEffectID);

			StartCoroutine (showEffectComplete());



			//Update Data
			Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null,null);

		}
	}

	/// <summary>
	/// Pays out after 0.2 seconds, shows floating XP and gem effects at the button, then removes
	/// the achievement and redraws the row.
	/// </summary>
	private IEnumerator showEffectComplete()
	{
		yield return new WaitForSeconds(0.2f);
		XP.CurrentSubXP += xp;


		if (gems != 0) {
			XP.Gems+= gems;
			Game.GameData.GemsMadeCount += gems;
			// Gems are also added to the game's gem-made total and logged as an analytics source.
			Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Gems_Key,gems,"Achivement Claim");
		}



		Vector3 postion = CameraController.mainCamera.WorldToViewportPoint (clamButton.transform.position);

		postion = CameraController.mainCamera.ViewportToScreenPoint (postion);


		HudEffect.Insatnce.Effect(postion,EFFECT_TYPE.XP,xp.ToString(), null, false);
		if (gems != 0)
        {

			HudEffect.Insatnce.Effect(postion,EFFECT_TYPE.GEMS,gems.ToString(), LoadAllAssets.Gems, false);
		}

		// updateUi runs after this call, so the row is redrawn from the task's state after the
		// removal.
		ToDoHandler.getInstance ().RemoveAchivement (itemId, tasktype);
		updateUi ();
		yield return new WaitForSeconds(1f);




	}


}
