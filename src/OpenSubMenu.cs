/*
 * Toggles a submenu with a DOTween scale animation, hiding it at startup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OpenSubMenu : MonoBehaviour
{
    public GameObject subMenu;

    bool IsOpen = false;

    private void Awake()
    {
       
    }
    void Start()
    {
        CloseSubMenu();
    }


    /// <summary>
    /// Cancelling the pending SetNonActive stops a close still in progress from hiding the menu
    /// just reopened.
    /// </summary>
    public void openSubMenu()
    {
        if(IsOpen)
        {
            CloseSubMenu();
        }
        else
        {
            CancelInvoke("SetNonActive");
            subMenu.transform.DOScale(1, .5f);
            IsOpen = true;
            subMenu.SetActive(true);
        }
    }

    void SetNonActive()
    {
        subMenu.SetActive(false);
    }

    public void CloseSubMenu()
    {
        IsOpen = false;
        subMenu.transform.DOScale(0.1f, .5f);
        // The delay matches the 0.5 second shrink, so the menu deactivates after the tween ends.
        Invoke("SetNonActive", .5f);
    }
}
