/*
 * A box that occupies one registry cell and can be pushed one step or teleported. Awake takes the
 * start cell from the box's placement, and Start snaps the box to that cell's centre and registers
 * it. Later disable and enable calls unregister and re-register it. A push checks the target
 * against the board and blockers, runs the old cell's exit effects, moves the registry entry,
 * starts a slide, then runs the new cell's enter effects at once.
 */
using System.Collections;

using UnityEngine;

using Zenject;

public sealed class PushableBox : MonoBehaviour, IGridPushable, IGridCellActivator, IGridTeleportable
{
	[SerializeField] private GridObjectRegistry _registry;
	[SerializeField] private Vector2Int _startCell;
	[SerializeField, Min(0f)] private float _moveDuration = 0.15f;

	private Vector2Int _cell;
	private Coroutine _moveRoutine;

	private bool _registered;
	private bool _started;

	public Vector2Int Cell => _cell;

	private void Awake()
	{
		GridBoard board = _registry.GetComponent<GridBoard>();
		_startCell = board.GetCellFromWorldPosition(transform.position);
	}

	private void Start()
	{
		_cell = _startCell;

		transform.position = _registry.Board.GetWorldPosition(_cell);

		_registry.RegisterPushable(this);
		_registered = true;
		_started = true;
	}

	private void OnEnable()
	{
		// Start makes the first registration; this restores the one that OnDisable removed.
		if (!_started)
			return;

		_registry.RegisterPushable(this);
		_registered = true;
	}

	private void OnDisable()
	{
		if (!_registered)
			return;

		_registry.UnregisterPushable(this);
		_registered = false;
	}

	public bool TryPush(Vector2Int direction)
	{
		// Only single orthogonal steps pass: (1,0) sums to 1, while (1,1) sums to 2 and (0,0) to
		// 0, and both fail.
		if (Mathf.Abs(direction.x) + Mathf.Abs(direction.y) != 1)
			return false;

		Vector2Int targetCell = _cell + direction;

		if (!_registry.Board.CanEnter(targetCell))
			return false;

		if (_registry.IsBlocked(targetCell))
			return false;

		Vector2Int previousCell = _cell;

		_registry.ApplyExitEffects(previousCell, this);

		// The registry entry and _cell change before the slide, so the box counts as being in the
		// target cell throughout it.
		_registry.MovePushable(this, previousCell, targetCell);
		_cell = targetCell;

		MoveVisualTo(targetCell);

		_registry.ApplyEnterEffects(_cell, this);
		return true;
	}

	public bool TryTeleport(Vector2Int targetCell)
	{
		if (targetCell == _cell)
			return false;

		if (!_registry.Board.CanEnter(targetCell))
			return false;

		if (_registry.IsBlocked(targetCell))
			return false;

		Vector2Int previousCell = _cell;

		_registry.ApplyExitEffects(previousCell, this);
		_registry.MovePushable(this, previousCell, targetCell);

		_cell = targetCell;

		// A running slide would otherwise keep moving the box towards its earlier target after the
		// snap.
		if (_moveRoutine != null)
		{
			StopCoroutine(_moveRoutine);
			_moveRoutine = null;
		}

		transform.position = _registry.Board.GetWorldPosition(targetCell);

		_registry.ApplyEnterEffects(_cell, this);

		return true;
	}

	private void MoveVisualTo(Vector2Int cell)
	{
		// Stopping the previous slide lets the new one start from wherever the box currently is.
		if (_moveRoutine != null)
			StopCoroutine(_moveRoutine);

		Vector3 targetPosition = _registry.Board.GetWorldPosition(cell);
		_moveRoutine = StartCoroutine(MoveRoutine(targetPosition));
	}

	private IEnumerator MoveRoutine(Vector3 target)
	{
		if (_moveDuration <= 0f)
		{
			transform.position = target;
			_moveRoutine = null;
			yield break;
		}

		Vector3 start = transform.position;
		float time = 0f;

		while (time < _moveDuration)
		{
			time += Time.deltaTime;

			float progress = Mathf.Clamp01(time / _moveDuration);

			transform.position = Vector3.Lerp(start, target, progress);

			yield return null;
		}

		transform.position = target;
		_moveRoutine = null;
	}
}
