/*
 * Exercises GridObjectRegistry directly on a bare component, with no scene or board. It covers
 * blocker counts per cell, pushables that hold and block one cell each, and enter and exit effects
 * tied to a cell. xUnit builds a new class instance for each test, so every test gets a fresh
 * registry. The small Box and Effect classes at the end give the registry a pushable activator and
 * an effect that records its calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GridObjectRegistryTests
{
    private readonly GridObjectRegistry _registry = new GameObject("Map").AddComponent<GridObjectRegistry>();
    private readonly Vector2Int _cell = new Vector2Int(1, 1);
    private readonly Vector2Int _next = new Vector2Int(2, 1);

    [Fact]
    public void Blockers_AreCounted_AndTheCellFreesWhenTheLastOneGoes()
    {
        // Two registrations need two removals before the cell is free. The third removal finds a
        // count of zero and must not take it below zero, because one new registration blocks the
        // cell again.
        _registry.RegisterBlocker(_cell);
        _registry.RegisterBlocker(_cell);
        _registry.UnregisterBlocker(_cell);
        Assert.True(_registry.IsBlocked(_cell));

        _registry.UnregisterBlocker(_cell);
        _registry.UnregisterBlocker(_cell);
        Assert.False(_registry.IsBlocked(_cell));

        _registry.RegisterBlocker(_cell);
        Assert.True(_registry.IsBlocked(_cell));
    }

    [Fact]
    public void Pushables_HoldOneCellEach_BlockIt_AndMoveOnlyToAFreeCell()
    {
        Box box = new Box { Cell = _cell };
        _registry.RegisterPushable(box);

        Assert.True(_registry.IsBlocked(_cell));
        // A second pushable on a cell that is already held is refused with an exception.
        Assert.ThrowsAny<Exception>(() => _registry.RegisterPushable(new Box { Cell = _cell }));

        _registry.RegisterBlocker(_next);
        // A cell held by a blocker refuses a pushable, both when one is registered there and when
        // one is moved there.
        Assert.Throws<InvalidOperationException>(() => _registry.RegisterPushable(new Box { Cell = _next }));
        Assert.Throws<InvalidOperationException>(() => _registry.MovePushable(box, _cell, _next));
        _registry.UnregisterBlocker(_next);

        // MovePushable updates only the registry; the box's own Cell is set by the caller.
        _registry.MovePushable(box, _cell, _next);
        box.Cell = _next;
        Assert.False(_registry.IsBlocked(_cell));
        Assert.True(_registry.TryGetPushable(_next, out IGridPushable moved) && moved == box);

        // Removal goes by instance: another box that reports the same cell leaves the cell
        // blocked, and only the registered box frees it.
        _registry.UnregisterPushable(new Box { Cell = _next });
        Assert.True(_registry.IsBlocked(_next));
        _registry.UnregisterPushable(box);
        Assert.False(_registry.IsBlocked(_next));
    }

    [Fact]
    public void Effects_RunOnTheirCell_EnterOrExitAsTheyTake()
    {
        Effect effect = new Effect();
        Box activator = new Box();
        _registry.RegisterEffect(_cell, effect);

        // Effects run only for their own cell: entering (2, 1) calls nothing, while entering and
        // then leaving (1, 1) give one call each, in that order.
        _registry.ApplyEnterEffects(_next, activator);
        _registry.ApplyEnterEffects(_cell, activator);
        _registry.ApplyExitEffects(_cell, activator);
        Assert.Equal(new[] { "entered", "exited" }, effect.Calls);

        _registry.UnregisterEffect(_cell, effect);
        _registry.ApplyEnterEffects(_cell, activator);
        // Once the effect is removed, a further enter adds no call.
        Assert.Equal(2, effect.Calls.Count);
    }

    private sealed class Box : IGridPushable, IGridCellActivator
    {
        public Vector2Int Cell { get; set; }

        /// <summary>
        /// It never moves when pushed; these tests only need a pushable that holds a cell.
        /// </summary>
        public bool TryPush(Vector2Int direction) => false;
    }

    private sealed class Effect : IGridCellEnterEffect, IGridCellExitEffect
    {
        public List<string> Calls { get; } = new List<string>();

        public void OnEntered(IGridCellActivator activator) => Calls.Add("entered");

        public void OnExited(IGridCellActivator activator) => Calls.Add("exited");
    }
}
