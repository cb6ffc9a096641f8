/// <summary>
/// Display and volume settings that the settings view shows and changes.
/// </summary>
public interface ISettingsService
{
    WindowMode WindowMode { get; }

    int ResolutionWidth { get; }
    int ResolutionHeight { get; }

    float MasterVolume { get; }
    float MusicVolume { get; }
    float SfxVolume { get; }

    void SetWindowMode(WindowMode mode);

    void SetResolution(int width, int height);

    void SetMasterVolume(float value);

    void SetMusicVolume(float value);

    void SetSfxVolume(float value);

    void Save();
}
