/*
 * Loads level prefabs one at a time under a container and remembers progress in PlayerPrefs. Start
 * resumes from the saved index. RestartLevel, LoadNextLevel and LoadLevel all start
 * ChangeLevelRoutine. It waits, destroys the old level, instantiates the new one through Zenject,
 * moves the camera and feeds the level's control mapping to the scheme. _isLoading makes calls
 * during a pending change return early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Zenject;

public sealed class LevelManager : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI _levelText;
    [SerializeField] GameObject _endGameWindow;

    [Header("Levels")]
    [SerializeField] List<GameObject> _levelPrefabs = new List<GameObject>();

    [Header("Hierarchy")]
    [SerializeField] Transform _levelContainer;

    [Header("Start")]
    [SerializeField][Min(0)] private int _startLevelIndex;
    /// <summary>
    /// Seconds of wait used by restart and next level; the first load in Start passes 0.
    /// </summary>
    [SerializeField] private int _startLevelDelay;

    [Header("Camera")]
    [SerializeField] Vector3[] _camerasPos;
    [SerializeField] Transform _camera;

    [Header("One Character Game")]
    [SerializeField] GameObject _blueCompass;

    DiContainer _container;
    RandomControlScheme _controlScheme;
    GameObject _currentLevel;

    bool _isLoading;

    public int CurrentLevelIndex { get; private set; }

    public event Action<int> LevelLoaded;
    public event Action LevelFailed;
    public event Action LevelWon;
    public event Action GameCompleted;

    [Inject]
    void Construct(DiContainer container, RandomControlScheme controlScheme)
    {
        _container = container;
        _controlScheme = controlScheme;
    }

    void Awake()
    {
        // The events are static, so removing the handlers in OnDestroy keeps a destroyed manager
        // out of them.
        GridCharacterMover.OnReachedGoal += CharacterIsReachGoal;
        OneCharacterGame.OneCharacterGameStarted += OneCharacterGameForCompass;
    }

    void OnDestroy()
    {
        GridCharacterMover.OnReachedGoal -= CharacterIsReachGoal;
        OneCharacterGame.OneCharacterGameStarted -= OneCharacterGameForCompass;
    }

    void Start()
    {
        if (_levelPrefabs.Count == 0)
        {
            Debug.LogError("LevelManager: список уровней пуст.");
            return;
        }

        // Uses _startLevelIndex only when nothing is saved; the clamp turns a saved 7 with five
        // levels into 4.
        int savedLevel = PlayerPrefs.GetInt("CurrentLevel", _startLevelIndex);
        CurrentLevelIndex = Mathf.Clamp(savedLevel, 0, _levelPrefabs.Count - 1);

        LoadLevel(CurrentLevelIndex, 0);
    }

    public void RestartLevel()
    {
        if (_isLoading)
            return;

        // Raised at the moment of the request, before the delay.
        LevelFailed?.Invoke();
        StartCoroutine(ChangeLevelRoutine(CurrentLevelIndex, _startLevelDelay));
    }

    public void LoadNextLevel()
    {
        if (_isLoading)
            return;

        int nextLevelIndex = CurrentLevelIndex + 1;

        // Past the last level the game completes instead; LevelWon is not raised and the saved
        // index stays on the last level.
        if (nextLevelIndex >= _levelPrefabs.Count)
        {
            CompleteGame();
            return;
        }

        LevelWon?.Invoke();
        StartCoroutine(ChangeLevelRoutine(nextLevelIndex, _startLevelDelay));
    }

    public void LoadLevel(int levelIndex, float levelDelay)
    {
        if (_isLoading)
            return;

        if (!IsValidLevelIndex(levelIndex))
        {
            Debug.LogError($"LevelManager {levelIndex}");

            return;
        }

        StartCoroutine(ChangeLevelRoutine(levelIndex, levelDelay));
    }

    IEnumerator ChangeLevelRoutine(int levelIndex, float delay)
    {
        // Set before the wait, so requests during the delay are dropped.
        _isLoading = true;

        yield return new WaitForSeconds(delay);

        RemoveCurrentLevel();
        CurrentLevelIndex = levelIndex;
        _levelText.text = "Уровень " + (levelIndex + 1);

        // Saved right away, so quitting resumes from this level.
        PlayerPrefs.SetInt("CurrentLevel", CurrentLevelIndex);
        PlayerPrefs.Save();

        CreateLevel(_levelPrefabs[CurrentLevelIndex]);
        // MapsSize is read from the prefab asset, not from the instance just created.
        _camera.position = _camerasPos[_levelPrefabs[CurrentLevelIndex].GetComponent<LevelGoalController>().MapsSize];

        _isLoading = false;

        LevelLoaded?.Invoke(CurrentLevelIndex);
    }

    void CreateLevel(GameObject levelPrefab)
    {
        if (levelPrefab == null)
        {
            Debug.LogError(
                $"LevelManager: prefab уровня {CurrentLevelIndex} равен null.");

            return;
        }

        // Shown on every load; a one-character level hides it again when its OneCharacterGame
        // starts.
        _blueCompass.SetActive(true);

        // Instantiating through the container injects the level's components.
        _currentLevel = _container.InstantiatePrefab(
            levelPrefab,
            _levelContainer);

        // true also searches inactive objects; with no mapping the scheme keeps its previous
        // layout.
        LevelControlMapping mapping = _currentLevel.GetComponentInChildren<LevelControlMapping>(true);

        if (mapping == null)
            return;

        _controlScheme.Initialize(mapping.GetPairs());
    }

    void RemoveCurrentLevel()
    {
        if (_currentLevel == null)
            return;

        // Destroy only takes effect at the end of the frame, so deactivating first hides the old
        // level and runs its OnDisable handlers at once.
        _currentLevel.SetActive(false);
        Destroy(_currentLevel);
        _currentLevel = null;
    }

    bool IsValidLevelIndex(int levelIndex)
    {
        return levelIndex >= 0 && levelIndex < _levelPrefabs.Count;
    }

    void OneCharacterGameForCompass()
    {
        _blueCompass.SetActive(false);
    }

    void CharacterIsReachGoal(MapColoredFlash mapColoredFlash)
    {
        mapColoredFlash.Flash();
    }

    void CompleteGame()
    {
        _endGameWindow.SetActive(true);
        Debug.Log("Все уровни пройдены");

        GameCompleted?.Invoke();
    }
}
