/// <summary>
/// Called when a character dies, so the level can be failed.
/// </summary>
public interface ILevelFailService
{
    void FailLevel();
}
