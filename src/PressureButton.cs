/*
 * A pressure plate on one grid cell that stays pressed while any allowed activator stands on it,
 * and drives an optional door to match. Enter effects add characters or boxes, as the two flags
 * allow, to a set. Exit effects remove them, and the set's count decides the state. A state change
 * swaps the visuals, moves the door and plays the press or release clip.
 */
using System.Collections.Generic;

using UnityEngine;

using Zenject;

public sealed class PressureButton : MonoBehaviour, IGridCellEnterEffect, IGridCellExitEffect
{
	[SerializeField] private GridObjectRegistry _registry;
	[SerializeField] private Vector2Int _cell;

	[Header("Door")]
	[SerializeField] private DoorController _door;

	[Header("Visual")]
	[SerializeField] private GameObject _releasedVisual;
	[SerializeField] private GameObject _pressedVisual;

	[Header("Who can press")]
	[SerializeField] private bool _playerCanPress = true;
	[SerializeField] private bool _boxCanPress = true;

	[Header("Audio")]
	[SerializeField] private AudioClip _pressClip;
	[SerializeField] private AudioClip _releaseClip;

	private readonly HashSet<IGridCellActivator> _activators = new HashSet<IGridCellActivator>();
	private IAudioService _audioService;

	private bool _isPressed;

	[Inject]
	private void Construct(IAudioService audioService)
	{
		_audioService = audioService;
	}

	private void Awake()
	{
		GridBoard board = _registry.GetComponent<GridBoard>();
		_cell = board.GetCellFromWorldPosition(transform.position);
	}

	private void OnEnable()
	{
		_registry.RegisterEffect(_cell, this);
		// Starts released without sound, still syncing the visuals and door.
		SetPressed(false, false);
	}

	private void OnDisable()
	{
		_registry.UnregisterEffect(_cell, this);
		// The set is emptied while disabled and fills again only through new enter events.
		_activators.Clear();
	}

	public void OnEntered(IGridCellActivator activator)
	{
		if (!CanActivate(activator))
			return;

		_activators.Add(activator);
		UpdateState();
	}

	public void OnExited(IGridCellActivator activator)
	{
		// Removal isn't filtered; an activator that was never added leaves the set unchanged.
		_activators.Remove(activator);
		UpdateState();
	}

	private bool CanActivate(IGridCellActivator activator)
	{
		if (activator is GridCharacterMover)
			return _playerCanPress;

		if (activator is PushableBox)
			return _boxCanPress;

		return false;
	}

	private void UpdateState()
	{
		bool anyActivated = _activators.Count > 0;
		SetPressed(anyActivated);
	}

	private void SetPressed(
		bool pressed,
		bool playSound = true)
	{
		if (_isPressed == pressed)
		{
			// Visuals and door are refreshed even without a change; the door itself ignores
			// repeated states, so it plays no extra sound.
			UpdateVisuals(pressed);
			return;
		}

		_isPressed = pressed;
		UpdateVisuals(pressed);

		if (!playSound)
			return;

		AudioClip buttonClip = pressed
			? _pressClip
			: _releaseClip;

		if (buttonClip != null)
			_audioService.PlaySfx(buttonClip);
	}

	private void UpdateVisuals(bool pressed)
	{
		if (_releasedVisual != null)
			_releasedVisual.SetActive(!pressed);

		if (_pressedVisual != null)
			_pressedVisual.SetActive(pressed);

		if (_door != null)
			_door.SetOpen(pressed);
	}
}
