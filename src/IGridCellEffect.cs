/// <summary>
/// Something registered on a cell that reacts to activators.
/// </summary>
public interface IGridCellEffect
{
}
