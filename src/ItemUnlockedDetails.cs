/*
 * Fills an unlock popup: it sets the icon, shows either the "new" text or a localized "+count",
 * and switches on the fence or customer object whose id customerUnlckedID holds.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class ItemUnlockedDetails : MonoBehaviour
{
	public Image iconImage;
	public Text newText;
	public GameObject customerBoy;
	public GameObject customerGirl;
	public GameObject customerUncle;
	public GameObject customerKid;
	public GameObject customerGrandma;

	public GameObject girlNewFaceui;
	public GameObject boyNewFaceui;
	public GameObject kidNewFaceui;

	public GameObject Fence ;
	public GameObject Fence1 ;
	public GameObject Fence2 ;
	public GameObject Fence3 ;
	public GameObject Fence4 ;
	public GameObject Fence5 ;
	public GameObject Fence6 ;
	public GameObject Fence7 ;
	public GameObject Fence8 ;
	public GameObject Fence9 ;
	public GameObject Fence10 ;

	/// <summary>
	/// -1 means no extra object. It is read as a Decorative_type when isFence is set, and as a
	/// CUSTOMER_TYPE otherwise.
	/// </summary>
	public int customerUnlckedID = -1;
	private bool isFence;

	/// <summary>
	/// A null sprite keeps the previous icon. A count of 0 shows the New text, while a count of 3
	/// shows the localized plus sign followed by "3".
	/// </summary>
	public void setData(Sprite sp, int count ,int customerUnlckedID = -1,bool isFence = false)
	{
		this.isFence = isFence;
		this.customerUnlckedID = customerUnlckedID;
		newText.font = Assets.SimpleLocalization.Localise.getFont ();
		if (sp != null) {
			iconImage.sprite = sp;
		}
		if (count == 0) {
			newText.text = SupermallConstants.New;
		} else {
			newText.text = Util.AppendString (Assets.SimpleLocalization.LocalizationManager.getKritidevString ("+") + count.ToString ());
		}

		// Only the matching fence object is switched on, and the other fence objects are left in
		// their current state.
		if (this.isFence) {
			switch ((Decorative_type)this.customerUnlckedID) {
			case Decorative_type.FENCE:
				Fence.SetActive (true);
				break;
			case Decorative_type.FENCE_1:
				Fence1.SetActive (true);
				break;
			case Decorative_type.FENCE_2:
				Fence2.SetActive (true);
				break;
			case Decorative_type.FENCE_3:
				Fence3.SetActive (true);
				break;
			case Decorative_type.FENCE_4:
				Fence4.SetActive (true);
				break;
			case Decorative_type.FENCE_5:
				Fence5.SetActive (true);
				break;
			case Decorative_type.FENCE_6:
				Fence6.SetActive (true);
				break;
			case Decorative_type.FENCE_7:
				Fence7.SetActive (true);
				break;
			case Decorative_type.FENCE_8:
				Fence8.SetActive (true);
				break;
			case Decorative_type.FENCE_9:
				Fence9.SetActive (true);
				break;
			case Decorative_type.FENCE_10:
				Fence10.SetActive (true);
				break;
			}
		
		} else if (this.customerUnlckedID != -1) {
			customerBoy.SetActive (false);
			customerGirl.SetActive (false);
			customerUncle.SetActive (false);
			customerKid.SetActive (false);
			customerGrandma.SetActive (false);

			girlNewFaceui.SetActive (false);
			boyNewFaceui.SetActive (false);
			kidNewFaceui.SetActive (false);
			switch ((CUSTOMER_TYPE)this.customerUnlckedID) {
			case CUSTOMER_TYPE.GIRL:
				customerGirl.SetActive (true);
				break;
			case CUSTOMER_TYPE.GRANDMA:
				customerGrandma.SetActive (true);
				break;
			case CUSTOMER_TYPE.GUY:
				customerBoy.SetActive (true);
				break;
			case CUSTOMER_TYPE.KID:
				customerKid.SetActive (true);
				break;
			case CUSTOMER_TYPE.UNCLE:
				customerUncle.SetActive (true);
				break;
			
			case CUSTOMER_TYPE.NEW_GIRL:
				girlNewFaceui.SetActive (true);
				break;
			case CUSTOMER_TYPE.NEW_GUY:
				boyNewFaceui.SetActive (true);
				break;
			case CUSTOMER_TYPE.NEW_KID:
				kidNewFaceui.SetActive (true);
				break;
			}
		}
	}
}
