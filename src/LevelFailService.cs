/// <summary>
/// Handles a level failure by asking the LevelManager to restart the current level.
/// </summary>
public sealed class LevelFailService : ILevelFailService
{
    private readonly LevelManager _levelManager;

    public LevelFailService(LevelManager levelManager)
    {
        _levelManager = levelManager;
    }

    public void FailLevel()
    {
        _levelManager.RestartLevel();
    }
}
