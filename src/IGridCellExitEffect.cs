/// <summary>
/// A cell effect that runs when an activator leaves its cell.
/// </summary>
public interface IGridCellExitEffect : IGridCellEffect
{
    void OnExited(IGridCellActivator activator);
}
