/*
 * Tracks what occupies each grid cell: at most one pushable, any number of counted blockers, and a
 * set of effects. IsBlocked counts a cell as occupied if it holds either a pushable or a blocker.
 * Registering a pushable into an occupied cell throws, and so does moving one there.
 * ApplyEnterEffects and ApplyExitEffects call the matching callbacks of a cell's effects for the
 * given activator.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class GridObjectRegistry : MonoBehaviour
{
    /// <summary>
    /// Keyed by the cell reported at registration or last move; it must match pushable.Cell for
    /// UnregisterPushable to find the entry.
    /// </summary>
    private readonly Dictionary<Vector2Int, IGridPushable> _pushables = new Dictionary<Vector2Int, IGridPushable>();

    private readonly Dictionary<Vector2Int, HashSet<IGridCellEffect>> _effects = new Dictionary<Vector2Int, HashSet<IGridCellEffect>>();

    /// <summary>
    /// Counts per cell, so several blockers can share one; the cell stays blocked until each has
    /// unregistered.
    /// </summary>
    private readonly Dictionary<Vector2Int, int> _blockers = new Dictionary<Vector2Int, int>();

    [SerializeField] private GridBoard _board;

    public GridBoard Board => _board;

    public void RegisterPushable(IGridPushable pushable)
    {
        Vector2Int cell = pushable.Cell;

        if (IsBlocked(cell))
            throw new System.InvalidOperationException($"Cell {cell} error");

        _pushables.Add(cell, pushable);
    }

    public void UnregisterPushable(IGridPushable pushable)
    {
        // Removes the entry only when it holds this same object, so a late unregister cannot evict
        // another pushable now in that cell.
        if (_pushables.TryGetValue(pushable.Cell, out IGridPushable registeredPushable)
            && registeredPushable == pushable)
        {
            _pushables.Remove(pushable.Cell);
        }
    }

    public bool TryGetPushable(Vector2Int cell, out IGridPushable pushable)
    {
        return _pushables.TryGetValue(cell, out pushable);
    }

    /// <summary>
    /// The check runs before any change, so a throw leaves the registry untouched; moving onto its
    /// own cell throws because the pushable itself blocks it.
    /// </summary>
    public void MovePushable(IGridPushable pushable, Vector2Int from, Vector2Int to)
    {
        if (IsBlocked(to))
            throw new System.InvalidOperationException($"Cant  cell {to}");

        _pushables.Remove(from);
        _pushables.Add(to, pushable);
    }

    public void RegisterBlocker(Vector2Int cell)
    {
        // A missing key leaves count at 0, so the first registration stores 1.
        _blockers.TryGetValue(cell, out int count);
        _blockers[cell] = count + 1;
    }

    public void UnregisterBlocker(Vector2Int cell)
    {
        if (!_blockers.TryGetValue(cell, out int count))
            return;

        count--;

        // Removing the key at zero lets IsBlocked, which only checks for the key, report the cell
        // free again.
        if (count <= 0)
        {
            _blockers.Remove(cell);
        }
        else
        {
            _blockers[cell] = count;
        }
    }

    public bool IsBlocked(Vector2Int cell)
    {
        return _pushables.ContainsKey(cell) || _blockers.ContainsKey(cell);
    }

    public void RegisterEffect(Vector2Int cell, IGridCellEffect effect)
    {
        if (!_effects.TryGetValue(cell, out HashSet<IGridCellEffect> effects))
        {
            effects = new HashSet<IGridCellEffect>();
            _effects.Add(cell, effects);
        }

        effects.Add(effect);
    }

    public void UnregisterEffect(Vector2Int cell, IGridCellEffect effect)
    {
        if (!_effects.TryGetValue(cell, out HashSet<IGridCellEffect> effects))
            return;

        effects.Remove(effect);

        if (effects.Count == 0)
            _effects.Remove(cell);
    }

    public void ApplyEnterEffects(Vector2Int cell, IGridCellActivator activator)
    {
        if (!_effects.TryGetValue(cell, out HashSet<IGridCellEffect> effects))
            return;

        // Iterates a copy, so callbacks can add or remove effects on this cell without breaking
        // the loop; HashSet order is unspecified.
        foreach (IGridCellEffect effect in new List<IGridCellEffect>(effects))
        {
            if (effect is IGridCellEnterEffect enterEffect)
                enterEffect.OnEntered(activator);
        }
    }

    public void ApplyExitEffects(Vector2Int cell, IGridCellActivator activator)
    {
        if (!_effects.TryGetValue(cell, out HashSet<IGridCellEffect> effects))
            return;

        foreach (IGridCellEffect effect in new List<IGridCellEffect>(effects))
        {
            if (effect is IGridCellExitEffect exitEffect)
                exitEffect.OnExited(activator);
        }
    }
}
