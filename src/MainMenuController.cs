/*
 * Handles the main menu buttons through an injected scene loader, settings panel and settings
 * service. ResetLevels deletes the saved CurrentLevel key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

public class MainMenuController : MonoBehaviour
{
    private SceneLoader _sceneLoader;
    private SettingsPanelController _settingsPanel;
    private ISettingsService _settings;

    [Inject]
    public void Construct(
        SceneLoader sceneLoader,
        SettingsPanelController settingsPanel,
        ISettingsService settings)
    {
        _sceneLoader = sceneLoader;
        _settingsPanel = settingsPanel;
        _settings = settings;
    }

    public void ResetLevels()
    {
        PlayerPrefs.DeleteKey("CurrentLevel");
        PlayerPrefs.Save();

        Debug.Log("Уровни сброшены.");
    }

    public void Play()
    {
        // Saving before loading the game scene makes sure that panel changes are written to
        // PlayerPrefs.
        _settings.Save();
        _sceneLoader.LoadGameScene();
    }

    public void OpenSettings()
    {
        _settingsPanel.Open();
    }

    public void CloseSettings()
    {
        _settings.Save();
        _settingsPanel.Close();
    }

    public void Quit()
    {
        _settings.Save();
        Application.Quit();
    }
}
