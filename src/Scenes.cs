/*
 * Saves through SaveLoad, then loads one of two scenes by name. The Scene fields are not used by
 * these methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scenes : MonoBehaviour {

    public Scene gameplayScene;
    public Scene debugScene;
    public Scene emptyScene;

	public void LoadGameplay()
    {
        SaveLoad.Save();
        SceneManager.LoadScene("StartScene");
    }

    public void LoadDebugScene()
    {
        SaveLoad.Save();
        SceneManager.LoadScene("ValueNeighbors");
    }


}
