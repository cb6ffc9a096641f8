/// <summary>
/// A cell effect that runs when an activator enters its cell.
/// </summary>
public interface IGridCellEnterEffect : IGridCellEffect
{
    void OnEntered(IGridCellActivator activator);
}
