/*
 * Shows a toast that removes itself: when enabled it picks its message from type, sets the
 * localized font and destroys itself one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToastHandler : MonoBehaviour
{
    public TOST_TYPE type;
    public Text text;    


    /// <summary>
    /// type is read here, so it must be set before the object is activated, as ToastManager does.
    /// </summary>
    private void OnEnable()
    {

        switch (type)
        {
            case TOST_TYPE.INTERNET_CHECK:
            text.text = SupermallConstants.Connection_Error_msg_2; break;

            case TOST_TYPE.OTHER:
            text.text = SupermallConstants.Connection_Error_msg_2; break;

            case TOST_TYPE.LIKE:
            text.text = Util.AppendString("+1", " ", SupermallConstants.Like, " ",
           SupermallConstants.RecievedText); break;
            case TOST_TYPE.FRIEND_REQUST:
            text.text = SupermallConstants.Friend_request_Recieved; break;
                case TOST_TYPE.ADS_Not_Available:
                    text.text = SupermallConstants.ADS_NOT_AVAILABLE; break;
                case TOST_TYPE.GIFT_RECIEVED:
                    text.text = SupermallConstants.NotificationGift_tittle; break;
        }
        text.font = Assets.SimpleLocalization.Localise.getFont();

        // Invoke finds the method by its name, so renaming destroy breaks the removal.
        Invoke("destroy", 1f);
    }

    void destroy()
    {
        Destroy(gameObject);
    }
}
