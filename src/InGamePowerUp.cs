/*
 * Runs a power-up pickup in the mall: setData fills its label, animator state and optional extra
 * icon for one power-up type. MoveToCenter then starts an arced flight toward the screen centre,
 * which Update drives frame by frame. About 2.3 seconds after arrival, InvokeDestroyObject enables
 * the power-up through PowerUpHandler and removes this object. setData must run before
 * InvokeDestroyObject, because the stored type is what gets enabled.
 */
using UnityEngine;
using UnityEngine.UI;

/*
This Script handles the Power Up Ui which appears in The Mall.
When it reaches the center of the screen the power up is enabled through PowerUpHandler and the object is destroyed.

Power UP Type is also set. Please check PowerUpHandler Script for possible PowerUp Types
 */
public class InGamePowerUp : MonoBehaviour {

	public Animator animator;
	public GameObject helpUi;
	int state;
	bool isBlue;
	public Text text;
	POWERUP_TYPE type;
	public Text extraText;
	public Image extraImage;

	public Tile tile;
	public InGamePOwerUpSpriteSorting ingameSpriteSorter;

	public float speed =150;
	public float arcHeight =-50;
	public bool isClickable =true;

	float elapsedTime;
	Vector2 startPos;
	Vector2 destination;
	bool moveToCenter=false;
	public bool hasAlreadyMOved =false;

	bool called =false;



	/// <summary>
	/// Hides the extra text and image first, so only the item-collection and VIP cases show them.
	/// </summary>
	public void setData(int _state,bool _isBlue,POWERUP_TYPE _type){
		type = _type;
		state = _state;
		isBlue = _isBlue;
		animator.SetBool (SupermallConstants.IsBlue, isBlue);
		animator.SetInteger (SupermallConstants.State, state);
		extraText.gameObject.SetActive (false);
		extraImage.gameObject.SetActive (false);

		text.font = Assets.SimpleLocalization.Localise.getFont ();

		switch (type) {
		case POWERUP_TYPE.TYPE_SKATE:
			text.text = SupermallConstants.SPEED_BOOSTER;
			break;

		case POWERUP_TYPE.TYPE_AUTOFILL:
			text.text = SupermallConstants.AUTO_FILL;
			break;

		case POWERUP_TYPE.TYPE_HAPPYHOUR:
			text.text = SupermallConstants.HAPPY_HOUR;
			break;

		case POWERUP_TYPE.TYPE_2XPORFIT:
			text.text = SupermallConstants.TEN_PER_MORE_PROFIT;
			break;

		case POWERUP_TYPE.TYPE_AUTOCOLLECT:
			text.text = SupermallConstants.AUTO_MONEY_COLLECTION;
			break;
		case POWERUP_TYPE.TYPE_GAME_BOOST:
			text.text =  SupermallConstants.GAME_BOOST;
			break;
		case POWERUP_TYPE.TYPE_COLLECT_GEM:
			text.text =  SupermallConstants.COLLECT_GEM;
			break;
		case POWERUP_TYPE.TYPE_COLLECT_ITEM:
			// Random.Range with int arguments excludes the maximum, so the index is valid only
			// when ProductItemAvailableInMall is not empty.
			int i = Random.Range (0, Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Count);
			var list = new System.Collections.Generic.List<ProductInfo> ();
			ProductInfo product = Inventory.GetProduct ((PRODUCT_IDS)Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall [i]);

			// The integer Random.Range excludes its upper bound, so the quantity is 2 or 3.
			int qty = Random.Range (2, 4);// not inclusive:)
			list.Add (new ProductInfo (product.Id, qty, product.Name));

			// The chosen product is stored on the handler's item-collection power-up, so it is
			// what that power-up later gives.
			PowerUpHandler.Instance.getPowerup (POWERUP_TYPE.TYPE_COLLECT_ITEM).ProductToGift = list;

			extraText.text = Util.AppendString (Assets.SimpleLocalization.LocalizationManager.getKritidevString("+"),qty.ToString());
			extraText.font = Assets.SimpleLocalization.Localise.getFont ();
			if (Inventory.Instance.isNewSamProduct (product)) {
				extraImage.sprite = LoadAllAssets.GetProductIcon (product.Name, true);
			} else {
				extraImage.sprite = LoadAllAssets.GetProductIconO (product.OrganincProductIconName);
			}
			text.text =  SupermallConstants.COLLECT_ITEM;
			extraText.gameObject.SetActive (true);
			extraImage.gameObject.SetActive (true);
			break;
		case POWERUP_TYPE.TYPE_VIP_CUSTOMER:
			text.text = SupermallConstants.VIP_CUSTOMER;
			extraText.gameObject.SetActive (true);
			extraImage.gameObject.SetActive (true);
			extraText.text = Util.AppendString(SupermallConstants.Gives_plus_1,PowerUpHandler.VIP_COIN_REWARD.ToString());
			extraText.font = Assets.SimpleLocalization.Localise.getFont ();
			extraImage.sprite = LoadAllAssets.Coins;
			break;
		}

		// The help UI stays up until disableHelp records that it has been shown.
		if (!Singleton<FtueManager>.Instance.HelpShownForPowerUp) {
			helpUi.SetActive (true);
		}
	}

	// move to center
	public void MoveToCenter(){
		hasAlreadyMOved = true;
		isClickable = false;
		animator.SetInteger (SupermallConstants.State, 2);
		moveToCenter = true;
		startPos = transform.position;
		ingameSpriteSorter.ChangeSortingLayer = true;
		// The integer division truncates: a 1081-pixel-wide screen gives x = 540.
		destination =UnityEngine.Camera.main.ScreenToWorldPoint (new Vector2 ((float)(Screen.width / 2), (float)(Screen.height / 2)));
	}
	void Update(){



		if (moveToCenter) {
			float x0 = startPos.x;
			Vector2 target = destination;
			float x1 = target.x;

			float dist = x1 - x0;
			//linear interpolation for motion along x axis
			float nextX = Mathf.Lerp (transform.position.x, x1, elapsedTime / speed);

			elapsedTime += Time.deltaTime;
			//convert point from 2 space to normalized range
			float fraction = (nextX - x0) / dist;
			//guard against single point case
			if (float.IsNaN (fraction))	fraction = 1;


			// calculate y based on fraction travelled
			float baseY = Mathf.Lerp (startPos.y, target.y, fraction);
			// compute height offset
			float arc = dist == 0 ? 0f : arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);


			// our new position is y based position plus height offset 
			Vector2 newPos = new Vector2 (nextX, baseY + arc);
			//move to calculated position
			transform.position = newPos;

			// Arrival counts once the object is within 0.5 units of the target. The called flag
			// makes sure the destroy is scheduled only once.
			if (newPos == target || Vector2.Distance (transform.position, target) <= 0.5f) {
				if(!called){
					animator.SetInteger (SupermallConstants.State, 1);
					moveToCenter = false;
					transform.localScale = Vector3.one;
					called =true;
					Invoke ("InvokeDestroyObject", 2.3f);
				}
			}
		}
	}

	public void disableHelp(){
		if (!Singleton<FtueManager>.Instance.HelpShownForPowerUp) {
			Singleton<FtueManager>.Instance.HelpShownForPowerUp =true;
			helpUi.SetActive (false);

		}
	}

	/// <summary>
	/// Uses the type stored by setData. It also clears the handler's PowerUPGenerated reference
	/// before the object is destroyed.
	/// </summary>
	public void InvokeDestroyObject(){
		PowerUpHandler.Instance.EnablePowerUP (type,transform);
		PowerUpHandler.Instance.PowerUPGenerated = null;
		Destroy (gameObject);
	}
}
