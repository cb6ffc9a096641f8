/*
 * Drives a pause menu and a reference panel that opens on top of it, fading their CanvasGroups in
 * and out. Escape and UI buttons trigger the changes. Two flags hold the logical state. Each panel
 * has its own coroutine handle, so starting a new fade stops the one still running on that panel.
 * Fades use unscaled time, so they still run when the time scale is zero. Restart and
 * return-to-menu close both panels and hand the scene change to SceneLoader.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using Zenject;

public sealed class PauseMenuController : MonoBehaviour
{
    [Header("Panels")]
    [SerializeField] private CanvasGroup pausePanel;
    [SerializeField] private CanvasGroup referencePanel;

    /// <summary>
    /// The minimum of 0.01 keeps the division by fadeDuration in AnimatePanel away from zero.
    /// </summary>
    [Header("Animation")]
    [SerializeField, Min(0.01f)] private float fadeDuration = 0.2f;

    [Header("Scene")]
    [SerializeField] private string mainMenuSceneName = "MainMenu";
    private SceneLoader _sceneLoader;
    private Coroutine _pauseAnimation;
    private Coroutine _referenceAnimation;

    /// <summary>
    /// Logical open state is set at once, even while a fade is still running.
    /// </summary>
    private bool _isMenuOpen;
    private bool _isReferenceOpen;
    [Inject]
    private void Construct(SceneLoader sceneLoader)
    {
        _sceneLoader = sceneLoader;
    }
    private void Awake()
    {
        // Both panels start fully transparent and non-interactive but stay active, so later
        // showing and hiding only changes alpha and flags.
        InitializePanel(pausePanel);
        InitializePanel(referencePanel);
    }

    private void Update()
    {
        // Keyboard.current is null when no keyboard is present, so input is skipped for that
        // frame.
        if (Keyboard.current == null)
        {
            return;
        }

        if (!Keyboard.current.escapeKey.wasPressedThisFrame)
        {
            return;
        }

        HandleEscape();
    }

    private void HandleEscape()
    {
        // Escape closes one layer per press: the reference panel first, then the pause menu, and
        // otherwise opens the pause menu.
        if (_isReferenceOpen)
        {
            CloseReference();
            return;
        }

        if (_isMenuOpen)
        {
            Resume();
            return;
        }

        OpenPauseMenu();
    }

    public void OpenPauseMenu()
    {
        if (_isMenuOpen)
        {
            return;
        }

        _isMenuOpen = true;
        
        ShowPanel(pausePanel, ref _pauseAnimation);
    }

    public void Resume()
    {
        _isMenuOpen = false;
        _isReferenceOpen = false;

        // The reference panel is hidden as well, because it only makes sense on top of the pause
        // menu.
        HidePanel(referencePanel, ref _referenceAnimation);
        HidePanel(pausePanel, ref _pauseAnimation);
    }

    public void OpenReference()
    {
        // The reference panel only opens while the pause menu is open.
        if (!_isMenuOpen)
        {
            return;
        }

        if (_isReferenceOpen)
        {
            return;
        }

        _isReferenceOpen = true;
        
        ShowPanel(referencePanel, ref _referenceAnimation);
    }

    public void CloseReference()
    {
        if (!_isReferenceOpen)
        {
            return;
        }

        _isReferenceOpen = false;
        
        HidePanel(referencePanel, ref _referenceAnimation);
    }

    public void RestartLevel()
    {
        _isMenuOpen = false;
        _isReferenceOpen = false;

        HidePanel(referencePanel, ref _referenceAnimation);
        HidePanel(pausePanel, ref _pauseAnimation);

        _sceneLoader.ReloadCurrentScene();
    }

    public void ReturnToMainMenu()
    {
        _isMenuOpen = false;
        _isReferenceOpen = false;

        HidePanel(referencePanel, ref _referenceAnimation);
        HidePanel(pausePanel, ref _pauseAnimation);

        _sceneLoader.LoadScene(mainMenuSceneName);
    }

    private void InitializePanel(CanvasGroup panel)
    {
        if (panel == null)
        {
            Debug.LogError("PauseMenuController: CanvasGroup is not assigned.");
            return;
        }

        panel.alpha = 0f;
        panel.interactable = false;
        panel.blocksRaycasts = false;

        // The panel stays active while hidden; zero alpha and blocksRaycasts false keep it
        // invisible and click-through.
        panel.gameObject.SetActive(true);
    }

    private void ShowPanel(CanvasGroup panel, ref Coroutine animation)
    {
        if (panel == null)
        {
            return;
        }

        // Stopping the earlier fade keeps two coroutines from driving the same panel's alpha at
        // once.
        if (animation != null)
        {
            StopCoroutine(animation);
        }

        panel.gameObject.SetActive(true);

        animation = StartCoroutine(
            AnimatePanel(panel, 1f));
    }

    private void HidePanel(CanvasGroup panel, ref Coroutine animation)
    {
        if (panel == null)
        {
            return;
        }

        if (animation != null)
        {
            StopCoroutine(animation);
        }

        animation = StartCoroutine(
            AnimatePanel(panel, 0f));

        if (panel == pausePanel)
        {
            _pauseAnimation = animation;
            return;
        }

        if (panel == referencePanel)
        {
            _referenceAnimation = animation;
        }
    }

    /// <summary>
    /// Fades from the panel's current alpha, so a fade that cuts into another one continues from
    /// where it stopped. With fadeDuration 0.2 and a start of 0, progress after 0.05 s is 0.25.
    /// SmoothStep turns that into 0.15625, so alpha is about 0.16. At 0.1 s both progress and eased
    /// value are 0.5.
    /// </summary>
    private IEnumerator AnimatePanel(CanvasGroup panel, float targetAlpha)
    {
        float startAlpha = panel.alpha;
        float elapsed = 0f;

        bool showing = targetAlpha > 0f;

        // Interaction is switched at the start, so a panel fading in accepts clicks at once and a
        // panel fading out stops taking them at once.
        if (showing)
        {
            panel.interactable = true;
            panel.blocksRaycasts = true;
        }
        else
        {
            panel.interactable = false;
            panel.blocksRaycasts = false;
        }

        while (elapsed < fadeDuration)
        {
            elapsed += Time.unscaledDeltaTime;

            float progress = Mathf.Clamp01(elapsed / fadeDuration);
            float smoothProgress = Mathf.SmoothStep(0f, 1f, progress);

            panel.alpha = Mathf.Lerp(startAlpha, targetAlpha, smoothProgress);

            yield return null;
        }

        // Fixes the alpha exactly at the target once the loop ends.
        panel.alpha = targetAlpha;

        if (showing)
        {
            panel.interactable = true;
            panel.blocksRaycasts = true;
        }
        else
        {
            panel.interactable = false;
            panel.blocksRaycasts = false;
        }

        // Clearing the handle marks that no fade is running, so the next Show or Hide has nothing
        // to stop.
        if (panel == pausePanel)
        {
            _pauseAnimation = null;
        }
        else if (panel == referencePanel)
        {
            _referenceAnimation = null;
        }
    }
}
