/*
 * Keeps two on-screen compasses in step with the injected RandomControlScheme by moving each
 * W/A/S/D letter onto the marker of the direction it moves that character. The handler is
 * subscribed in OnEnable and removed in OnDisable. Start draws once if the scheme was initialized
 * before the subscription. A LayoutChanged with onInit true redraws at once; any other plays a
 * potion animation and redraws 500 ms later.
 */
using System.Threading.Tasks;
using UnityEngine;
using Zenject;
using System;

public sealed class ControlsUIManager : MonoBehaviour
{
    [SerializeField] CompassUI _blueCompass;
    [SerializeField] CompassUI _redCompass;
    [SerializeField] Animator _potionAnim;
    
    RandomControlScheme _controlScheme;

    [Inject]
    void Construct(RandomControlScheme controlScheme)
    {
        _controlScheme = controlScheme;
    }

    void OnEnable()
    {
        // Skips subscribing when no scheme was injected.
        if (_controlScheme != null)
            _controlScheme.LayoutChanged += UpdateControlsUIAnim;

    }
    private void Start()
    {
        // Catches an initialization that happened before this component subscribed, whose event it
        // missed.
        if (_controlScheme.IsInitialized)
            UpdateControlsUI();
    }
    void OnDisable()
    {
        if (_controlScheme != null)
            _controlScheme.LayoutChanged -= UpdateControlsUIAnim;
    }
    
    /// <summary>
    /// async void so it matches the event signature; Unity's synchronization context resumes the
    /// code after await on the main thread.
    /// </summary>
    async void UpdateControlsUIAnim(bool onInit)
    {
        if (onInit)
        {
            UpdateControlsUI();
            return;
        }

        _potionAnim.Play("ChangeCompassForPotion");

        // Wall-clock delay, so it does not slow or stop with Time.timeScale.
        await Task.Delay(500);

        // The panel may have been destroyed meanwhile, as when the level reloads.
        if (this == null)
            return;

        UpdateControlsUI();
    }

    /// <summary>
    /// Reads both layouts at call time, so a delayed redraw shows the scheme's current state.
    /// </summary>
    void UpdateControlsUI()
    {
        _blueCompass.ApplyLayout(_controlScheme.GetLayout(CharacterType.Blue));
        _redCompass.ApplyLayout(_controlScheme.GetLayout(CharacterType.Red));
    }
}

[Serializable]
public sealed class CompassUI
{
    [Header("Letters")]
    [SerializeField] RectTransform _wLetter;
    [SerializeField] RectTransform _aLetter;
    [SerializeField] RectTransform _sLetter;
    [SerializeField] RectTransform _dLetter;

    [Header("Direction positions")]
    [SerializeField] RectTransform _upPosition;
    [SerializeField] RectTransform _rightPosition;
    [SerializeField] RectTransform _downPosition;
    [SerializeField] RectTransform _leftPosition;

    /// <summary>
    /// Moves one letter per pair; letters missing from the layout keep their last spot, and the
    /// copy is in world space so letters and markers may have different parents.
    /// </summary>
    public void ApplyLayout(System.Collections.Generic.IReadOnlyDictionary<ControlKey, MoveDirection> layout)
    {
        foreach (var pair in layout)
        {
            RectTransform letter = GetLetter(pair.Key);
            RectTransform position = GetPosition(pair.Value);

            letter.position = position.position;
        }
    }

    RectTransform GetLetter(ControlKey key)
    {
        switch (key)
        {
            case ControlKey.W: return _wLetter;
            case ControlKey.A: return _aLetter;
            case ControlKey.S: return _sLetter;
            case ControlKey.D: return _dLetter;
            // An unknown value throws and stops the loop in ApplyLayout, leaving later letters
            // unmoved.
            default: throw new ArgumentOutOfRangeException(nameof(key), key, null);
        }
    }

    RectTransform GetPosition(MoveDirection direction)
    {
        switch (direction)
        {
            case MoveDirection.Up: return _upPosition;
            case MoveDirection.Right: return _rightPosition;
            case MoveDirection.Down: return _downPosition;
            case MoveDirection.Left: return _leftPosition;
            default: throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
        }
    }
}
