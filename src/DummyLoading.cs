/*
 * Shows one of two loading screens: the market screen with animated trailing dots, or the map
 * screen with the player's boy or girl figure and a filling bar. Both coroutines are started from
 * startLoadingObject, which also labels the screen with the selected friend's user ID, or the
 * player's own when no friend is selected.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class DummyLoading : Singleton<DummyLoading>
{
	public Text profileId;
	public Text loadingText;
	public GameObject loadingObject;
	public GameObject loadingObjectMap;
	public GameObject boy;
	public GameObject girl;
	public Text loadingTextMap;
	public int percent = 0;
	public Image loadingsprite;
	public Image parentBoundsSprite;
	
	private int count = 0;
	private int maxCount = 100;
	
	public void startLoadingObject(bool mapLoading = false, bool _loadingUpdate =true) {
		loadingTextMap.font = Localise.getFont ();
		loadingText.font = Localise.getFont ();
		loadingText.text = SupermallConstants.Opening_Market;
		loadingTextMap.text = Util.AppendString (SupermallConstants.Loading, LocalizationManager.getKritidevString ("..."));
		if (!mapLoading){
			loadingObject.SetActive(true);
			StartCoroutine ("TextChanger", SupermallConstants.Opening_Market);
		} else {
			SoundManager.Stop (SOUND.TREE_CUTTING);
			if (Game.GameData.AvtarID == AVTAR_ID.BOY) {
				
				boy.SetActive(true);
				girl.SetActive(false);
			}else{
				
				boy.SetActive(false);
				girl.SetActive(true);
			}
			
			percent = 0;
			loadingObjectMap.SetActive(true);
			// With _loadingUpdate false the bar is not animated and keeps its current width.
			if(_loadingUpdate)
				StartCoroutine(loadingUpdate());
		}
		if (profileId != null) {
			if(PlayerProfile.SelectedFriend!=null)
				profileId.text = Util.AppendString("Id-",PlayerProfile.SelectedFriend.UserID);
			else
				profileId.text = Util.AppendString("Id-",PlayerProfile.getInstance().UserID);
		}
	}
	
	IEnumerator loadingUpdate()
	{
		while (percent < 100) {
			percent += 1;
			// Bar width is the parent's width times percent/100, e.g. 25 percent of 400 gives 100;
			// each wait lasts at least a frame, so the fill takes at least 100 frames.
			loadingsprite.rectTransform.sizeDelta = new Vector2 (parentBoundsSprite.rectTransform.sizeDelta.x * percent/100, loadingsprite.rectTransform.sizeDelta.y);
			yield return new WaitForSeconds (0.005f);
		}
	}
	
	IEnumerator TextChanger(string messege)
	{
		loadingText.font = Localise.getFont ();
		loadingTextMap.font = Localise.getFont ();
		// Runs until the text object is hidden; count wraps at 100 and count % 3 picks one, two or
		// three dots, changing every 0.3 s.
		while (loadingText.gameObject.activeSelf) {
			count++;
			if(count>=maxCount)
			{
				count=0;
			}
			switch(count%3)
			{
			case 0:
				loadingText.text = Util.AppendString (messege, LocalizationManager.getKritidevString ("."));
				break;
			case 1:
				loadingText.text = Util.AppendString (messege, LocalizationManager.getKritidevString (".."));
				break;
			case 2:
				loadingText.text = Util.AppendString (messege, LocalizationManager.getKritidevString ("..."));
				break;
			};
			yield return new WaitForSeconds(0.3f);
		}
		yield return null;
	}
}
