/// <summary>
/// Item category filter values. All is 0 and comes before the four named categories.
/// </summary>
public enum CATEGORY
{
    All,
    Grocery,
    Textile,
    Field,
    Tools
}
