/*
 * Holds display and audio settings, reads them from PlayerPrefs and applies them to the screen and
 * an AudioMixer. Initialize loads the saved values, falling back to the current screen and full
 * volume, and then applies them. Zenject calls it because the class is bound as IInitializable.
 * Setters apply each change at once but write nothing to storage. Only Save writes all six values,
 * so changes are not kept in PlayerPrefs unless Save is called.
 */
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

public sealed class SettingsService : ISettingsService, IInitializable
{
    /// <summary>
    /// PlayerPrefs keys; changing one makes the previously saved value unreachable.
    /// </summary>
    private const string WindowModeKey = "Settings.WindowMode";
    private const string ResolutionWidthKey = "Settings.ResolutionWidth";
    private const string ResolutionHeightKey = "Settings.ResolutionHeight";

    private const string MasterVolumeKey = "Settings.MasterVolume";
    private const string MusicVolumeKey = "Settings.MusicVolume";
    private const string SfxVolumeKey = "Settings.SfxVolume";

    /// <summary>
    /// Exposed mixer parameter names; a name the mixer lacks only produces a warning in
    /// ApplyMixerVolume.
    /// </summary>
    private const string MasterMixerParameter = "MasterVolume";
    private const string MusicMixerParameter = "MusicVolume";
    private const string SfxMixerParameter = "SFXVolume";

    private readonly AudioMixer _audioMixer;
    
    public WindowMode WindowMode { get; private set; }

    public int ResolutionWidth { get; private set; }
    public int ResolutionHeight { get; private set; }

    public float MasterVolume { get; private set; }
    public float MusicVolume { get; private set; }
    public float SfxVolume { get; private set; }

    public SettingsService(AudioMixer audioMixer)
    {
        _audioMixer = audioMixer;
    }

    public void Initialize()
    {
        Load();
        ApplyDisplaySettings();
        ApplyAudioSettings();
    }

    private void Load()
    {
        // Without a saved value, the mode comes from the current screen mode.
        WindowMode = (WindowMode)PlayerPrefs.GetInt(
            WindowModeKey,
            GetDefaultWindowMode());

        // Without saved values, the resolution defaults to the current screen size.
        ResolutionWidth = PlayerPrefs.GetInt(
            ResolutionWidthKey,
            Screen.width);

        ResolutionHeight = PlayerPrefs.GetInt(
            ResolutionHeightKey,
            Screen.height);

        MasterVolume = PlayerPrefs.GetFloat(
            MasterVolumeKey,
            1f);

        MusicVolume = PlayerPrefs.GetFloat(
            MusicVolumeKey,
            1f);

        SfxVolume = PlayerPrefs.GetFloat(
            SfxVolumeKey,
            1f);
    }

    private int GetDefaultWindowMode()
    {
        // Any mode other than Windowed, including exclusive fullscreen and maximized window, maps
        // to the Fullscreen setting.
        return Screen.fullScreenMode ==
               FullScreenMode.Windowed
                   ? (int)WindowMode.Windowed
                   : (int)WindowMode.Fullscreen;
    }

    public void SetWindowMode(WindowMode mode)
    {
        WindowMode = mode;
        ApplyDisplaySettings();
    }

    public void SetResolution(
        int width,
        int height)
    {
        ResolutionWidth = width;
        ResolutionHeight = height;

        ApplyDisplaySettings();
    }

    public void SetMasterVolume(float value)
    {
        // Clamping keeps stored volumes in 0..1; for example, 1.3 becomes 1 and -0.2 becomes 0.
        MasterVolume = Mathf.Clamp01(value);
        ApplyMixerVolume(
            MasterMixerParameter,
            MasterVolume);
    }

    public void SetMusicVolume(float value)
    {
        MusicVolume = Mathf.Clamp01(value);
        ApplyMixerVolume(
            MusicMixerParameter,
            MusicVolume);
    }

    public void SetSfxVolume(float value)
    {
        SfxVolume = Mathf.Clamp01(value);
        ApplyMixerVolume(
            SfxMixerParameter,
            SfxVolume);
    }

    private void ApplyDisplaySettings()
    {
        // The Fullscreen setting is applied as FullScreenWindow, the borderless window mode, not
        // exclusive fullscreen.
        FullScreenMode mode =
            WindowMode == WindowMode.Windowed
                ? FullScreenMode.Windowed
                : FullScreenMode.FullScreenWindow;

        Screen.SetResolution(
            ResolutionWidth,
            ResolutionHeight,
            mode);
    }

    private void ApplyAudioSettings()
    {
        ApplyMixerVolume(
            MasterMixerParameter,
            MasterVolume);

        ApplyMixerVolume(
            MusicMixerParameter,
            MusicVolume);

        ApplyMixerVolume(
            SfxMixerParameter,
            SfxVolume);
    }

    /// <summary>
    /// Converts a linear 0..1 volume to decibels with 20·log10(v): 1 gives 0 dB, 0.5 about -6.02
    /// dB, and 0.1 gives -20 dB.
    /// </summary>
    private void ApplyMixerVolume(
        string parameter,
        float normalizedValue)
    {
        float decibels;

        // 0.0001 is exactly where 20·log10 reaches -80 dB, so quieter values and 0, whose log is
        // negative infinity, are pinned to -80.
        if (normalizedValue <= 0.0001f)
        {
            decibels = -80f;
        }
        else
        {
            decibels = Mathf.Log10(
                normalizedValue) * 20f;
        }

        // SetFloat returns false when the mixer exposes no parameter with this name.
        if (!_audioMixer.SetFloat(
                parameter,
                decibels))
        {
            Debug.LogWarning(
                $"{nameof(SettingsService)}: " +
                $"AudioMixer parameter '{parameter}' " +
                $"was not found.");
        }
    }
    public void Save()
    {
        PlayerPrefs.SetInt(
            WindowModeKey,
            (int)WindowMode);

        PlayerPrefs.SetInt(
            ResolutionWidthKey,
            ResolutionWidth);

        PlayerPrefs.SetInt(
            ResolutionHeightKey,
            ResolutionHeight);

        PlayerPrefs.SetFloat(
            MasterVolumeKey,
            MasterVolume);

        PlayerPrefs.SetFloat(
            MusicVolumeKey,
            MusicVolume);

        PlayerPrefs.SetFloat(
            SfxVolumeKey,
            SfxVolume);

        // PlayerPrefs.Save writes the pending values to storage immediately.
        PlayerPrefs.Save();
    }
}
