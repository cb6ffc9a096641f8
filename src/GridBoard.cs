/*
 * Converts between world positions and integer cells on a grid lying in the local X/Z plane of
 * _origin. It also answers whether a cell can be entered and whether it is the exit. A cell can be
 * entered when it is inside the width-by-height bounds and a physics box query on the wall layer
 * finds nothing there. Awake computes the goal cell once from the exit's position.
 */
using UnityEngine;

public sealed class GridBoard : MonoBehaviour
{
    [SerializeField] private int _width = 5;
    [SerializeField] private int _height = 5;
    [SerializeField] private float _cellSize = 1f;
    [SerializeField] private Transform _origin;
    [SerializeField] LayerMask _wallLayer;
    [SerializeField] Transform _exit;
    [SerializeField] Vector3 _collisionCheckSize = new Vector3(0.8f, 0.8f, 0.8f);

    Vector2Int _goalCell;

    private void Awake()
    {
        _goalCell = GetCellFromWorldPosition(_exit.position);
    }

    public Vector2Int GetCellFromWorldPosition(Vector3 worldPosition)
    {
        // Rounding snaps to the nearest cell centre; with cell size 1, local x 2.4 gives 2 and 2.6
        // gives 3, and local y is ignored.
        Vector3 localPosition = _origin.InverseTransformPoint(worldPosition);

        return new Vector2Int(
            Mathf.RoundToInt(localPosition.x / _cellSize),
            Mathf.RoundToInt(localPosition.z / _cellSize)
        );
    }

    public Vector3 GetWorldPosition(Vector2Int cell)
    {
        Vector3 localPosition = new Vector3(
            cell.x * _cellSize,
            0f,
            cell.y * _cellSize
        );

        return _origin.TransformPoint(localPosition);
    }

    public bool CanEnter(Vector2Int cell)
    {
        if (!IsInside(cell))
            return false;

        // Raises the box by half its height so its bottom sits on the grid plane; a height of 0.8
        // puts the centre 0.4 up.
        Vector3 checkPosition = GetWorldPosition(cell) + _origin.up * (_collisionCheckSize.y * 0.5f);

        Collider[] colliders = Physics.OverlapBox(
            checkPosition,
            _collisionCheckSize * 0.5f,
            _origin.rotation,
            _wallLayer,
            QueryTriggerInteraction.Ignore);

        // Trigger colliders are ignored, so only solid walls block.
        return colliders.Length == 0;
    }

    public bool IsGoal(Vector2Int cell)
    {
        return cell == _goalCell;
    }

    private bool IsInside(Vector2Int cell)
    {
        return cell.x >= 0 &&
               cell.x < _width &&
               cell.y >= 0 &&
               cell.y < _height;
    }
}
