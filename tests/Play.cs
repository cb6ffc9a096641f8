using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using Zenject;

// The engine stand-in is one player a process, as the engine is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start, GameHost, on its own PlayerPrefs file and reads what it prints.
/// </summary>
public sealed class Play : IDisposable
{
    private readonly StringWriter _output = new StringWriter();
    private readonly TextWriter _console = Console.Out;
    private int _read;

    public Play(int? savedLevel = null, string prefsFile = null)
    {
        PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);

        if (savedLevel != null)
        {
            PlayerPrefs.SetInt("CurrentLevel", savedLevel.Value);
            PlayerPrefs.Save();
        }

        Console.SetOut(_output);
        Host = new GameHost();
    }

    public GameHost Host { get; }

    public string PrefsFile { get; }

    public RandomControlScheme Scheme => (RandomControlScheme)UnityEngine.Object.FindObjectsByType<SceneContext>()[0].Container.Resolve(typeof(RandomControlScheme));

    /// <summary>
    /// What the commands printed, and what was printed before them since the last call.
    /// </summary>
    public string Run(params string[] commands)
    {
        foreach (string command in commands)
            Host.Execute(command);

        string output = _output.ToString();
        string text = output.Substring(_read);
        _read = output.Length;
        return text;
    }

    /// <summary>
    /// The key that moves the character that way, read from the level's control scheme.
    /// </summary>
    public string Key(CharacterType character, MoveDirection direction)
    {
        return Scheme.GetLayout(character).First(pair => pair.Value == direction).Key.ToString().ToLower();
    }

    public string Move(params MoveDirection[] redDirections)
    {
        return string.Concat(redDirections.Select(direction => Run(Key(CharacterType.Red, direction))));
    }

    /// <summary>
    /// Presses the key through the keyboard for one frame, without waiting for the characters.
    /// </summary>
    public void PressForOneFrame(string key)
    {
        Keyboard keyboard = Keyboard.current;
        (key == "w" ? keyboard.wKey : key == "a" ? keyboard.aKey : key == "s" ? keyboard.sKey : keyboard.dKey).Press();
        EngineLoop.Frame();
    }

    public GridCharacterMover Character(CharacterType character)
    {
        return UnityEngine.Object.FindObjectsByType<GridCharacterMover>().Single(mover => mover.gameObject.name == character.ToString());
    }

    public string Compass(CharacterType character)
    {
        return string.Join(" ", Enum.GetValues<MoveDirection>().Select(direction => $"{direction}={Key(character, direction).ToUpper()}"));
    }

    public void Dispose()
    {
        Host.Dispose();
        Console.SetOut(_console);
        Assert.DoesNotContain("Exception", _output.ToString());
    }
}
