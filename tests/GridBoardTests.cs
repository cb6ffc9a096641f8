/*
 * Checks GridBoard's mapping between cells and world points, and which cells it lets a character
 * enter, on the level 0 boards of a running game.
 */
using UnityEngine;
using Xunit;

public class GridBoardTests
{
    [Fact]
    public void CellFromPosition_RoundsToTheNearestCellOfItsOwnBoard()
    {
        using Play play = new Play();
        play.Run("click play");
        GridBoard red = play.Character(CharacterType.Red).Board;

        // Cell (2, 1) maps to the world point (8, 0, 1), so 8.4 and 0.6 round to that cell; the
        // points are compared as strings with two decimals.
        Assert.Equal(new Vector2Int(2, 1), red.GetCellFromWorldPosition(new Vector3(8.4f, 0f, 0.6f)));
        Assert.Equal(new Vector3(8f, 0f, 1f).ToString(), red.GetWorldPosition(new Vector2Int(2, 1)).ToString());
    }

    [Fact]
    public void CanEnter_RefusesWallsAndCellsOffTheBoard()
    {
        using Play play = new Play();
        play.Run("click play");
        GridBoard blue = play.Character(CharacterType.Blue).Board;

        Assert.True(blue.CanEnter(new Vector2Int(1, 0)));
        Assert.True(blue.CanEnter(new Vector2Int(4, 2)));
        Assert.False(blue.CanEnter(new Vector2Int(0, 1)));
        Assert.False(blue.CanEnter(new Vector2Int(3, 0)));
        // Since (4, 2) can be entered, the board spans x 0 to 4 and y 0 to 2; these four cells lie
        // one step past each edge and must all be refused.
        Assert.DoesNotContain(new[] { new Vector2Int(-1, 0), new Vector2Int(5, 0), new Vector2Int(0, -1), new Vector2Int(0, 3) }, blue.CanEnter);
    }
}
