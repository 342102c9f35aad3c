/// <summary>
/// Names the four corners in clockwise order, starting at top left.
/// </summary>
public enum CornerDirection
{
    TopLeft,
    TopRight,
    BottomRight,
    BottomLeft
}
