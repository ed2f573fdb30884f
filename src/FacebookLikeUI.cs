/*
 * When online, a tap marks Facebook as liked, which stops AdvertisementManager adding this entry,
 * and opens the page; offline, it shows a toast.
 */
using UnityEngine;

public class FacebookLikeUI : MonoBehaviour
{
	public void facebookLikeCliked()
	{
        SoundManager.Play(SOUND.BTN_CLICK);

        if (Util.InternetAvailbale())
        {
            Singleton<FtueManager>.Instance.IsFacebookLiked = true;
            Application.OpenURL("https://www.facebook.com/example-studio/");
        }
        else
        {
            ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
        }
    }
}
