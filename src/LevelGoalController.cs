/*
 * Asks LevelManager for the next level once both assigned characters have reached the goal, in
 * either order. Each character's ReachedGoal event sets its own flag, and the flags live as long
 * as this level instance.
 */
using UnityEngine;
using Zenject;

public sealed class LevelGoalController : MonoBehaviour
{
    [SerializeField] private GridCharacterMover _blueCharacter;
    [SerializeField] private GridCharacterMover _redCharacter;

    /// <summary>
    /// Index into LevelManager's camera position array, read from the level prefab when the level
    /// loads.
    /// </summary>
    public int MapsSize;

    private bool _firstFinished;
    private bool _secondFinished;
    private LevelManager _levelManager;

    [Inject]
    void Construct(LevelManager levelManager)
    {
        _levelManager = levelManager;
    }

    private void OnEnable()
    {
        _blueCharacter.ReachedGoal += OnFirstCharacterReachedGoal;
        _redCharacter.ReachedGoal += OnSecondCharacterReachedGoal;
    }

    private void OnDisable()
    {
        _blueCharacter.ReachedGoal -= OnFirstCharacterReachedGoal;
        _redCharacter.ReachedGoal -= OnSecondCharacterReachedGoal;
    }

    private void OnFirstCharacterReachedGoal(GridCharacterMover character)
    {
        _firstFinished = true;
        CheckLevelCompleted();
    }

    private void OnSecondCharacterReachedGoal(GridCharacterMover character)
    {
        _secondFinished = true;
        CheckLevelCompleted();
    }

    private void CheckLevelCompleted()
    {
        // Repeated calls after both flags are set reach LoadNextLevel again, which returns early
        // while a change is pending.
        if (!_firstFinished || !_secondFinished)
            return;

        _levelManager.LoadNextLevel();
    }
}
