/*
 * Builds a list-style level picker from the catalog. Buttons for levels the catalog lacks are
 * hidden, levels up to the saved progress index get a click listener, and later levels are
 * disabled. A click fills in the header and quest overview, stores the level to play, and raises
 * OnClicked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_LevelSelect : MonoBehaviour
{
    public delegate void ClickAction();
    public event ClickAction OnClicked;
    public UI_QuestOverview ui_QuestOverview;
    public UI_LevelButton[] ui_levelButtons;
    public LevelData_Catalogus levelCat;
    public TextMeshProUGUI HeaderTextField;

    int lastFinishedLevel;
    void Awake() {

        lastFinishedLevel = SaveLoad.LoadNewUnlockedLevels();
    }


	void Start () {
        SetupLevelButtons();
	}

    void SetupLevelButtons()
    {
        for (int i = 0; i < ui_levelButtons.Length; i++)
        {

            if (levelCat.HaveLevel(i))
            {
                ui_levelButtons[i].gameObject.SetActive(true);

                Button tempButton = ui_levelButtons[i].GetComponent<Button>();


                if(i <= lastFinishedLevel) {

                    tempButton.interactable = true;
                    // The index is copied so each listener keeps its own value instead of the
                    // shared loop variable's final value.
                    int _tempID = i;

                    tempButton.onClick.AddListener(() =>
                    {
                        LoadLevelData(_tempID);
                        if (OnClicked != null)
                        {
                            OnClicked();
                        }
                    }
                    );
                }
                else {

                    tempButton.interactable = false;
                }

            }
            else
            {
                ui_levelButtons[i].gameObject.SetActive(false);
            }

        }
    }

    public void LoadLevelData(int _id)
    {
        // The guard repeats the progress check, so calls from outside the listeners cannot load a
        // level beyond the saved progress index.
        if (_id <= lastFinishedLevel)
        {
                // Header numbers start from one, so index 0 shows "1. " followed by the name.
                HeaderTextField.text = (_id + 1) +". " + levelCat.GetLevelData(_id).Name;
                ui_QuestOverview.LoadQuestOverview(levelCat.GetLevelData(_id));
                PersistantData.LevelToPlay = levelCat.GetLevelData(_id).Level;
        }
    }
}
