/*
 * Makes a quest pickup that the player collects by entering, leaving, or staying inside its
 * trigger, depending on type. SetCatalog takes the catalog's colour and activation state, and
 * SetQuest subscribes to the backpack's state changes so the sprite fades while the backpack is
 * full. Activate hands the item to GameManager, plays a sound, and disables the object. Disabling
 * also removes the backpack subscription. SetCatalog must run before any backpack event, because
 * it is where the SpriteRenderer is fetched.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;



// This item auto collects the quest item on touch
public class Pip_QuestItem : MonoBehaviour{
    public TriggerType type;

    public float TimeBeforeTriggered = 1f;
    public int AmountToAdd = 1;
    public PippiAudioManager.SFX sfx_OnTriggered = PippiAudioManager.SFX.collectablePickup;

    /// <summary>
    /// True while the player overlaps the trigger. It ends the OnStay loop and stops
    /// OnTriggerStay2D from starting a second one.
    /// </summary>
    bool _playerIsInTrigger;
    float timer;

    PipQuest _activeQuest;
    public UI_ActivationButton ui_activationButton;
    public QuestCatalog localCatalog;

    public bool recolorSprite;
    SpriteRenderer sp;

    public void SetCatalog(QuestCatalog _cat)
    {
        sp = GetComponent<SpriteRenderer>();

        localCatalog = _cat;

        if (ui_activationButton != null)
        {
            // An activation button takes the colour. The sprite is recoloured only when there is
            // no button and recolorSprite is set.
            ui_activationButton.SetColor(localCatalog.QuestCatalog_Color);
            ui_activationButton.SetPressed(localCatalog.IsActivated());
        }
        else if (recolorSprite && sp != null)
        {
            sp.color = localCatalog.QuestCatalog_Color;
        }
    }

    public void SetQuest(PipQuest _quest)
    {
        _activeQuest = _quest;

        RegisterBackpackState();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {            
            _playerIsInTrigger = true;
            if (type == TriggerType.Enter)
                Activate();
            else if (type == TriggerType.Stay)
                StartCoroutine(OnStay(collision));       
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {            
            _playerIsInTrigger = false;
            if (type == TriggerType.Exit)
                Activate();            
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !_playerIsInTrigger)
            StartCoroutine(OnStay(collision));
    }

    /// <summary>
    /// Accumulates frame time and reports progress to the button. With TimeBeforeTriggered 2, one
    /// second inside shows 0.5 fill. The loop ends early if the player leaves.
    /// </summary>
    IEnumerator OnStay(Collider2D collision)
    {
        timer = 0;
        while (_playerIsInTrigger)
        {
            if (timer < TimeBeforeTriggered)
            {
                timer += Time.deltaTime;

                if (ui_activationButton != null)
                {
                    ui_activationButton.SetTriggerAmount(timer / TimeBeforeTriggered);
                }
            }
            else
            {
                if(_playerIsInTrigger)
                    Activate();
                yield break;
            }
            
            yield return null;
        }
    }

    // Add this item to the player backpack and deactivate it
    void Activate()
    {
        // A full backpack blocks collection, and the item stays active.
        if (!GameManager.gameManager.localCharacter.collectableTrail.CanCollect())
            return;     

        // At level -1 the game panel is opened first if it is hidden, so the collected item has a
        // visible UI.
        if (GameManager.gameManager.activeLevelData.Level == -1 && !GameManager.gameManager.gameUI.GamePanel.activeSelf)
        {
            GameManager.gameManager.uiAnimation.OpenUIPanel(GameManager.gameManager.gameUI.GamePanel, -400);
        }

        GameManager.gameManager.AddToBackpack(this);     
        Singleton<AudioObject>.Instance.Audio.Play_SFX(sfx_OnTriggered);
        // Disabling the object triggers OnDisable, which also deregisters. Unsubscribing twice is
        // harmless because removing an absent handler does nothing.
        gameObject.SetActive(false);
        _playerIsInTrigger = false;
        // Ends any running OnStay, so a timed activation cannot fire again.
        StopAllCoroutines();

        if (ui_activationButton != null)
        {
            ui_activationButton.Triggered();
        }

        DeregisterBackpackState();
    }

    private void OnDisable()
    {
        DeregisterBackpackState();
    }

    void RegisterBackpackState()
    {
        if (GameManager.gameManager.localCharacter && GameManager.gameManager.localCharacter.collectableTrail)
        {
            GameManager.gameManager.localCharacter.collectableTrail.OnBackpackStateChanged += CheckBackpackState;
        }
    }

    void DeregisterBackpackState()
    {
        if (GameManager.gameManager.localCharacter && GameManager.gameManager.localCharacter.collectableTrail)
        {
            GameManager.gameManager.localCharacter.collectableTrail.OnBackpackStateChanged -= CheckBackpackState;
        }
    }

    /// <summary>
    /// Dims the item to 25% opacity while the backpack is full and restores it when space frees up,
    /// signalling that it cannot be picked up.
    /// </summary>
    void CheckBackpackState()
    {
        if (GameManager.gameManager.localCharacter.collectableTrail._isfull)
        {
            SetInactive();
        }
        else
        {
            SetActive();
        }
    }

    void SetActive()
    {
        sp.DOFade(1, .5f);
    }

    void SetInactive()
    {
        sp.DOFade(.25f, .5f);
    }
}
