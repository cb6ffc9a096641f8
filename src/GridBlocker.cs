/*
 * Marks the grid cell under this object as blocked in the registry while enabled. Awake works out
 * the cell from the world position before OnEnable registers it, and _isBlocked keeps registration
 * and unregistration from repeating.
 */
using UnityEngine;

public sealed class GridBlocker : MonoBehaviour
{
	[SerializeField] private GridObjectRegistry _registry;
	[SerializeField] private Vector2Int _cell;

	private bool _isBlocked;

	private void OnEnable()
	{
		SetBlocked(true);
	}

	private void Awake()
	{
		GridBoard board = _registry.GetComponent<GridBoard>();
		_cell = board.GetCellFromWorldPosition(transform.position);
	}

	private void OnDisable()
	{
		if (!_isBlocked)
			return;

		_registry.UnregisterBlocker(_cell);
		_isBlocked = false;
	}

	public void SetBlocked(bool blocked)
	{
		if (_isBlocked == blocked)
			return;

		_isBlocked = blocked;

		if (blocked)
			_registry.RegisterBlocker(_cell);
		else
			_registry.UnregisterBlocker(_cell);
	}
}
