// The start: does the engine's part. It starts the player, shares the assets, registers the two
// scenes, loads the main menu, and then runs each command: it feeds the keyboard and the pointer,
// calls what a button would call, runs frames and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.SceneManagement;

public sealed class GameHost : IDisposable
{
    private MenuScene _menu;
    private GameScene _game;

    public GameHost()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        // The display lists one size at two refresh rates.
        EngineLoop.Start(
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 144 });

        HostAssets assets = new HostAssets();
        SceneManager.Register("MainMenu", () => _menu = new MenuScene(assets));
        SceneManager.Register(GameScene.Name, () => _game = new GameScene(assets));
        SceneManager.LoadSceneAsync("MainMenu");

        Settle();
        PrintScreen();
    }

    private static bool InMenu => SceneManager.GetActiveScene().name == "MainMenu";

    public void Execute(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);

        if (words.Length == 0)
            return;

        Console.WriteLine("> " + command);
        Dictionary<string, KeyControl> keys = new Dictionary<string, KeyControl>
        {
            ["w"] = Keyboard.current.wKey,
            ["a"] = Keyboard.current.aKey,
            ["s"] = Keyboard.current.sKey,
            ["d"] = Keyboard.current.dKey,
            ["escape"] = Keyboard.current.escapeKey
        };
        string name = string.Join(" ", words.Skip(1));

        if (keys.TryGetValue(words[0], out KeyControl key))
        {
            key.Press();
            Settle();
        }
        else if (words[0] == "click" && (InMenu ? _menu.Buttons : _game.Buttons).TryGetValue(name, out Action click))
        {
            click();
            Settle();
        }
        else if (words[0] == "set" && InMenu && words.Length > 2)
        {
            _menu.Set(string.Join(" ", words[1..^1]), words[^1]);
            Settle();
        }
        else if (words[0] == "hover" && InMenu && words.Length > 3)
        {
            _menu.Point(string.Join(" ", words[1..^2]), new Vector2(float.Parse(words[^2]), float.Parse(words[^1])));
            RunFor(0.5f);
        }
        else if (words[0] == "leave" && InMenu)
        {
            _menu.Point(name, null);
            RunFor(0.5f);
        }
        else if (words[0] == "wait" && words.Length == 2)
        {
            RunFor(float.Parse(words[1]));
        }
        else
        {
            Console.WriteLine("unknown command here: " + command);
            return;
        }

        if (EngineLoop.IsRunning)
            PrintScreen();
        else
            Console.WriteLine("application quit");
    }

    public void Dispose()
    {
        if (EngineLoop.IsRunning)
            EngineLoop.Stop();
    }

    /// <summary>
    /// A few frames let a scene or a level load; then frames run until the characters are still.
    /// </summary>
    private static void Settle()
    {
        for (int frame = 0; frame < 6 || UnityEngine.Object.FindObjectsByType<GridCharacterMover>().Any(c => c.IsMoving); frame++)
            EngineLoop.Frame();
    }

    private static void RunFor(float seconds)
    {
        float end = Time.time + seconds;

        while (EngineLoop.IsRunning && Time.time < end)
            EngineLoop.Frame();
    }

    private void PrintScreen()
    {
        Console.WriteLine($"== {SceneManager.GetActiveScene().name} ==");

        if (InMenu)
            _menu.Print();
        else
            _game.Print();
    }
}
