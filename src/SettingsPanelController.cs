using UnityEngine;

/// <summary>
/// Shows and hides the main menu's settings panel.
/// </summary>
public sealed class SettingsPanelController : MonoBehaviour
{
    [SerializeField] private GameObject _panel;

    public void Open()
    {
        _panel.SetActive(true);
    }

    public void Close()
    {
        _panel.SetActive(false);
    }
}
