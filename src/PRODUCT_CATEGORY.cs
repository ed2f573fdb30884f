/// <summary>
/// Product categories as ProductInfo.Category holds them. RESALE is the bought-in category
/// (CATEGORY.Tools): nothing makes these, so they have no ingredients to show.
/// </summary>
public enum PRODUCT_CATEGORY
{
    RESALE = CATEGORY.Tools
}
