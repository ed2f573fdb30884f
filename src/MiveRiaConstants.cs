/// <summary>
/// The JSON attribute keys the game and its server share, and the user id the server reports
/// for a profile that is to be replaced (sent back with the next profile update).
/// </summary>
public class MiveRiaConstants
{
    public const string ATTRIBUTE_USER_ID = "UserID";
    public const string ATTRIBUTE_USER_NAME = "UserName";
    public const string ATTRIBUTE_XP_LVL = "XP_Lvl";
    public const string ATTRIBUTE_GAME_AVTAR = "GameAvatar";
    public const string ATTRIBUTE_Sent_For = "Sent_For";
    public const string ATTRIBUTE_additionalData = "additionalData";
    public const string ATTRIBUTE_lastsavedTime = "lastsavedTime";
    public const string ATTRIBUTE_value = "value";
    public const string ATTRIBUTE_rank = "rank";
    public const string ATTRIBUTE_likes = "likes";
    public const string ATTRIBUTE_gifts = "gifts";
    public const string ATTRIBUTE_apporoved = "apporoved";
    public const string ATTRIBUTE_unapporoved = "unapporoved";
    public const string ATTRIBUTE_GiftHoldTime = "GiftHoldTime";
    public const string ATTRIBUTE_GiftSentCount = "GiftSentCount";
    public const string ATTRIBUTE_IsGiftReceivedList = "IsGiftReceivedList";
    public const string ATTRIBUTE_IsGiftReceivedString = "IsGiftReceivedString";
    public const string FB_ID_ATTRIBUTE_STRING = "fbid";
    public const string GOOGLE_ID_ATTRIBUTE_STRING = "googleid";
    public const string Blocked_Attribute = "Blocked";
    public const string Blocked_Messege_Attribute = "BlockedMessege";

    public static string deleteUserID = "";
}
