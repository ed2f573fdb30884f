/*
 * Sets the header message row's text and font for a leaderboard tab (0 global, 1 richest, anything
 * else most liked), matching LeaderBoardHandler's tab ids.
 */
using UnityEngine;
using UnityEngine.UI;
public class LeaderBoardMessegeUi : MonoBehaviour
{
    public Text messege;
    public void setData(int tabID)
    {
        if (tabID == 0)
        {
            messege.text = SupermallConstants.GlobalLeadeboardMsg;
        }
        else if (tabID == 1)
        {
            messege.text = SupermallConstants.RichestLeadeboardMsg;
        }
        else
        {
            messege.text = SupermallConstants.MostLikedLeadeboardMsg;
        }
        messege.font = Assets.SimpleLocalization.Localise.getFont();
    }
}
