/*
 * One sale banner. setData decides whether the banner is visible, and LateUpdate updates the
 * countdown and percentage label and hides the banner during loading, play, pause, finish or a
 * disabled HUD. When the countdown reaches zero, it clears the global sale and broadcasts through
 * SaleUIManager, which passes null to every banner and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaleUi : MonoBehaviour {

	Sale currentSale;

	public Text remaingTime;
	public Text Pecentage;

	/// <summary>
	/// On the map, the banner is shown whenever a sale is given. Elsewhere the sale is still
	/// stored, but the banner stays hidden in STATE_FINISH.
	/// </summary>
	public void setData(Sale _currentSale){
		if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME)) {
			currentSale = _currentSale;
			if (currentSale != null) {
				gameObject.SetActive (true);
			} else {
				gameObject.SetActive (false);
			}
		} else {
			if (SupermallEngine.State == SupermallEngine.STATE.STATE_FINISH) {
				currentSale = _currentSale;
				gameObject.SetActive (false);
			} else {
				currentSale = _currentSale;
				if (currentSale != null) {
					gameObject.SetActive (true);
				} else {
					gameObject.SetActive (false);
				}
			}
		}
	}

	void LateUpdate(){
		if (currentSale != null) {
			if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME)) {
				if (UIManager.disableHud) {
					gameObject.SetActive (false);
				} 
			} else {
				// Deactivating the object also stops LateUpdate until setData shows the banner
				// again.
				if (LoadinShutter.Instance.isLoadingActive || SupermallEngine.State == SupermallEngine.STATE.STATE_PLAY || SupermallEngine.State == SupermallEngine.STATE.STATE_PAUSE || SupermallEngine.State == SupermallEngine.STATE.STATE_FINISH || UIManager.disableHud) {
					gameObject.SetActive (false);
				}
				if (UIManager.disableHud) {
					gameObject.SetActive (false);
				}
			}
			if (remaingTime != null) {
				long rempainginms = currentSale.getRemainingTime ();
				remaingTime.text = Util.GetTimeStringfromMilliseconnds (rempainginms);

				// On expiry, clearing currentSale and broadcasting makes SaleUIManager hand null
				// to each banner.
				if (rempainginms <= 0) {
					SellerManagement.getInstance ().currentSale = null;
					SaleUIManager.ActualUiUpdate ();
				}
			}
			if (Pecentage != null && currentSale != null) {
				// Discount sales show the percentage followed by the Discount word. Other sales
				// show it with a percent sign, for example 20 gives "20%"; the exception is Hindi,
				// which also uses the Discount word.
				if (currentSale.type == SALE_TYPE.SALE_DISCOUNT) {
					Pecentage.text = Util.AppendString (currentSale.SalePercentage.ToString (), " ", SupermallConstants.Discount);
					Pecentage.font = Assets.SimpleLocalization.Localise.getFont ();
				} else {
					if (Assets.SimpleLocalization.LocalizationManager.Language.Equals ("Hindi")) {
						Pecentage.text = Util.AppendString (currentSale.SalePercentage.ToString (), " ", SupermallConstants.Discount);
						Pecentage.font = Assets.SimpleLocalization.Localise.getFont ();
					} else {
						Pecentage.text = Util.AppendString (currentSale.SalePercentage.ToString (), "%");
						Pecentage.font = Assets.SimpleLocalization.Localise.getFont ();
					}
				}
			}
		}
	}
}
