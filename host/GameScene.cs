// The start: the game scene, built where the engine would load it, its buttons and its screen.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Builds the game scene's objects in code, wires them into the components that run play, and
/// renders the running state as text. The constructor creates the injection context, audio, scene
/// loader, key icons, pause panels, two compasses, the camera and a LevelManager given the shared
/// level prefabs, and keeps the pieces it needs later in fields. Buttons maps pause-menu button
/// names to the pause controller's methods. Print draws each map of the current level as a
/// character grid built from component state, then lists the compasses, violet key icons and panel
/// visibility.
/// </summary>
public sealed class GameScene
{
    public const string Name = "Game";

    /// <summary>
    /// Kept so Print can compare key icon materials against the shared violet material by
    /// reference.
    /// </summary>
    private readonly HostAssets _assets;
    /// <summary>
    /// DrawMap reads its CurrentLevelIndex to pick the text rows that size each printed grid.
    /// </summary>
    private readonly LevelManager _levelManager;
    private readonly TextMeshProUGUI _levelText;
    private readonly GameObject _endGameWindow;
    private readonly Transform _levels;
    private readonly Transform _camera;
    private readonly CanvasGroup _pausePanel;
    private readonly CanvasGroup _referencePanel;
    /// <summary>
    /// Each icon array holds the W, A, S and D icons in that order, so index i in Print lines up
    /// with the letter at i in "WASD".
    /// </summary>
    private readonly Image[] _blueKeys;
    private readonly Image[] _redKeys;
    /// <summary>
    /// Pairs a printed label with a compass root; entry 0 is blue, whose root object LevelManager
    /// also receives as _blueCompass.
    /// </summary>
    private readonly (string name, Transform root)[] _compasses;

    public GameScene(HostAssets assets)
    {
        _assets = assets;

        GameObject context = new GameObject("SceneContext");
        // Both installers sit on the context object and reach SceneContext through its
        // _monoInstallers field.
        List<MonoInstaller> installers = new List<MonoInstaller> { context.AddComponent<GameplayInstaller>(), context.AddComponent<AudioInstaller>() };
        SceneBuilder.Add<SceneContext>(context, ("_monoInstallers", installers));
        SceneBuilder.AddAudioService(assets);
        new GameObject("SceneLoader", typeof(SceneLoader));

        GameObject input = new GameObject("Input");
        // Icons start with their own character's material; Print counts a key as lit only when
        // either of its icons holds the violet material.
        _blueKeys = KeyIcons(input.transform, "Blue", assets.BlueKey);
        _redKeys = KeyIcons(input.transform, "Red", assets.RedKey);
        SceneBuilder.Add<KeyboardInputReader>(input, ("_blueKeys", _blueKeys), ("_redKeys", _redKeys),
            ("_blueMaterial", assets.BlueKey), ("_redMaterial", assets.RedKey), ("_violetMaterial", assets.VioletKey));

        GameObject pause = new GameObject("PauseMenu");
        // Print reports both panels from CanvasGroup.interactable, not from their active state.
        _pausePanel = SceneBuilder.Child(pause.transform, "PausePanel", Vector3.zero, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        _referencePanel = SceneBuilder.Child(pause.transform, "ReferencePanel", Vector3.zero, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        PauseMenuController pauseMenu = SceneBuilder.Add<PauseMenuController>(pause, ("pausePanel", _pausePanel), ("referencePanel", _referencePanel));

        GameObject controls = new GameObject("ControlsUI");
        CompassUI blueCompass = Compass(controls.transform, "BlueCompass", new Vector3(200f, 200f, 0f));
        CompassUI redCompass = Compass(controls.transform, "RedCompass", new Vector3(1720f, 200f, 0f));
        // Looked up again by name because Compass returns the CompassUI, not its root transform.
        _compasses = new[] { ("blue", controls.transform.Find("BlueCompass")), ("red", controls.transform.Find("RedCompass")) };
        Animator potionAnimator = SceneBuilder.Child(controls.transform, "CompassAnimator", Vector3.zero, typeof(Animator)).GetComponent<Animator>();
        SceneBuilder.Add<ControlsUIManager>(controls, ("_blueCompass", blueCompass), ("_redCompass", redCompass), ("_potionAnim", potionAnimator));

        _camera = new GameObject("Main Camera", typeof(Camera)).transform;
        // This container is LevelManager's _levelContainer; Print looks for the current level
        // among its children.
        _levels = new GameObject("Levels").transform;

        GameObject manager = new GameObject("LevelManager");
        _levelText = SceneBuilder.Child(manager.transform, "LevelText", Vector3.zero, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        _endGameWindow = SceneBuilder.Child(manager.transform, "EndGameWindow", Vector3.zero);
        // Starts inactive; Print reports the end-game window from its active state.
        _endGameWindow.SetActive(false);
        _levelManager = SceneBuilder.Add<LevelManager>(manager,
            ("_levelText", _levelText), ("_endGameWindow", _endGameWindow), ("_levelPrefabs", assets.Levels),
            ("_levelContainer", _levels), ("_startLevelDelay", 1), ("_camera", _camera),
            ("_camerasPos", new[] { new Vector3(8f, 9f, -3f), new Vector3(1f, 5f, -2f) }), ("_blueCompass", _compasses[0].root.gameObject));

        // Keys are the names the click command takes while the game scene is active; each calls
        // the pause controller directly, as a button's click would.
        Buttons = new Dictionary<string, Action>
        {
            ["resume"] = pauseMenu.Resume,
            ["reference"] = pauseMenu.OpenReference,
            ["close reference"] = pauseMenu.CloseReference,
            ["restart"] = pauseMenu.RestartLevel,
            ["main menu"] = pauseMenu.ReturnToMainMenu
        };
    }

    public Dictionary<string, Action> Buttons { get; }

    public void Print()
    {
        Console.WriteLine($"{_levelText.text} | camera at {_camera.position}");
        // The last active child of the level container is taken as the current level; with no
        // active child no maps are drawn and only the lines below print.
        Transform level = _levels.Cast<Transform>().LastOrDefault(child => child.gameObject.activeSelf);

        if (level != null)
        {
            DrawMap(level.Find("BlueMap"), "blue");
            DrawMap(level.Find("RedMap"), "red");
        }

        // A hidden compass prints "hidden" instead of its letters.
        foreach ((string name, Transform root) in _compasses)
            Console.WriteLine($"{name} compass: " + (root.gameObject.activeSelf ? CompassText(root) : "hidden"));

        // Index i checks both icons of key i; for example, if only the blue A icon holds the
        // violet material, lit is "A".
        string lit = string.Concat("WASD".Where((key, i) => _blueKeys[i].material == _assets.VioletKey || _redKeys[i].material == _assets.VioletKey));
        Console.WriteLine("violet key icons: " + (lit.Length > 0 ? lit : "none"));
        Console.WriteLine($"pause panel: {Shown(_pausePanel.interactable)}, reference panel: {Shown(_referencePanel.interactable)}, end-game window: {Shown(_endGameWindow.activeSelf)}");
    }

    private static string Shown(bool shown) => shown ? "shown" : "hidden";

    /// <summary>
    /// Creates one Image child per letter of "WASD", named like "Blue W", under the given parent,
    /// and gives each the given material.
    /// </summary>
    private static Image[] KeyIcons(Transform parent, string character, Material material)
    {
        Image[] icons = "WASD".Select(key => SceneBuilder.Child(parent, $"{character} {key}", Vector3.zero, typeof(Image)).GetComponent<Image>()).ToArray();

        foreach (Image icon in icons)
            icon.material = material;

        return icons;
    }

    /// <summary>
    /// Four letters and the four slots, up, right, down and left, that the letters move to.
    /// </summary>
    private static CompassUI Compass(Transform parent, string name, Vector3 position)
    {
        // The root sits at the given screen position; the four letters start at its centre and the
        // four slots sit 40 units out.
        Transform root = SceneBuilder.Child(parent, name, position, typeof(RectTransform)).transform;
        Vector3[] slots = { new Vector3(0f, 40f, 0f), new Vector3(40f, 0f, 0f), new Vector3(0f, -40f, 0f), new Vector3(-40f, 0f, 0f) };
        RectTransform Part(string part, Vector3 at) => (RectTransform)SceneBuilder.Child(root, part, at, typeof(RectTransform)).transform;

        // CompassUI is created with new and filled through SceneBuilder.Set rather than added as a
        // component; its letter and slot fields get the children just made.
        return SceneBuilder.Set(new CompassUI(),
            ("_wLetter", Part("W", Vector3.zero)), ("_aLetter", Part("A", Vector3.zero)),
            ("_sLetter", Part("S", Vector3.zero)), ("_dLetter", Part("D", Vector3.zero)),
            ("_upPosition", Part("Up", slots[0])), ("_rightPosition", Part("Right", slots[1])),
            ("_downPosition", Part("Down", slots[2])), ("_leftPosition", Part("Left", slots[3])));
    }

    /// <summary>
    /// Which letter stands on each direction's slot.
    /// </summary>
    private static string CompassText(Transform root)
    {
        // Each MoveDirection name is used to find a child of the root, so the names must match the
        // slot children Up, Right, Down and Left made in Compass.
        return string.Join(" ", Enum.GetNames<MoveDirection>().Select(direction =>
        {
            Vector3 slot = root.Find(direction).position;
            // A letter counts as on a slot when its world position is within 0.1 units (squared
            // distance under 0.01); several letters print together and none prints "?", giving
            // output like "Up=W Right=D Down=S Left=A".
            string key = string.Concat("WASD".Where(letter => (root.Find(letter.ToString()).position - slot).sqrMagnitude < 0.01f));
            return $"{direction}={(key.Length > 0 ? key : "?")}";
        }));
    }

    private void DrawMap(Transform map, string name)
    {
        // The board only converts world positions to cells; the grid's size comes from the level's
        // text rows, one column per character and one row per line.
        GridBoard board = map.GetComponent<GridBoard>();
        string[] rows = LevelPrefabs.Rows(_levelManager.CurrentLevelIndex, map.gameObject.name);
        // Indexed [x, y] with y = 0 as the bottom row, the same way BuildMap places cells.
        char[,] cells = new char[rows[0].Length, rows.Length];

        for (int x = 0; x < cells.GetLength(0); x++)
            for (int y = 0; y < cells.GetLength(1); y++)
                cells[x, y] = '.';

        void Mark(Vector2Int cell, char symbol)
        {
            // Cells outside the grid are dropped, so an object off the board leaves no mark.
            if (cell.x >= 0 && cell.x < cells.GetLength(0) && cell.y >= 0 && cell.y < cells.GetLength(1))
                cells[cell.x, cell.y] = symbol;
        }

        void MarkAll<T>(Func<T, char> symbol) where T : Component
        {
            // Every component of type T under the map is marked at the cell its transform is in;
            // later passes overwrite earlier marks on the same cell.
            foreach (T part in map.gameObject.GetComponentsInChildren<T>())
                Mark(board.GetCellFromWorldPosition(part.transform.position), symbol(part));
        }

        // Every BoxCollider is marked, including those on characters and potions, which get '.'
        // here and are overwritten by later passes; only colliders on WallLayer print '#'.
        MarkAll<BoxCollider>(wall => wall.gameObject.layer == LevelPrefabs.WallLayer ? '#' : '.');
        MarkAll<ArrayAtExit>(exit => 'E');
        // A button prints '=' while its Pressed child is active and '_' otherwise; a spike trap
        // likewise prints '^' or ',' from its Spikes child.
        MarkAll<PressureButton>(button => button.transform.Find("Pressed").gameObject.activeSelf ? '=' : '_');
        MarkAll<InstantDeathTrap>(trap => 'X');
        MarkAll<TimedSpikeTrap>(trap => trap.transform.Find("Spikes").gameObject.activeSelf ? '^' : ',');
        MarkAll<GridPortalTarget>(target => 'T');
        MarkAll<GridPortalExit>(portal => 'P');
        MarkAll<ControlShiftPotion>(potion => '*');
        MarkAll<DoorController>(door => door.IsOpen ? 'd' : 'D');

        // Boxes and characters use the cell they report rather than their transform, and are
        // marked last so they show over anything under them.
        foreach (PushableBox box in map.gameObject.GetComponentsInChildren<PushableBox>())
            Mark(box.Cell, 'o');

        foreach (GridCharacterMover character in map.gameObject.GetComponentsInChildren<GridCharacterMover>())
        {
            // The first letter of the object name, 'B' or 'R' as LevelPrefabs names the
            // characters.
            char letter = character.gameObject.name[0];
            bool broken = !character.transform.Find("Body").gameObject.activeSelf;
            // A playing death visual prints the lowercase letter; otherwise an inactive Body child
            // prints 'x'.
            Mark(character.CurrentCell, character.GetComponent<CharacterDeathVisual>().IsPlaying ? char.ToLower(letter) : broken ? 'x' : letter);
        }

        // The tags follow the active state of the Renderer child under FailFlash and GoalFlash.
        string flashes = (Shows(map, "FailFlash") ? " [fail flash]" : "") + (Shows(map, "GoalFlash") ? " [dark]" : "");
        Console.WriteLine($"{name} map at {map.position}{flashes}");

        // Rows print from the highest y down, so the output reads top row first like the text
        // maps.
        for (int y = rows.Length - 1; y >= 0; y--)
            Console.WriteLine("  " + string.Join(" ", Enumerable.Range(0, rows[0].Length).Select(x => cells[x, y])));
    }

    private static bool Shows(Transform map, string flash) => map.Find(flash).Find("Renderer").gameObject.activeSelf;
}
