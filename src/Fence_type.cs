/// <summary>
/// A fence's flip, as its Flip animation value: 14 a fence running left to right, 15 one running
/// top to bottom (the values MapItemView gives a fence joined on both of those sides).
/// </summary>
public enum Fence_type
{
    FENCE_HORIZONTAL = 14,
    FENCE_VERTICAL = 15
}
