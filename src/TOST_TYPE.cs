/// <summary>
/// TOST kinds: internet check, other, like, friend request, ads not available and gift received.
/// </summary>
public enum TOST_TYPE
{
    INTERNET_CHECK,
    OTHER,
    LIKE,
    FRIEND_REQUST,
    ADS_Not_Available,
    GIFT_RECIEVED


}
