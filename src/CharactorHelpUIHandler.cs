/*
 * Drives the character help bubble used by the tutorial and by farm-name editing. setData clears
 * the old product icons, picks the girl or boy expressions from the avatar ID and shows either the
 * name editor or the help message. It also stores a screen position that Update reapplies every
 * frame while the bubble is visible. onNextClicked either advances the tutorial or closes the
 * bubble, and the input-field callbacks preview or save a new name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharactorHelpUIHandler : Singleton<CharactorHelpUIHandler> {





	public Text maxCharText;
	public Text helpButtonText;
	public Text nameChangeButtonText;


	public Image organicItem;


	public Animator expression;

	public Animator expressionBoy;


	public Transform organicProductParent;

	public GameObject nextButton;
	public GameObject normalUi;
	public GameObject NameUI;

	public GameObject HelpUI;
	public Text nameText;

	public Text iconNameText;

	public Text messegeText;


	public InputField inputField;

	/// <summary>
	/// The position that setData stores; Update writes it back to the transform every frame while
	/// normalUi is active.
	/// </summary>
	private Vector3 postionToset;

	public Text helpText;

	public GameObject girlExpressions;

	public GameObject boyExpressions;




	public void disableUI(){



		normalUi.SetActive(false);
	    nextButton.SetActive(false);




	}

	public void enableNextButton( bool enable){

	    nextButton.SetActive(enable);

	}


	/// <summary>
	/// When showMarketEdit is true it shows the name editor, otherwise the help message. In both
	/// cases it sets the animator emotion and moves the bubble to the given position.
	/// </summary>
	public void setData(Vector3 position, string messege, HELP_EMOTIONS emotion, bool showMarketEdit = false) {

		inputField.keyboardType = TouchScreenKeyboardType.Default;

		inputField.contentType = InputField.ContentType.EmailAddress;



		maxCharText.text   = SupermallConstants.Max_8_characters;
		helpButtonText.text = SupermallConstants.Next;

		nameChangeButtonText.text = SupermallConstants.Ok;



		maxCharText.font = Assets.SimpleLocalization.Localise.getFont();
		helpButtonText.font = Assets.SimpleLocalization.Localise.getFont();

		nameChangeButtonText.font = Assets.SimpleLocalization.Localise.getFont();



		HelpUI.SetActive(false);
		NameUI.SetActive(false);

		// Avatar ID 0 shows the girl's expressions; any other value shows the boy's.
		if((int)Game.GameData.AvtarID ==0)
		{
			girlExpressions.gameObject.SetActive(true);

			boyExpressions.gameObject.SetActive(false);
		}
		else
		{
			girlExpressions.gameObject.SetActive(false);

			boyExpressions.gameObject.SetActive(true);
		}

		SoundManager.Play(SOUND.GAME_POP_OPEN_CLOSE);

		// Destroy takes effect at the end of the frame, so the child count stays the same during
		// the loop and every old icon is visited.
		for (int i = 0; i < organicProductParent.childCount; i++) {
			Destroy (organicProductParent.GetChild (i).gameObject);
		}

		organicProductParent.gameObject.SetActive (false);


		if (showMarketEdit == true)
        {

			NameUI.SetActive(true);
            nameText.text = XP.Name;
            iconNameText.text = XP.Name;
            messegeText.text = messege;
            messegeText.font = Assets.SimpleLocalization.Localise.getFont();



            normalUi.gameObject.SetActive(true);

			// UIManager.isUIActive is set only after the help tutorial is complete.
			if(Singleton<FtueManager>.Instance.isHelpComplete())
			{
				UIManager.isUIActive = true;
			}

			postionToset = position;


			expression.SetInteger(SupermallConstants.EMOTION,(int)emotion);
			expressionBoy.SetInteger(SupermallConstants.EMOTION,(int)emotion);
		}
		else
		{
			HelpUI.SetActive(true);

			// Only at FTUE step 33 does the bubble list each organic product in the inventory as
			// an icon.
			if (Singleton<FtueManager>.Instance.FTUE_INDEX == 33) {
				organicProductParent.gameObject.SetActive (true);

                List<ProductInfo> organicProducts = Inventory.Instance.GetOrganicProducts ();
                for (int i = 0; i < organicProducts.Count; i++) {
					ProductInfo productInfo = organicProducts [i];

					Image image = Instantiate (organicItem);
					image.sprite = LoadAllAssets.GetProductIconO (productInfo.OrganincProductIconName);

					image.transform.SetParent (organicProductParent);


					// Puts the new icon at the parent's depth; its x and y are left as they are.
					image.transform.position=new Vector3(image.transform.position.x,image.transform.position.y,organicProductParent.position.z);



					image.transform.localScale = Vector3.one;

					image.preserveAspect = true;
				}
			}


			nextButton.SetActive(false);
		

			postionToset = position;

			normalUi.gameObject.SetActive(true);
		
			helpText.text = messege;

			helpText.font = Assets.SimpleLocalization.Localise.getFont();

			expression.SetInteger(SupermallConstants.EMOTION,(int)emotion);
			expressionBoy.SetInteger(SupermallConstants.EMOTION,(int)emotion);
		}

		postionToset = Vector3.zero;

		postionToset = position;

		transform.position = postionToset;

	}

	/// <summary>
	/// Reapplies the stored position each frame, which keeps the bubble in place while it is shown.
	/// </summary>
	private void Update()
    {
        if (normalUi.activeSelf == true)
        {
			setPostion();
        }

		
	}

    public void setPostion()
    {
        transform.position = postionToset;
    }

    /// <summary>
    /// During the tutorial this reports the help step as done. After the tutorial it clears the
    /// UI-active flag and hides the bubble.
    /// </summary>
    public void onNextClicked()
    {
		SoundManager.Play(SOUND.ITEM_CLICK);
		if(!Singleton<FtueManager>.Instance.isHelpComplete()){
			FtueManager.callHelpActionDone() ;
		}
		else
		{
			UIManager.isUIActive = false;
			disableUI();
		}






	}

	public bool isActive(){
		return normalUi.activeSelf;
	}

	public void OnEditNameCompleted(string value)
	{
		// One fixed input copies the player's user ID into SaveShopScreen and queues a debug
		// storage fetch instead of renaming. Any other text becomes the new name, is sent to the
		// server and is shown on the name board.
		if(inputField.text.Equals("_SMCTBUP"))
        {
			SaveShopScreen.inputFieldText = PlayerProfile.getInstance().UserID;
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_STORAGE_DATA_DEBUG, null, null);
        }
        else
        {
            XP.Name = inputField.text;
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_FARM_NAME, null, null);
            NameBoardHandler.Change();

        }



	}

	public void OnBackPressed()
	{
		onNextClicked();
	}

	//To Change text Of Typing Name
	public void OnEditStringChanged(string value)
	{
		 nameText.text = inputField.text;
		 iconNameText.text = inputField.text;


		
	}




}
