/*
 * Switches scenes by writing the target name to static fields, which persist across the change,
 * and loading the Loader scene in between, optionally with a header and subtext.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : GenericSingletonClass<SceneLoader> {

    public static string SceneNameToLoad = string.Empty;
    private static string LoadingScene = "Loader";
    public static bool useHeader = false;
    public static string levelHeader = string.Empty;
    public static string subText = string.Empty;

    public void LoadNewScene(string name, string _levelHeader, string _subText) {
        useHeader = true;
        levelHeader = _levelHeader;
        subText = _subText;
        Load_NewScene(name);
    }

    /// <summary>
    /// Unlike Load_NewScene, this loads the Loader scene immediately, with no camera transition and
    /// no time-scale reset.
    /// </summary>
    public static void LoadNewScene(string name) {
        useHeader = false;
        SceneNameToLoad = name;
        SceneManager.LoadScene(LoadingScene);
    }

    public void Load_NewScene(string name) {
        // Restores normal time first; Invoke uses scaled time, so a timeScale of 0 would stall the
        // 0.5 s delay.
        Time.timeScale = 1;
        SceneNameToLoad = name;

        if(GameManager.gameManager != null) {
            GameManager.gameManager.cameraFX.TransitionExit();
            Invoke("LoadLoader", 0.5f);
        }
        else {
            Invoke("LoadLoader", 0.5f);
        }
    }
    private void LoadLoader() {
        SceneManager.LoadScene(LoadingScene);
    }
}
