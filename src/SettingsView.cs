/*
 * Connects the settings panel controls to ISettingsService. Start fills the dropdowns and sliders
 * with the service's current values without raising change events, and only then subscribes. That
 * order keeps the setup from sending values back to the service. Every later control change calls
 * the matching setter, which applies it at once; writing to PlayerPrefs is left to whoever calls
 * Save. Listeners are removed in OnDestroy.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public sealed class SettingsView : MonoBehaviour
{
    [Header("Display")]
    [SerializeField]
    private TMP_Dropdown windowModeDropdown;

    [SerializeField]
    private TMP_Dropdown resolutionDropdown;

    [Header("Audio")]
    [SerializeField]
    private Slider masterSlider;

    [SerializeField]
    private Slider musicSlider;

    [SerializeField]
    private Slider sfxSlider;

    /// <summary>
    /// Parallel to the resolution dropdown's options: option index i stands for entry i here.
    /// </summary>
    private readonly List<Resolution>
        _availableResolutions =
        new List<Resolution>();

    private ISettingsService _settings;

    [Inject]
    public void Construct(ISettingsService settings)
    {
        _settings = settings;
    }

    /// <summary>
    /// Setup runs before subscribing, so the initial values reach the controls without triggering
    /// the handlers.
    /// </summary>
    private void Start()
    {
        SetupWindowMode();
        SetupResolutions();
        SetupVolumes();

        SubscribeToUI();
    }

    private void SetupWindowMode()
    {
        windowModeDropdown.ClearOptions();

        // The selected index is cast straight to WindowMode, so this option order has to match the
        // enum's values.
        windowModeDropdown.AddOptions(
            new List<string>
            {
                "Оконный",
                "Полный экран"
            });

        windowModeDropdown.SetValueWithoutNotify(
            (int)_settings.WindowMode);
    }

    private void SetupResolutions()
    {
        resolutionDropdown.ClearOptions();

        _availableResolutions.Clear();

        // Screen.resolutions can list the same size at several refresh rates; the set below keeps
        // only the first entry for each width and height.
        Resolution[] resolutions =
            Screen.resolutions;

        List<string> options =
            new List<string>();

        HashSet<string> uniqueResolutions =
            new HashSet<string>();

        foreach (Resolution resolution in resolutions)
        {
            string option = string.Format(
                "{0}x{1}",
                resolution.width,
                resolution.height);

            // HashSet.Add returns false for a size already seen, so that duplicate is skipped.
            if (!uniqueResolutions.Add(option))
            {
                continue;
            }

            _availableResolutions.Add(resolution);
            options.Add(option);
        }

        resolutionDropdown.AddOptions(options);

        int currentIndex = FindResolutionIndex(
            _settings.ResolutionWidth,
            _settings.ResolutionHeight);

        // A saved size missing from the list, such as one this monitor does not offer, gives -1,
        // and the dropdown keeps its current value.
        if (currentIndex >= 0)
        {
            resolutionDropdown.SetValueWithoutNotify(
                currentIndex);
        }
    }

    private void SetupVolumes()
    {
        // The service clamps volumes to 0..1, so slider values outside that range are stored
        // clamped.
        masterSlider.SetValueWithoutNotify(
            _settings.MasterVolume);

        musicSlider.SetValueWithoutNotify(
            _settings.MusicVolume);

        sfxSlider.SetValueWithoutNotify(
            _settings.SfxVolume);
    }

    private void SubscribeToUI()
    {
        windowModeDropdown.onValueChanged.AddListener(
            OnWindowModeChanged);

        resolutionDropdown.onValueChanged.AddListener(
            OnResolutionChanged);

        masterSlider.onValueChanged.AddListener(
            OnMasterVolumeChanged);

        musicSlider.onValueChanged.AddListener(
            OnMusicVolumeChanged);

        sfxSlider.onValueChanged.AddListener(
            OnSfxVolumeChanged);
    }

    private void OnDestroy()
    {
        windowModeDropdown.onValueChanged
            .RemoveListener(OnWindowModeChanged);

        resolutionDropdown.onValueChanged
            .RemoveListener(OnResolutionChanged);

        masterSlider.onValueChanged
            .RemoveListener(OnMasterVolumeChanged);

        musicSlider.onValueChanged
            .RemoveListener(OnMusicVolumeChanged);

        sfxSlider.onValueChanged
            .RemoveListener(OnSfxVolumeChanged);
    }

    private void OnWindowModeChanged(int value)
    {
        _settings.SetWindowMode(
            (WindowMode)value);
    }

    private void OnResolutionChanged(int index)
    {
        // Rejects indices outside the stored list, such as -1.
        if (index < 0 ||
            index >= _availableResolutions.Count)
        {
            return;
        }

        Resolution resolution =
            _availableResolutions[index];

        _settings.SetResolution(
            resolution.width,
            resolution.height);
    }

    private void OnMasterVolumeChanged(float value)
    {
        _settings.SetMasterVolume(value);
    }

    private void OnMusicVolumeChanged(float value)
    {
        _settings.SetMusicVolume(value);
    }

    private void OnSfxVolumeChanged(float value)
    {
        _settings.SetSfxVolume(value);
    }

    /// <summary>
    /// Linear search that returns the first matching index, or -1 when there is no match.
    /// </summary>
    private int FindResolutionIndex(
        int width,
        int height)
    {
        for (int i = 0;
             i < _availableResolutions.Count;
             i++)
        {
            Resolution resolution =
                _availableResolutions[i];

            if (
                resolution.width == width &&
                resolution.height == height)
            {
                return i;
            }
        }

        return -1;
    }
}
