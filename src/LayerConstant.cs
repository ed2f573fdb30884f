/// <summary>
/// Holds integer constants for layer values, with no state or behaviour.
/// </summary>
public class LayerConstant
{
	public const int maxValueSub = 700;// 1000-300(prev value for overlapping A & B)

    public const int LAYER_CREATE_FACTORY = 4;

    public const int LAYER_FACTORY_NORMAL = 0;
    public const int LAYER_FACTORY_BG = 4;
}
