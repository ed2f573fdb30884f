/// <summary>
/// Contexts in which resources can run short, numbered 0 to 6.
/// </summary>
public enum NOT_ENOUGH_RESOURCE_TYPE {
    TYPE_MAP_ITEM_VIEW,
    TYPE_MAP_CUSTOMER,
    TYPE_MAP_DEMAND,
    TYPE_TREECUT,
    TYPE_MALL_UPGRADE,
    TYPE_SHELF_UPGRADE,
    TYPE_BARN_UPGRADE
}
