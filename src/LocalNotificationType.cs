/// <summary>
/// Local notification kinds: three day markers, construction completed and item created.
/// </summary>
public enum LocalNotificationType
{
    DAY_1,
    DAY_3,
    DAY_7,
    CONSTRUCTION_COMPLETED,
    ITEM_CREATED
}
