/*
 * Drives the whole game scene through Play. Each test starts a session, optionally with a saved
 * level index, clicks play, moves red with the keys the level's control scheme maps to each
 * direction, and waits in game seconds. Results are read from the lines the session prints
 * (sounds, map positions, compass and panel lines, each with a time stamp), from the prefs file,
 * and from scene objects found by type. Blue moves on the same key presses, so its cell is checked
 * alongside red's. Play's Dispose also fails a test if any exception was printed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static CharacterType;
using static MoveDirection;

/// <summary>
/// The game scene's jobs. Levels: 0 walls and a box, 1 a button, its door and a portal,
/// 2 the traps and a potion, 3 boxes for the button and the portal, 4 red alone.
/// </summary>
public class GameJobTests
{
    [Fact]
    public void LevelStart_CreatesTheClampedSavedLevel_PlacesTheCamera_SavesTheIndex_AndReassemblesTheCharacters()
    {
        using Play play = new Play(savedLevel: 9);

        string output = play.Run("click play");

        // The saved index 9 is past the last level, 4, so it is clamped: the title shows the
        // 1-based number 5, the camera is placed for that level, and the prefs file is rewritten
        // with 4.
        Assert.Contains("Уровень 5 | camera at (1.00, 5.00, -2.00)", output);
        Assert.Contains("CurrentLevel=4", File.ReadAllText(play.PrefsFile));
        Assert.True(play.Character(Red).GetComponent<CharacterDeathVisual>().IsPlaying);
        // Right after the start, red's map row shows a lowercase r while its death visual plays,
        // and 0.6 s later it reads R.
        Assert.Contains("  r . .", output);

        Assert.Contains("  R . .", play.Run("wait 0.6"));
    }

    [Fact]
    public void Moving_MovesBothByTheScheme_ShowsTheCompasses_FlashesTheKey_AndIgnoresKeysWhileMoving()
    {
        using Play play = new Play();
        play.Run("click play");
        string right = play.Key(Red, Right);

        // Each press lasts one frame, and the second comes while the first move is still running,
        // so it must be dropped: after 0.3 s both characters are one cell right, at (1, 0), and
        // have not also gone up.
        play.PressForOneFrame(right);
        play.PressForOneFrame(play.Key(Red, Up));
        string output = play.Run("wait 0.3");

        Assert.Equal(new Vector2Int(1, 0), play.Character(Red).CurrentCell);
        Assert.Equal(new Vector2Int(1, 0), play.Character(Blue).CurrentCell);
        Assert.Contains("sound: Footstep", output);
        Assert.Contains("blue compass: " + play.Compass(Blue), output);
        Assert.Contains("red compass: " + play.Compass(Red), output);
        // The violet key line lists the lit W, A, S and D icons and must end with the pressed key
        // in capitals; 1.5 s later the flash is over and it reads none.
        Assert.Matches($"violet key icons: [WASD]*{right.ToUpper()}", output);
        Assert.Contains("violet key icons: none", play.Run("wait 1.5"));
    }

    [Fact]
    public void WallsAndEdges_BumpAndStay()
    {
        using Play play = new Play();
        play.Run("click play");

        // Up and left are both refused from the start cell (0, 0), so neither character leaves it
        // and no footstep plays.
        string output = play.Move(Up, Left);

        Assert.Equal(new Vector2Int(0, 0), play.Character(Red).CurrentCell);
        Assert.Equal(new Vector2Int(0, 0), play.Character(Blue).CurrentCell);
        Assert.DoesNotContain("Footstep", output);
    }

    [Fact]
    public void Box_IsPushedOneCell_AndStaysAgainstAWall()
    {
        using Play play = new Play();
        play.Run("click play");
        PushableBox box = Object.FindObjectsByType<PushableBox>().Single();

        // The first push moves the box to (2, 0) and red follows into (1, 0); the second is
        // refused because the box can go no further, so both stay where they are.
        play.Move(Right);
        Assert.Equal(new Vector2Int(2, 0), box.Cell);
        Assert.Equal(new Vector2Int(1, 0), play.Character(Red).CurrentCell);

        play.Move(Right);
        Assert.Equal(new Vector2Int(2, 0), box.Cell);
        Assert.Equal(new Vector2Int(1, 0), play.Character(Red).CurrentCell);

        // Disabling and then enabling the box's object must leave it still blocking its cell: red
        // still cannot get past (1, 0).
        box.gameObject.SetActive(false);
        box.gameObject.SetActive(true);
        play.Move(Right);
        Assert.Equal(new Vector2Int(1, 0), play.Character(Red).CurrentCell);
    }

    [Fact]
    public void Button_OpensItsDoorWhilePressedByACharacterOrABox_AndTheClosedDoorBlocks()
    {
        using (Play play = new Play(savedLevel: 1))
        {
            play.Run("click play");
            DoorController door = Object.FindObjectsByType<DoorController>().Single();

            // Up is closed to red at the start, so it stays on (0, 0).
            play.Move(Up);
            Assert.Equal(new Vector2Int(0, 0), play.Character(Red).CurrentCell);

            // Stepping right puts red on the button, which opens the door with both sounds;
            // stepping back left releases the button and closes the door.
            string pressed = play.Move(Right);
            Assert.True(door.IsOpen);
            Assert.Contains("sound: Button press", pressed);
            Assert.Contains("sound: Door open", pressed);

            string released = play.Move(Left);
            Assert.False(door.IsOpen);
            Assert.Contains("sound: Button release", released);
            Assert.Contains("sound: Door close", released);
        }

        using (Play play = new Play(savedLevel: 3))
        {
            play.Run("click play");
            DoorController door = Object.FindObjectsByType<DoorController>().Single();

            // In level 3 the pushed box lands on the button and holds the door open.
            string boxOn = play.Move(Right);
            Assert.True(door.IsOpen);
            Assert.Contains("sound: Button press", boxOn);

            // The next push moves the box off the button and red onto the cell the box left, in
            // the same move. So the release and close sounds are printed, yet the door ends open
            // with red at (2, 0).
            string swapped = play.Move(Right);
            Assert.Contains("sound: Button release", swapped);
            Assert.Contains("sound: Door close", swapped);
            Assert.True(door.IsOpen);
            Assert.Equal(new Vector2Int(2, 0), play.Character(Red).CurrentCell);
        }
    }

    [Fact]
    public void Portal_MovesACharacterOrABoxToItsTarget_UnlessTheTargetIsTaken()
    {
        using (Play play = new Play(savedLevel: 1))
        {
            play.Run("click play");

            // In level 1, one step right takes blue through a portal to (4, 2).
            string output = play.Move(Right);

            Assert.Equal(new Vector2Int(4, 2), play.Character(Blue).CurrentCell);
            Assert.Contains("sound: Portal", output);

            GameObject portal = Object.FindObjectsByType<GridPortalExit>().Single().gameObject;
            // The portal's object is switched off and on, and it must still work afterwards: the
            // portal sound plays again and blue is on (4, 2) once more.
            portal.SetActive(false);
            portal.SetActive(true);
            Assert.Contains("sound: Portal", play.Move(Down, Down, Right));
            Assert.Equal(new Vector2Int(4, 2), play.Character(Blue).CurrentCell);
        }

        using (Play play = new Play(savedLevel: 3))
        {
            play.Run("click play");
            // Level 3 has a box on each map; this picks the one that shares blue's parent object.
            PushableBox box = Object.FindObjectsByType<PushableBox>().Single(pushable => pushable.transform.parent == play.Character(Blue).transform.parent);

            Assert.Contains("sound: Portal", play.Move(Right));
            Assert.Equal(new Vector2Int(4, 0), box.Cell);

            // The portal's target (4, 0) now holds the box, so the next push uses no portal and
            // blue stops at (2, 0).
            Assert.DoesNotContain("Portal", play.Move(Right));
            Assert.Equal(new Vector2Int(2, 0), play.Character(Blue).CurrentCell);
        }
    }

    [Fact]
    public void InstantDeathTrap_BreaksTheCharacter_FreezesBoth_AndRestartsTheLevel()
    {
        using Play play = new Play(savedLevel: 2);
        play.Run("click play");

        // Red's first step right lands on the instant-death trap. Red's map, at x 6, flashes for
        // failure and both characters freeze, until the level restarts 1.2 s later with red back
        // on (0, 0) and unfrozen.
        string output = play.Move(Right);

        Assert.Contains("sound: Death", output);
        Assert.Contains("red map at (6.00, 0.00, 0.00) [fail flash]", output);
        Assert.True(play.Character(Blue).IsFrozen && play.Character(Red).IsFrozen);

        play.Run("wait 1.2");
        Assert.Equal(new Vector2Int(0, 0), play.Character(Red).CurrentCell);
        Assert.False(play.Character(Red).IsFrozen);
    }

    [Fact]
    public void SpikeTrap_KillsACharacterStandingOnItWhenTheSpikesRise()
    {
        using Play play = new Play(savedLevel: 2);
        play.Run("click play");

        // Red steps up onto the spikes while they are down, which must not kill it; within 2.2 s
        // they rise and kill it, and the restart 1.2 s later puts red back on (0, 0).
        string standing = play.Move(Up);
        Assert.DoesNotContain("Death", standing);

        Assert.Contains("sound: Death", play.Run("wait 2.2"));
        play.Run("wait 1.2");
        Assert.Equal(new Vector2Int(0, 0), play.Character(Red).CurrentCell);
    }

    [Fact]
    public void SpikeTrap_KillsACharacterEnteringWhileTheSpikesAreUp()
    {
        using Play play = new Play(savedLevel: 2);
        play.Run("click play");
        GameObject spikes = Object.FindObjectsByType<TimedSpikeTrap>().Single().transform.Find("Spikes").gameObject;

        // Frames run one at a time until the trap's Spikes child is active, so the step is taken
        // while the spikes are up.
        while (!spikes.activeSelf)
            EngineLoop.Frame();

        Assert.Contains("sound: Death", play.Move(Up));
    }

    [Fact]
    public void Potion_ShiftsTheKeysAlong_AndTheCompassFollowsAfterItsAnimation()
    {
        using Play play = new Play(savedLevel: 2);
        play.Run("click play");
        Dictionary<ControlKey, MoveDirection> before = play.Scheme.GetLayout(Red).ToDictionary(pair => pair.Key, pair => pair.Value);
        string oldCompass = play.Compass(Red);

        // One step left takes the potion.
        string output = play.Move(Left);

        Assert.Contains("sound: Potion", output);
        Assert.Contains("animation: CompassAnimator plays ChangeCompassForPotion", output);
        // Just after the pickup, the printed red compass still shows the old layout, because it
        // changes only after the compass animation; 1.5 s later it matches the new layout that
        // Compass reads by then.
        Assert.Contains("red compass: " + oldCompass, output);
        // The keys shift along: W now moves red the way A did before, and D the way W did.
        Assert.Equal(before[ControlKey.A], play.Scheme.GetDirection(Red, ControlKey.W));
        Assert.Equal(before[ControlKey.W], play.Scheme.GetDirection(Red, ControlKey.D));
        Assert.Contains("red compass: " + play.Compass(Red), play.Run("wait 1.5"));
    }

    [Fact]
    public void Exits_FreezeAndDarkenEachCharacter_AndBothLoadTheNextLevel()
    {
        using Play play = new Play();
        play.Run("click play");

        // In level 0 this path brings blue onto its exit first: blue freezes and its map, at the
        // origin, darkens while red can still move.
        string blueIn = play.Move(Right, Right, Up, Up, Right, Right);
        Assert.True(play.Character(Blue).IsFrozen);
        Assert.Contains("blue map at (0.00, 0.00, 0.00) [dark]", blueIn);

        // One more step brings red onto its exit and darkens red's map at x 6; with both
        // characters in, level 2 is shown 1.2 s later.
        Assert.Contains("red map at (6.00, 0.00, 0.00) [dark]", play.Move(Right));
        Assert.Contains("Уровень 2 |", play.Run("wait 1.2"));
    }

    [Fact]
    public void OneCharacterLevel_MovesTheBlueMapAway_HidesItsCompass_AndRedAloneEndsTheGame()
    {
        using Play play = new Play(savedLevel: 4);

        // Level 4 has only red: blue's map is moved away to (2000, 0, 2000) and its compass is
        // hidden.
        string start = play.Run("click play");
        Assert.Contains("blue map at (2000.00, 0.00, 2000.00)", start);
        Assert.Contains("blue compass: hidden", start);

        // Three steps bring red to the exit of the last level, which logs the completion line and
        // shows the end-game window.
        string end = play.Move(Up, Right, Right);
        Assert.Contains("log: Все уровни пройдены", end);
        Assert.Contains("end-game window: shown", end);
    }

    [Fact]
    public void PauseMenu_EscapeClosesTheTopPanel_RestartReloads_MainMenuLeaves()
    {
        using Play play = new Play();
        play.Run("click play");

        // Escape opens the pause panel. With the reference panel open on top of it, escape closes
        // only that panel, and a further escape closes the pause panel.
        Assert.Contains("pause panel: shown, reference panel: hidden", play.Run("escape"));
        Assert.Contains("pause panel: shown, reference panel: shown", play.Run("click reference"));
        Assert.Contains("pause panel: shown, reference panel: hidden", play.Run("escape"));
        Assert.Contains("pause panel: hidden, reference panel: hidden", play.Run("escape"));
        // From the pause panel, restart reloads the game scene and main menu loads the menu scene.
        Assert.Contains("scene loaded: Game", play.Run("escape", "click restart"));
        Assert.Contains("scene loaded: MainMenu", play.Run("escape", "click main menu"));
    }

    [Fact]
    public void ExitArrayAnimation_PlaysAtHalfASecond_ThirtyAndAHalf_AndSixtyAndAHalf()
    {
        using Play play = new Play();
        string output = play.Run("click play", "wait 63");

        // Each printed line starts with a time stamp in seconds; the exit animation's plays are
        // measured from the game scene's load and from the first play.
        float loaded = Time(Regex.Match(output, @"\[(\d+\.\d+)s\] scene loaded: Game"));
        float[] plays = Regex.Matches(output, @"\[(\d+\.\d+)s\] animation: Exit plays ArrayAnim").Select(Time).ToArray();

        // Six plays are expected within 63 s, two at each of three times: 0.5 to 2 s after the
        // load, then about 30 s and 60 s after the first play, with a little room for frame steps.
        Assert.Equal(6, plays.Length);
        Assert.All(plays.Take(2), at => Assert.InRange(at - loaded, 0.5f, 2f));
        Assert.All(plays.Skip(2).Take(2), at => Assert.InRange(at - plays[0], 29.8f, 30.5f));
        Assert.All(plays.Skip(4), at => Assert.InRange(at - plays[0], 59.8f, 60.5f));
    }

    /// <summary>
    /// Invariant culture reads the stamp's decimal point the same way whatever the machine's
    /// culture is.
    /// </summary>
    private static float Time(Match match) => float.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
}
