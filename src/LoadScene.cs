/*
 * At start, additively loads a level on top of the current scene. On a first play this is the
 * introduction level. Otherwise it is the level numbered PersistantData.LevelToPlay, looked up in
 * the catalogue of the GameManager on the same object. Awake copies the first-play flag into
 * FirstRun before this.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour {
    public int currentScene = -1;
    public Text subHeader;
    private LevelData_Catalogus leveldata_cat;
    private bool hasScene = false;
    void Awake () {
        leveldata_cat = GetComponent<GameManager>().leveldata_cat;
        if(PersistantData.isFirstPlay){
            GameManager.gameManager.FirstRun = true;
        }else{
            GameManager.gameManager.FirstRun = false;
        }
    }

    void Start () {
        GameManager.gameManager.enabled = true;
        if(PersistantData.isFirstPlay){
            SceneManager.LoadScene("LVL_Introduction", LoadSceneMode.Additive);
        }
        else if(PersistantData.LevelToPlay != -1){
            currentScene = PersistantData.LevelToPlay;
            GetScene();
        }
    }

    void GetScene () {
        // The scene name comes from the catalogue entry for currentScene.
        LevelData currentLevelData = leveldata_cat.GetLevelData(currentScene);
        SceneManager.LoadScene(currentLevelData.SceneName, LoadSceneMode.Additive);
    }

}
