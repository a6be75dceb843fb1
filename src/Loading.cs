using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The script of the "loading" scene: it loads the scene that was set before the loading scene
/// was opened.
/// </summary>
public class Loading : MonoBehaviour
{
    private static string loadSceneName;

    public static void SetLoadSceneName(string sceneName)
    {
        loadSceneName = sceneName;
    }

    private void Start()
    {
        SceneManager.LoadSceneAsync(loadSceneName);
    }
}
