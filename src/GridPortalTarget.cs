/*
 * Marks a portal destination cell: Awake reads the cell from the world position, and Start moves
 * the object onto that cell's world position.
 */
using UnityEngine;

public sealed class GridPortalTarget : MonoBehaviour
{
    [SerializeField] private GridObjectRegistry _registry;
    [SerializeField] private Vector2Int _cell;

    public Vector2Int Cell => _cell;

    private void Start()
    {
        transform.position =
            _registry.Board.GetWorldPosition(_cell);
    }
    private void Awake()
    {
        GridBoard board = _registry.GetComponent<GridBoard>();
        _cell = board
            .GetCellFromWorldPosition(transform.position);
    }
}
