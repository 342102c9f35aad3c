/// <summary>
/// Names the six faces of a cube, plus Other for anything else.
/// </summary>
public enum CubeFace
{
    Up,
    Down,
    Front,
    Back,
    Right,
    Left,
    Other
}
