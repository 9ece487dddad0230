/*
 * Hides the character info panel at Start and animates it open when UI_LoadEndScreen is called.
 */
using UnityEngine;

public class UI_EndScreen : MonoBehaviour {

    public UI_CharacterInfo ui_CharacterInfo;
    public UIAnimation ui_Animation;

    // Use this for initialization
    void Start () {
        UI_SetStartState();
    }

    void UI_SetStartState()
    {
        ui_Animation.CloseUIPanel(ui_CharacterInfo.gameObject, 2000);
    }

    public void UI_LoadEndScreen()
    {
        ui_Animation.OpenUIPanel(ui_CharacterInfo.gameObject, 2000);
    }
}
