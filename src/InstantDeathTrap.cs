/*
 * Fails the level as soon as a character enters this trap's cell, after starting that character's
 * death visual. Awake works out the cell from the object's position before OnEnable registers the
 * effect there. Boxes and other activators are ignored.
 */
using UnityEngine;
using Zenject;

public sealed class InstantDeathTrap : MonoBehaviour, IGridCellEnterEffect
{
	[SerializeField] private GridObjectRegistry _registry;
	[SerializeField] private Vector2Int _cell;

	private ILevelFailService _failService;

	[Inject]
	private void Construct(ILevelFailService failService)
	{
		_failService = failService;
	}

	private void Awake()
	{
		GridBoard board = _registry.GetComponent<GridBoard>();
		_cell = board.GetCellFromWorldPosition(transform.position);
	}

	private void OnEnable()
	{
		_registry.RegisterEffect(_cell, this);
	}

	private void OnDisable()
	{
		_registry.UnregisterEffect(_cell, this);
	}

	public void OnEntered(IGridCellActivator activator)
	{
		if (activator is GridCharacterMover character)
		{
			character.GetComponent<CharacterDeathVisual>().PlayDeath();
			_failService.FailLevel();
		}
	}
}
