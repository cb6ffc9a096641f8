/*
 * Drives the main menu through Play and checks the settings, the saved level and the music across
 * scene loads. The commands click buttons, set sliders and drop-downs, and move the pointer.
 * Results come from the printed lines, from the prefs file each Play gets, and from scene objects.
 * One settings test runs two sessions on the same prefs file, showing that closing the panel saves
 * and that the next start loads what was saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The main menu's jobs, and the music across scenes.
/// </summary>
public class MenuJobTests
{
    [Fact]
    public void Play_SavesTheSettingsThenLoadsTheGameScene()
    {
        using Play play = new Play();

        // Clicking play writes the settings to the prefs file and loads the game scene; the
        // untouched master volume is saved as 1.0.
        string output = play.Run("click play");

        Assert.Contains("scene loaded: Game", output);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Contains("Settings.MasterVolume=1.0", File.ReadAllText(play.PrefsFile));
    }

    [Fact]
    public void Settings_ApplyAtOnce_CloseSaves_AndTheNextStartLoadsThem()
    {
        string prefsFile;

        using (Play play = new Play())
        {
            prefsFile = play.PrefsFile;
            // Each control applies at once. Window mode and resolution index 0 set the screen to
            // 1280x720 windowed, and the mixer levels match 20·log10 of each slider: -6.02 dB for
            // master 0.5, -80 dB for music 0, and 0 dB for sfx left at 1.
            string output = play.Run("click settings", "set window mode 0", "set resolution 0", "set master 0.5", "set music 0");

            Assert.Contains("window mode: 0 (Оконный) of [Оконный, Полный экран]", output);
            Assert.Contains("resolution: 0 (1280x720) of [1280x720, 1920x1080]", output);
            Assert.Contains("screen: 1280x720 Windowed", output);
            Assert.Contains("mixer: MasterVolume -6.02 dB, MusicVolume -80.00 dB, SFXVolume 0.00 dB", output);
            // Nothing is written while the panel is open; closing the panel saves.
            Assert.False(File.Exists(prefsFile));

            Assert.Contains("settings panel: closed", play.Run("click close settings"));
            Assert.Contains("Settings.MasterVolume=0.5", File.ReadAllText(prefsFile));
        }

        using (Play next = new Play(prefsFile: prefsFile))
        {
            // A new session on the same prefs file starts with the saved screen, mixer and slider
            // values.
            string start = next.Run("click settings");

            Assert.Contains("screen: 1280x720 Windowed", start);
            Assert.Contains("MasterVolume -6.02 dB, MusicVolume -80.00 dB", start);
            Assert.Contains("master: 0.50  music: 0.00  sfx: 1.00", start);
        }
    }

    [Fact]
    public void ResetLevels_DeletesTheSavedLevel()
    {
        using Play play = new Play(savedLevel: 2);

        // After the reset, play starts at level 1 instead of the saved index 2.
        Assert.Contains("log: Уровни сброшены.", play.Run("click reset levels"));
        Assert.Contains("Уровень 1 |", play.Run("click play"));
    }

    [Fact]
    public void Quit_SavesTheSettingsAndEndsThePlayer()
    {
        using Play play = new Play();

        string output = play.Run("click settings", "set sfx 0.5", "click quit");

        // Quit saves the sfx change, prints its line last and stops the engine loop.
        Assert.EndsWith("application quit\n", output);
        Assert.False(EngineLoop.IsRunning);
        Assert.Contains("Settings.SfxVolume=0.5", File.ReadAllText(play.PrefsFile));
    }

    [Fact]
    public void ButtonHover_SlidesAwayFromThePointerAndDriftsBack()
    {
        using Play play = new Play();
        Transform button = Object.FindObjectsByType<UIButtonAvoidCursor>().Single(b => b.gameObject.name == "play").transform;

        // A pointer at x 970 pushes the play button to x 945 to 946; after the pointer leaves, the
        // button drifts back to between 959.5 and 960.
        play.Run("hover play 970 640");
        Assert.InRange(button.position.x, 945f, 946f);

        play.Run("leave play");
        Assert.InRange(button.position.x, 959.5f, 960f);
    }

    [Fact]
    public void Music_StartsOnceAndGoesOnAcrossSceneLoads()
    {
        using Play play = new Play();

        // Run() with no command collects what the menu printed at startup. So the single music
        // line shows that the music started once and was not started again by the later scene
        // loads, which leave one AudioSource playing.
        string output = play.Run() + play.Run("click play", "escape", "click restart", "escape", "click main menu");

        Assert.Contains("scene loaded: MainMenu", output);
        Assert.Single(output.Split('\n'), line => line.Contains("music"));
        Assert.Single(Object.FindObjectsByType<AudioSource>(), source => source.isPlaying);
    }
}
