/// <summary>
/// The four directions on the grid.
/// </summary>
public enum MoveDirection
{
    Up,
    Right,
    Down,
    Left
}
