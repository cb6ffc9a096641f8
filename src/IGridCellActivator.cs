/// <summary>
/// Anything that triggers cell effects by entering or leaving a cell: a character or a box.
/// </summary>
public interface IGridCellActivator
{
}
