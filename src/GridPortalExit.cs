/*
 * Makes a grid cell an effect that teleports whatever enters it to the cell of a linked
 * GridPortalTarget. Awake derives the cell from the object's world position. Start moves the
 * object to that cell's world position and registers it with the registry. OnEnable and OnDisable
 * then re-register and unregister it. The optional clip plays through the injected audio service
 * only after a teleport succeeds.
 */
using UnityEngine;
using Zenject;

public sealed class GridPortalExit : MonoBehaviour, IGridCellEnterEffect
{
    [SerializeField] private GridObjectRegistry _registry;
    [SerializeField] private Vector2Int _cell;
    [SerializeField] private GridPortalTarget _destination;
    
    [Header("Audio")]
    [SerializeField] private AudioClip _useClip;
    
    private IAudioService _audioService;

    /// <summary>
    /// Tracks whether the registry currently holds this effect, so OnDisable never unregisters one
    /// that was not registered, for example when the object is disabled before Start.
    /// </summary>
    private bool _registered;
    private bool _started;

    public Vector2Int Cell => _cell;

    [Inject]
    private void Construct(IAudioService audioService)
    {
        _audioService = audioService;
    }
    
    private void Awake()
    {
        GridBoard board = _registry.GetComponent<GridBoard>();
        _cell = board
            .GetCellFromWorldPosition(transform.position);
    }
    private void Start()
    {
        transform.position =
            _registry.Board.GetWorldPosition(_cell);

        // The first registration happens here and not in OnEnable, because OnEnable runs before
        // Start has placed the object on its cell.
        _registry.RegisterEffect(_cell, this);
        _registered = true;
        _started = true;
    }

    private void OnEnable()
    {
        // Start makes the first registration; this restores the one that OnDisable removed.
        if (!_started)
        {
            return;
        }

        _registry.RegisterEffect(_cell, this);
        _registered = true;
    }

    private void OnDisable()
    {
        if (!_registered)
        {
            return;
        }

        _registry.UnregisterEffect(_cell, this);
        _registered = false;
    }

    public void OnEntered(IGridCellActivator activator)
    {
        if (_destination == null)
        {
            return;
        }

        // Activators that cannot be teleported pass through without any effect.
        if (activator is not IGridTeleportable teleportable)
        {
            return;
        }

        // A refused teleport leaves the activator where it is and plays no sound.
        if (!teleportable.TryTeleport(_destination.Cell))
        {
            return;
        }
        
        if (_useClip != null)
        {
            _audioService.PlaySfx(_useClip);
        }
    }
}
