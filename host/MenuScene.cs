// The start: the MainMenu scene, built where the engine would load it, its buttons and its screen.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Builds the main menu scene in code and exposes its controls so text commands can drive them. The
/// constructor sets up the injection context with the shared mixer, audio, a SceneLoader aimed at
/// the game scene, four menu buttons in a column, and a settings panel holding two dropdowns and
/// three sliders wired into SettingsView. Buttons holds the controller actions a click runs; Set
/// and Point change controls and send pointer events as a player would, and Print reports the
/// panel, screen, mixer values and button positions.
/// </summary>
public sealed class MenuScene
{
    /// <summary>
    /// The same names the shared mixer was created with; Print reads each back in decibels.
    /// </summary>
    private static readonly string[] _mixerParameters = { "MasterVolume", "MusicVolume", "SFXVolume" };

    private readonly HostAssets _assets;
    private readonly GameObject _panel;
    private readonly Dictionary<string, TMP_Dropdown> _dropdowns = new Dictionary<string, TMP_Dropdown>();
    private readonly Dictionary<string, Slider> _sliders = new Dictionary<string, Slider>();
    private readonly Dictionary<string, UIButtonAvoidCursor> _menuButtons = new Dictionary<string, UIButtonAvoidCursor>();
    /// <summary>
    /// Buttons the pointer is over, so Point can tell a first entry from a move.
    /// </summary>
    private readonly HashSet<UIButtonAvoidCursor> _hovered = new HashSet<UIButtonAvoidCursor>();

    public MenuScene(HostAssets assets)
    {
        _assets = assets;

        GameObject context = new GameObject("SceneContext");
        List<MonoInstaller> installers = new List<MonoInstaller>
        {
            SceneBuilder.Add<MainMenuInstaller>(context, ("_audioMixer", assets.Mixer)),
            context.AddComponent<AudioInstaller>()
        };
        SceneBuilder.Add<SceneContext>(context, ("_monoInstallers", installers));
        SceneBuilder.AddAudioService(assets);

        GameObject menu = new GameObject("Menu", typeof(MainMenuController));
        // gameSceneName matches the name GameHost registers the game scene under.
        SceneBuilder.Add<SceneLoader>(menu, ("gameSceneName", GameScene.Name));
        MainMenuController controller = menu.GetComponent<MainMenuController>();

        Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;

        foreach (string button in new[] { "play", "settings", "reset levels", "quit" })
        {
            // Uses the count before the button is added: play at y 640, settings 540, reset levels
            // 440, quit 340, all at x 960.
            Vector3 position = new Vector3(960f, 640f - 100f * _menuButtons.Count, 0f);
            _menuButtons[button] = SceneBuilder.Child(canvas, button, position, typeof(RectTransform), typeof(UIButtonAvoidCursor)).GetComponent<UIButtonAvoidCursor>();
        }

        GameObject settings = SceneBuilder.Child(canvas, "SettingsPanel", Vector3.zero, typeof(RectTransform));
        _panel = SceneBuilder.Child(settings.transform, "Panel", Vector3.zero, typeof(RectTransform));
        // The inner panel starts inactive; Print reports settings as open only while it is active.
        _panel.SetActive(false);
        SceneBuilder.Add<SettingsPanelController>(settings, ("_panel", _panel));

        foreach (string dropdown in new[] { "window mode", "resolution" })
            _dropdowns[dropdown] = SceneBuilder.Child(_panel.transform, dropdown, Vector3.zero, typeof(RectTransform), typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();

        foreach (string slider in new[] { "master", "music", "sfx" })
            _sliders[slider] = SceneBuilder.Child(_panel.transform, slider, Vector3.zero, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();

        // The dropdowns and sliders live under the inner panel, the same object SettingsView is
        // added to.
        SceneBuilder.Add<SettingsView>(_panel,
            ("windowModeDropdown", _dropdowns["window mode"]), ("resolutionDropdown", _dropdowns["resolution"]),
            ("masterSlider", _sliders["master"]), ("musicSlider", _sliders["music"]), ("sfxSlider", _sliders["sfx"]));

        // "close settings" has a click action but no button object, so Point cannot hover it; only
        // the four button objects are found there.
        Buttons = new Dictionary<string, Action>
        {
            ["play"] = controller.Play,
            ["settings"] = controller.OpenSettings,
            ["close settings"] = controller.CloseSettings,
            ["reset levels"] = controller.ResetLevels,
            ["quit"] = controller.Quit
        };
    }

    public Dictionary<string, Action> Buttons { get; }

    /// <summary>
    /// Through the control, so its onValueChanged fires as when the player moves it.
    /// </summary>
    public void Set(string control, string value)
    {
        if (_dropdowns.TryGetValue(control, out TMP_Dropdown dropdown))
            dropdown.value = int.Parse(value);
        else if (_sliders.TryGetValue(control, out Slider slider))
            slider.value = float.Parse(value);
        else
            Console.WriteLine("no such control: " + control);
    }

    /// <summary>
    /// The pointer enters a button, or moves over it, or leaves it when there is no position.
    /// </summary>
    public void Point(string button, Vector2? position)
    {
        if (!_menuButtons.TryGetValue(button, out UIButtonAvoidCursor target))
        {
            Console.WriteLine("no such button: " + button);
            return;
        }

        // With no position the event carries (0, 0).
        PointerEventData pointer = new PointerEventData { position = position ?? default };

        // Leaving sends OnPointerExit even if the button was not marked hovered, and clears the
        // mark so the next position enters again.
        if (position == null)
        {
            _hovered.Remove(target);
            target.OnPointerExit(pointer);
        }
        else if (_hovered.Add(target))
        {
            target.OnPointerEnter(pointer);
        }
        else
        {
            target.OnPointerMove(pointer);
        }
    }

    public void Print()
    {
        Console.WriteLine("settings panel: " + (_panel.activeSelf ? "open" : "closed"));

        if (_panel.activeSelf)
        {
            // Printed only while the panel is open, since these controls sit inside it.
            Console.WriteLine("  " + string.Join("  ", _dropdowns.Select(pair => $"{pair.Key}: {Option(pair.Value)}")));
            Console.WriteLine("  " + string.Join("  ", _sliders.Select(pair => $"{pair.Key}: {pair.Value.value:0.00}")));
        }

        Console.WriteLine($"screen: {Screen.width}x{Screen.height} {Screen.fullScreenMode}");
        // A parameter GetFloat cannot read prints as its bare name.
        Console.WriteLine("mixer: " + string.Join(", ", _mixerParameters.Select(p => _assets.Mixer.GetFloat(p, out float decibels) ? $"{p} {decibels:0.00} dB" : p)));
        Console.WriteLine("buttons: " + string.Join(", ", _menuButtons.Select(pair => $"{pair.Key} at {pair.Value.transform.position}")));
    }

    private static string Option(TMP_Dropdown dropdown)
    {
        // An index past the end of the options prints "-"; value 0 with no options gives "0 (-) of
        // []".
        string chosen = dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : "-";
        return $"{dropdown.value} ({chosen}) of [{string.Join(", ", dropdown.options.Select(option => option.text))}]";
    }
}
