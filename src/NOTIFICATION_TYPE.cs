/// <summary>
/// Incoming notification kinds: items sold, sale updates, gifts, likes and friend events.
/// </summary>
public enum NOTIFICATION_TYPE
{
    NOTIFICATION_ITEMS_SOLD,
    NOTIFICATION_SALE_UPDATED,
    NOTIFICATION_GIFT_RECIVED,
    NOTIFICATION_LIKE,
    NOTIFICATION_FRIEND_REQUEST,
    NOTIFICATION_FRIEND_REQUEST_ACCEPTED,
    NOTIFICATION_FRIEND_GIFT
}
