using UnityEngine;

/// <summary>
/// Live characters, asked by cell effects whether a character stands on a cell.
/// </summary>
public interface IGridCharacterRegistry
{
    void Register(IGridCharacterState character);

    void Unregister(IGridCharacterState character);

    bool HasCharacterAt(GridBoard board, Vector2Int cell);
}
