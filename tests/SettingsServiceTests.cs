/*
 * Checks that SettingsService turns linear volumes into mixer decibels, warns on the console when
 * a mixer parameter is missing, and restores saved settings on Initialize. Each test gets its own
 * instance, and the constructor gives each one a fresh temporary preferences file.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SettingsServiceTests
{
    private readonly AudioMixer _mixer = new AudioMixer("MasterVolume", "MusicVolume", "SFXVolume");

    public SettingsServiceTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs"));
    }

    [Fact]
    public void Volumes_GoToTheMixerInDecibels_ClampedToZeroToOne()
    {
        SettingsService settings = new SettingsService(_mixer);

        // The expected values follow 20·log10(volume): 0.5 gives about -6.02 dB, 0 floors at -80,
        // and 3 is clamped to 1, which gives 0 dB while SfxVolume keeps 1.
        Assert.Equal(0f, Decibels(() => settings.SetMasterVolume(1f), "MasterVolume"));
        Assert.Equal(-6.02f, Decibels(() => settings.SetMusicVolume(0.5f), "MusicVolume"), 0.01f);
        Assert.Equal(-80f, Decibels(() => settings.SetSfxVolume(0f), "SFXVolume"));
        Assert.Equal(0f, Decibels(() => settings.SetSfxVolume(3f), "SFXVolume"));
        Assert.Equal(1f, settings.SfxVolume);
    }

    [Fact]
    public void AParameterTheMixerLacks_GivesAWarning()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);

        new SettingsService(new AudioMixer("MasterVolume", "MusicVolume")).SetSfxVolume(0.5f);

        // The real console is put back before the assertion, so later output goes to it again.
        Console.SetOut(console);
        Assert.Contains("warning: SettingsService: AudioMixer parameter 'SFXVolume' was not found.", output.ToString());
    }

    [Fact]
    public void Save_ThenInitialize_LoadsAndAppliesTheSettings()
    {
        SettingsService saved = new SettingsService(_mixer);
        saved.SetWindowMode(WindowMode.Windowed);
        saved.SetResolution(1280, 720);
        saved.SetMusicVolume(0.1f);
        saved.Save();
        // Changing the screen's size and mode first shows that the values checked later were
        // applied by Initialize and not left over from the earlier setters.
        Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);

        SettingsService loaded = new SettingsService(_mixer);
        loaded.Initialize();

        Assert.Equal((WindowMode.Windowed, 1280, 720, 0.1f), (loaded.WindowMode, loaded.ResolutionWidth, loaded.ResolutionHeight, loaded.MusicVolume));
        Assert.Equal((1280, 720, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        Assert.True(_mixer.GetFloat("MusicVolume", out float music));
        // A linear volume of 0.1 is -20 dB.
        Assert.Equal(-20f, music, 0.01f);
    }

    private float Decibels(Action set, string parameter)
    {
        set();
        // The bool result is ignored, and only the stored value is returned.
        _mixer.GetFloat(parameter, out float decibels);
        return decibels;
    }
}
