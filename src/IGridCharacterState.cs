using UnityEngine;

/// <summary>
/// What the character registry needs to know about a character.
/// </summary>
public interface IGridCharacterState
{
    Vector2Int CurrentCell { get; }

    GridBoard Board { get; }

    bool IsFinished { get; }
}
