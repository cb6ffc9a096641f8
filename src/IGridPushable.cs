using UnityEngine;

/// <summary>
/// An object on a cell that a character can push one cell along.
/// </summary>
public interface IGridPushable
{
    Vector2Int Cell { get; }

    bool TryPush(Vector2Int direction);
}
