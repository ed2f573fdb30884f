/// <summary>
/// A customer animator's State values, as the supermarket's customers use them: 2 walking with
/// no basket, 4 standing with no basket, 5 taking from a shelf, 6 cheering.
/// </summary>
public static class CustomerState
{
    public const int WALKING = 2;
    public const int HAPPYCUSTOMER = 4;
    public const int HANDANIMATION = 5;
    public const int HAPPYANIM = 6;
}
