/*
 * Drives one level node on the level-select map. From the saved progress index and the level's
 * first quest catalog, it decides whether the node is playable, cooling down, the next buyable
 * level or out of reach, and restyles the circle, icon and label to match. The select manager
 * calls LoadLevelButton for each button and receives taps back through Selected. The manager then
 * calls SetSelected and DeSelect, which grow, spin and shrink the circle with DOTween tweens.
 * While a quest is cooling down, a coroutine rewrites the label each second and unlocks the node
 * when the time runs out.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class UI_LevelButton : MonoBehaviour {

    /// <summary>
    /// SetState derives Unlocked, Unlocked_Timer and Locked_Unavailable from progress. It only
    /// keeps Locked_Available once another caller has switched the button into it.
    /// </summary>
    public enum LevelButtonState
    {
        Unlocked,
        Locked_Available,
        Locked_Unavailable,
        Unlocked_Timer

    }
    /// <summary>
    /// Starts as Locked_Unavailable, so the next level shows as locked until it is explicitly
    /// switched to Locked_Available.
    /// </summary>
    public UI_LevelButton.LevelButtonState _state = UI_LevelButton.LevelButtonState.Locked_Unavailable;
    public UI_LevelEffects levelEffects;

    /// <summary>
    /// NewQuest labels playable levels and NewLevel labels the next buyable level.
    /// </summary>
    public string NewQuest = "Need help!";
    public string Unlock = "Unlock";
    public string NewLevel = "New!";
    public TextMeshPro mainText;

    [Header("Circle Menu")]
    public GameObject _CircleMainObject;
    public SpriteRenderer _circle;
    public SpriteRenderer _centerIcon;
    public Sprite Circle_NotSelected;
    public Sprite Circle_Selected;
    public Sprite Locked_Icon;
    public Sprite Time_Icon;
    public Sprite NewQuest_Icon;
    public Color LockColor;
    public Color BaseColor;
    public Color SelectedColor;

    LevelData levelData;
    /// <summary>
    /// Saved progress index, compared against level in SetState to pick the state.
    /// </summary>
    int lastFinishedLevel;
    int level;

    Vector3 startPos;
    /// <summary>
    /// Captured in Awake so the 1.35x selected scale and the return scale are relative to the
    /// authored size.
    /// </summary>
    Vector3 _circle_startScale;

    UI_LevelSelectManager ui_levelmanager;
    /// <summary>
    /// Handle to the running countdown, kept so it can be stopped before a restart or an unlock.
    /// </summary>
    Coroutine _keepActive;
    WaitForSeconds _1s;

    /// <summary>
    /// True between SetSelected and DeSelect. UnlockButton uses it to choose between reselecting
    /// through the manager and a plain refresh.
    /// </summary>
    bool _isSelected;
    private void Awake()
    {
        lastFinishedLevel = SaveLoad.LoadNewUnlockedLevels();
        _circle_startScale = _CircleMainObject.transform.localScale;

    }

    /// <summary>
    /// Progress is reloaded here because the manager calls this again for every button after saving
    /// a new unlock.
    /// </summary>
    public void LoadLevelButton(int _level, LevelData _levelData, UI_LevelSelectManager _lvlManager)
    {
        ui_levelmanager = _lvlManager;
        lastFinishedLevel = SaveLoad.LoadNewUnlockedLevels();

        level = _level;
        levelData = _levelData;
        SetState();
    }

    /// <summary>
    /// Example with lastFinishedLevel 3: levels 0 to 3 become Unlocked if the first catalog can
    /// give a quest, otherwise Unlocked_Timer. Level 4 keeps Locked_Available if already set,
    /// otherwise it becomes Locked_Unavailable. Level 5 and beyond are Locked_Unavailable.
    /// </summary>
    public void SetState()
    {
        if (level <= lastFinishedLevel)
        {
            //Unlocked 
            if (levelData.LevelQuestCatalogs[0].CanGetQuest())
                SwitchState(LevelButtonState.Unlocked);
            else
                SwitchState(LevelButtonState.Unlocked_Timer);

        }
        else if (level == lastFinishedLevel + 1)
        {
            if (_state == LevelButtonState.Locked_Available)
                SwitchState(LevelButtonState.Locked_Available);
            else
                SwitchState(LevelButtonState.Locked_Unavailable);

        }
        else if (level >= lastFinishedLevel + 2)
        {
            SwitchState(LevelButtonState.Locked_Unavailable);
        }

    }

    /// <summary>
    /// DOKill(true) completes any running circle tween so its final value lands before the restyle.
    /// The shared visuals are then reset before each case applies its own.
    /// </summary>
    public void SwitchState(LevelButtonState _newState)
    {
        _circle.transform.DOKill(true);
        _centerIcon.gameObject.SetActive(true);
        mainText.color = BaseColor;
        _circle.sprite = Circle_NotSelected;
        _circle.color = BaseColor;
        switch (_newState)
        {
            case LevelButtonState.Unlocked:

                mainText.color = BaseColor;
                mainText.text = NewQuest;
                _centerIcon.gameObject.SetActive(false);
                _centerIcon.color = LockColor;
                _circle.color = BaseColor;
                levelEffects.SetToxic(false);

                break;
                
            case LevelButtonState.Locked_Available:
                _centerIcon.gameObject.SetActive(true);
                _centerIcon.sprite = NewQuest_Icon;
                _centerIcon.color = Color.white;
                _circle.color = SelectedColor;
                _circle.gameObject.SetActive(true);
                mainText.color = SelectedColor;
                mainText.text = NewLevel;
                levelEffects.SetToxic(false);
                break;


            case LevelButtonState.Locked_Unavailable:

                _centerIcon.gameObject.SetActive(true);
                _centerIcon.sprite = Locked_Icon;
                _centerIcon.color = LockColor;
                _circle.color = LockColor;
                // Out-of-reach levels hide the circle and clear the label.
                _circle.gameObject.SetActive(false);
                mainText.text = string.Empty;
                levelEffects.SetToxic(false);

                break;
            // The timer case leaves the label text to the countdown coroutine, which writes the
            // remaining time.
            case LevelButtonState.Unlocked_Timer:
                _centerIcon.sprite = Time_Icon;
                _centerIcon.color = LockColor;
                levelEffects.SetToxic(false);
                _circle.color = BaseColor;

                // Stops the previous countdown so repeated SetState calls do not stack coroutines.
                if (_keepActive != null)
                {
                    StopCoroutine(_keepActive);
                }

                _keepActive = StartCoroutine(KeepTimerActive());
                break;

            default:
                break;
        }
        // Stored after the visuals. The manager reads _state to decide what a second tap does.
        _state = _newState;
    }

    public void SetSelected()
    {
                
        _circle.transform.DOKill(true);


        // Spins a full turn over 20 seconds; FastBeyond360 lets the 360 degrees rotate fully
        // instead of taking the shortest path.
        _circle.transform.DOLocalRotate(new Vector3(0, 0, 360), 20f, RotateMode.FastBeyond360)
                                .SetEase(Ease.OutBack);

        _circle.sprite = Circle_Selected;
        _circle.color = SelectedColor;

        mainText.color = SelectedColor;
        
        _CircleMainObject.transform.DOKill();
        // Scales uniformly from the x component: a start scale of 1 grows to 1.35 in 0.25 seconds.
        _CircleMainObject.transform.DOScale(_circle_startScale.x * 1.35f, 0.25f);
        _isSelected = true;

        // The label shows the level name while selected, and DeSelect restores it through
        // SetState.
        mainText.text = levelData.Name;
    }

    public void DeSelect()
    {
        _circle.transform.DOKill(true);

        // Reverse spin, slower than selection, back toward the authored scale over 0.5 seconds.
        _circle.transform.DOLocalRotate(new Vector3(0, 0, -360), 35f, RotateMode.FastBeyond360)
                                .SetEase(Ease.OutCirc);
        _circle.sprite = Circle_NotSelected;
        _circle.color = BaseColor;

        mainText.color = BaseColor;

        _CircleMainObject.transform.DOKill();
        _CircleMainObject.transform.DOScale(_circle_startScale.x, 0.5f);
        _isSelected = false;
        // SetSelected overwrote the label and colors, so the state-based look is reapplied here.
        SetState();
    }

    /// <summary>
    /// Refreshes an unselected button first so the manager reads a current _state when deciding the
    /// tap's action.
    /// </summary>
    public void Selected()
    {
        if (!_isSelected)
        {
            SetState();
        }
        ui_levelmanager.SelectLevel(level);
    }

    /// <summary>
    /// Over one hour shows hours and minutes, otherwise minutes and seconds, each padded to two
    /// digits. For example, 2h5m30s gives "02h:05" and 45m7s gives "45m:07".
    /// </summary>
    string GetFormattedTime(TimeSpan timeTillNextQuest)
    {
        string formattedTime = string.Empty;

        if (timeTillNextQuest.TotalHours > 1)
        {
            formattedTime = string.Format("{0:D2}h:{1:D2}",timeTillNextQuest.Hours, timeTillNextQuest.Minutes);

        }
        else
        {
            formattedTime = string.Format("{0:D2}m:{1:D2}",timeTillNextQuest.Minutes, timeTillNextQuest.Seconds);

        }

        return formattedTime;
    }

    /// <summary>
    /// Ends the countdown, pulses the icon and fades it out over one second, and emits the
    /// manager's particle at this button.
    /// </summary>
    public void UnlockButton()
    {
        if(_keepActive != null)
        {
            StopCoroutine(_keepActive);
        }
        _centerIcon.gameObject.SetActive(true);
        _centerIcon.color = LockColor;
        // The punch amount is half the icon's current scale.
        Vector3 pumpScale = _centerIcon.transform.localScale * 0.5f;
        _centerIcon.transform.DOPunchScale(pumpScale, 1.5f, 2, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>{ });

        _centerIcon.DOFade(0, 1f);
        ui_levelmanager.UnlockEffect(transform.position);


       // A selected button is reselected through the manager, which deselects it and selects it
       // again with fresh level data.
       if (_isSelected)
       {
            ui_levelmanager.SetActiveLevel(level);
       }
       else
       {
            SetState();
       }
    }

    /// <summary>
    /// Polls the first catalog's remaining time once a second. When it reaches zero or below,
    /// including at the first check, the loop exits and the button unlocks.
    /// </summary>
    IEnumerator KeepTimerActive()
    {
        _1s = new WaitForSeconds(1f);
        while (levelData.LevelQuestCatalogs[0].TimeBeforeActive().TotalSeconds > 0)
        {
            mainText.text = GetFormattedTime(levelData.LevelQuestCatalogs[0].TimeBeforeActive());
            yield return _1s;
        }
        UnlockButton();
        yield break;
    }
}
