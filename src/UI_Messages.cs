/*
 * Shows one creator message through the shared UI_Dialog and marks it as new until it has been
 * opened. The message index comes from SaveLoad.LoadNewUnlockedLevels, and the last index seen is
 * stored under a Dialog_Progress tag. Awake loads both values and Start compares them to decide
 * the marker. OpenDialog either turns the page of an open dialog or opens the message, saves
 * progress and hides the menu. A coroutine then waits for the dialog to end and returns the menu
 * to MainMenu. UI_ManagerMenu must sit on the same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UI_Messages : MonoBehaviour
{
    [TextArea]
    public string[] Messages;
    public Sprite Creator_Icon;
    public SpriteRenderer NewMessage_Icon;
    public TextMeshPro NewMessage_text;
    int _currentMessage = 0;
    bool _hasSeenMessage = false;
    /// <summary>
    /// -1 means nothing was saved, so any index of zero or more counts as unseen. A saved 2 with a
    /// current 3 shows the marker; a saved 3 hides it.
    /// </summary>
    int _lastSeenMessage = -1;
    UI_ManagerMenu uiMenu;

    Coroutine _keepUpdated;
    UI_Dialog dialog;
    bool _IsDialogActive = false;

    private void Awake()
    {
        uiMenu = GetComponent<UI_ManagerMenu>();
        LoadDialogProgress();
        _currentMessage = GetCurrentLevelMessage();
    }

    // Start is called before the first frame update
    void Start()
    {
        dialog = Singleton<UI_Dialog>.Instance;
        if(_lastSeenMessage < _currentMessage)
        {
            _hasSeenMessage = false;
        } else
        {
            _hasSeenMessage = true;
        }
        UpdateNewMessageIcon();
    }

    public void OpenDialog()
    {
        if(_IsDialogActive)
        {
            dialog.NextPage();
        } else
        {
            _IsDialogActive = true;
            // An index past the end of Messages opens nothing and clears the flag again.
            if (_currentMessage < Messages.Length)
            {

                dialog.OpenDialog(Creator_Icon, Messages[_currentMessage]);
                if(_hasSeenMessage == false)
                {
                    _hasSeenMessage = true;
                    SaveDialogProgress();
                }
                UpdateNewMessageIcon();

                // Stopping the previous watcher keeps a single coroutine in charge of restoring
                // the menu.
                if (_keepUpdated != null)
                {
                    StopCoroutine(_keepUpdated);
                }
                _keepUpdated = StartCoroutine(KeepUpdated());
                uiMenu.SetUIState(UI_MenuStates.Hidden);
            } else
            {
                _IsDialogActive = false;
            }
        }
    }

    private void UpdateNewMessageIcon()
    {
        NewMessage_text.gameObject.SetActive(!_hasSeenMessage);
    }

    private int GetCurrentLevelMessage()
    {
        return SaveLoad.LoadNewUnlockedLevels();
    }

    private IEnumerator KeepUpdated()
    {
        // The loop ends when the dialog closes or StopDialog clears the flag, and then the menu
        // state returns to MainMenu.
        while (dialog.DialogIsActive()&&_IsDialogActive )
        {
            yield return null;
        }
        _IsDialogActive = false;
        uiMenu.SetUIState(UI_MenuStates.MainMenu);
    }

    public void StopDialog()
    {
        _IsDialogActive = false;
        dialog.CloseDialog();
    }

    void SaveDialogProgress()
    {
        // The tag after "?tag=" selects an entry inside the ES2 save file. The message index is
        // stored, not a page.
        string path = SaveLoad.GetPath() + "?tag=Dialog_Progress";
        ES2.Save(_currentMessage, path);
    }

    void LoadDialogProgress()
    {
        string path = SaveLoad.GetPath() + "?tag=Dialog_Progress";
        if (ES2.Exists(path))
        {
            _lastSeenMessage = ES2.Load<int>(path);
        }
    }
}
