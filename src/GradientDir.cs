/// <summary>
/// Gradient directions, and whether a gradient applies globally or locally.
/// </summary>
public enum GradientDir
{
    Vertical,
    Horizontal,
    DiagonalLeftToRight,
    DiagonalRightToLeft
}
public enum GradientMode
{
    Global,
    Local
}
