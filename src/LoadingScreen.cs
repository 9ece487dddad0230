/*
 * The loading scene's script ("Loader", which SceneLoader loads): shows the level header and its
 * subtext when SceneLoader asked for them, and after showTime loads SceneLoader.SceneNameToLoad.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour {
    public TextMeshProUGUI header;
    public TextMeshProUGUI subHeader;
    public float showTime = 1f;

    void Start () {
        header.gameObject.SetActive(SceneLoader.useHeader);
        subHeader.gameObject.SetActive(SceneLoader.useHeader);
        header.text = SceneLoader.levelHeader;
        subHeader.text = SceneLoader.subText;
        Invoke("LoadNextScene", showTime);
    }

    void LoadNextScene () {
        SceneManager.LoadScene(SceneLoader.SceneNameToLoad);
    }
}
