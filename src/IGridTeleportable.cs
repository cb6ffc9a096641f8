using UnityEngine;

/// <summary>
/// An activator that a portal can move to another cell.
/// </summary>
public interface IGridTeleportable
{
    bool TryTeleport(Vector2Int targetCell);
}
