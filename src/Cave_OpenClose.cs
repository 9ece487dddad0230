/*
 * Moves two pillars between open and closed local Y positions with DOTween when the player enters
 * this trigger, and shows or hides a trigger graphic to match. Each entry first completes any
 * running pillar tweens, so a new move always starts from a finished position. IsOpenTrigger picks
 * the direction: an open trigger moves the pillars to their open heights and hides the graphic,
 * while a close trigger moves them to their closed heights and shows the graphic with a punch. On
 * enable, running tweens are completed and the graphic is hidden.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;


public class Cave_OpenClose : MonoBehaviour {

    [Header("Pillars")]
    public GameObject Pillar_Top;
    public float Pillar_Top_OpenY;
    public float Pillar_Top_ClosedY;


    public GameObject Pillar_Bottom;
    public float Pillar_Bottom_OpenY;
    public float Pillar_Bottom_ClosedY;

    private Vector3 newPos;
    public GameObject OpenTriggerGraphic;

    [Header("Type")]
    public bool IsOpenTrigger = true;
    public float Pillar_openSpeed = 1f;
    public float Pillar_closeSpeed = 0.5f;

    void OnEnable() {
        SetStartPosition();
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.CompareTag("Player")) {
            // Completing the running tweens first snaps the pillars to their targets, so the tween
            // started below does not fight one still in progress.
            Pillar_Top.transform.DOComplete();
            Pillar_Bottom.transform.DOComplete();


            if (!IsOpenTrigger) {
                Pillar_Top.transform.DOLocalMoveY(Pillar_Top_ClosedY, Pillar_closeSpeed);
                Pillar_Bottom.transform.DOLocalMoveY(Pillar_Bottom_ClosedY, Pillar_closeSpeed);
                // Closing reveals the graphic, so that the player can see the spot that opens the
                // pillars again.
                OpenTrigger(true);

            } else {
                Pillar_Top.transform.DOLocalMoveY(Pillar_Top_OpenY, Pillar_openSpeed);
                Pillar_Bottom.transform.DOLocalMoveY(Pillar_Bottom_OpenY, Pillar_openSpeed);
                OpenTrigger(false);
            }
        }
    }


    void OpenTrigger(bool _enable) {
        if (OpenTriggerGraphic) {
            if(_enable) {
                OpenTriggerGraphic.SetActive(true);
                // The graphic is activated before the punch, so the scale tween runs on a visible
                // object.
                OpenTriggerGraphic.transform.DOPunchScale(new Vector3(1.4f, 1.4f, 1.4f), 0.5f);
            } else {
                OpenTriggerGraphic.SetActive(false);

            }
        }
    }

    void SetStartPosition() {
        Pillar_Top.transform.DOComplete();
        Pillar_Bottom.transform.DOComplete();
        OpenTrigger(false);
    }
}
