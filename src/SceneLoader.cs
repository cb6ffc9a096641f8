/*
 * Loads scenes asynchronously by name from a coroutine on this component. Activation is held back
 * until progress reaches 0.9, where Unity has finished loading, and the scene is then switched in.
 * ReloadCurrentScene loads the active scene again by its name.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    [SerializeField] private string gameSceneName;

    public void LoadGameScene()
    {
        LoadScene(gameSceneName);
    }

    public void LoadScene(string sceneName)
    {
        StartCoroutine(LoadRoutine(sceneName));
    }
    
    public void ReloadCurrentScene()
    {
        string currentScene = SceneManager
            .GetActiveScene()
            .name;

        LoadScene(currentScene);
    }
    private IEnumerator LoadRoutine(string sceneName)
    {
        AsyncOperation operation =
            SceneManager.LoadSceneAsync(sceneName);

        // A null operation means the load could not start, so the routine logs the scene name and
        // ends.
        if (operation == null)
        {
            Debug.LogError("Failed to load scene: " + sceneName);
            yield break;
        }

        // Unity stops the reported progress at 0.9 while activation is disallowed, so the loop
        // below ends once loading is complete.
        operation.allowSceneActivation = false;

        while (operation.progress < 0.9f)
        {
            yield return null;
        }

        operation.allowSceneActivation = true;
    }
}
