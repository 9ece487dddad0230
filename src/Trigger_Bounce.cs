/*
 * Launches the flying player along a configurable direction when the player collides with this
 * object, then squashes its sprite with a punch-scale tween. Awake makes sure the animated sprite
 * sits on a child or relative rather than on this transform. Start turns BounceDirection into a
 * world-space vector. OnCollisionEnter2D applies the impulse through FlightControlled.DoBounce and
 * locks further bounces until a timer or the tween's completion re-arms them.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Trigger_Bounce : MonoBehaviour {

    GameObject graphic;

    Vector3 wDirection;

    Collider2D localCollider;

    public bool VariableUpDownDirection = true;

    public bool AutoBounce;
    public bool PreventVelocityCollision;

    private bool CanBounce = true;

    public float BounceStrenght = 2000;

    private float ScaleFactor = 6000;

    Vector3 rotationValue;

    [Range(0, 359)]
    public float BounceDirection = 90;

    private Vector3 direction = Vector3.zero;

    private void Awake()
    {
        localCollider = GetComponent<Collider2D>();

        if (!IsGraphicChild())
        {
            SetGraphicAsChild();
        }
    }

    /// <summary>
    /// Returns false only when the SpriteRenderer is on this object itself, which tells Awake to
    /// make a child copy. Otherwise it takes the first renderer among the children, then in the
    /// parent's subtree. When neither exists, graphic stays null and true is still returned, so no
    /// copy is made.
    /// </summary>
    private bool IsGraphicChild()
    {
        SpriteRenderer SR = GetComponent<SpriteRenderer>();

        if (SR != null)
        {
            graphic = SR.gameObject;
            return false;
        }


        SR = GetComponentInChildren<SpriteRenderer>();

        if (SR != null)
        {
            graphic = SR.gameObject;
            return true;
        }

        if (transform.parent != null) { SR = transform.parent.GetComponentInChildren<SpriteRenderer>(); }

        if (SR != null)
        {
            graphic = SR.gameObject;
            return true;
        }

        return true;
    }

    /// <summary>
    /// The copy sits at the local origin with the old world rotation and unit local scale, and
    /// takes the sprite, material and sorting. The original renderer is disabled so only the copy
    /// draws, and punch-scaling the copy leaves this transform and its collider untouched.
    /// </summary>
    private void SetGraphicAsChild()
    {
        if (graphic == null)
        {
            return;
        }

        GameObject newGO = new GameObject();
        newGO.transform.parent = transform;
        newGO.transform.localPosition = Vector3.zero;
        newGO.transform.rotation = graphic.transform.rotation;
        newGO.transform.localScale = Vector3.one;

        SpriteRenderer sr_Old = graphic.GetComponent<SpriteRenderer>();
        SpriteRenderer sr_New = newGO.AddComponent<SpriteRenderer>();

        sr_New.sprite = sr_Old.sprite;
        sr_New.material = sr_Old.material;
        sr_New.sortingLayerName = sr_Old.sortingLayerName;
        sr_New.sortingOrder = sr_Old.sortingOrder;

        sr_Old.enabled = false;

        graphic = newGO;

    }

    void CalculateDirection()
    {
        // Rotates local up counterclockwise about z by BounceDirection degrees, then converts it
        // to world space. The default of 90 gives local left, (-1, 0).
        Quaternion q = Quaternion.AngleAxis(BounceDirection, Vector3.forward);
        Vector3 newDir = q * Vector3.up;
        wDirection = transform.TransformDirection(newDir);

    }

    void Start()
    {
        CalculateDirection();
    }

    //Debugging the Bounce direction at all times
    void OnDrawGizmos()
    {
        CalculateDirection();

        // Recomputed on each gizmo draw so inspector edits show at once. The arrow length is
        // BounceStrenght / 500, which is 4 units at the default 2000.
        DrawArrow.ForGizmo(transform.position, wDirection * (BounceStrenght / 500), 0.25f, 20f);
    }

    private void ReactivateBounce()
    {
        CanBounce = true;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (CanBounce && coll.gameObject.CompareTag("Player") && GameManager.gameManager.localCharacter.flightState == FlightControlled.Flight_States.flight)
        {
            CanBounce = false;
            Invoke("ReactivateBounce", 1);

            if (PreventVelocityCollision == true)
            {
                GameManager.gameManager.localCharacter.DontBounce = true;
            }

            if (gameObject.CompareTag("Gameplay_Bounceable"))
            {
                Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.MushroomBounce);
            }

            if (graphic)
            {
                graphic.transform.DOKill(true);
            }

            Vector2 playerDirection = wDirection;

            // Picks the vertical sign from the side that was hit. If the player's collider centre
            // is below the first contact, y is made negative; otherwise it is made positive, and x
            // is unchanged. For example, (0.7, 0.7) hit from below becomes (0.7, -0.7).
            if(VariableUpDownDirection == true)
            {
                if (coll.collider.transform.position.y < coll.contacts[0].point.y)
                {
                    if (playerDirection.y > 0)
                    playerDirection.y *= -1;
                }
                else
                {
                    if (playerDirection.y < 0)
                        playerDirection.y *= -1;
                }
                
                
            }

            
            coll.gameObject.GetComponent<FlightControlled>().DoBounce(playerDirection * BounceStrenght);

            // The squash grows with strength but is capped. 2000 / 6000 gives 0.33, which is
            // clamped to 0.25, while 1200 gives 0.2.
            float strength = Mathf.Clamp(BounceStrenght / ScaleFactor, 0, .25f);

            Vector3 punch = new Vector3(-strength, strength, 1);

            Invoke("EnableCharacterBounce", .25f);

            // Without a graphic the collider is switched off for 0.5 s. With one, the scale is
            // reset before the punch, and the bounce is re-armed when the one-second tween
            // completes.
            if (!graphic)
            {
                Invoke("SetTrigger", 0.5f);
                localCollider.enabled = false;
                CanBounce = false;
            }
            else
            {
                graphic.transform.localScale = Vector3.one;
                graphic.transform.DOPunchScale(punch, 1f, 6, 0.5f).OnComplete(SetTrigger);
                CanBounce = false;
            }

        }
    }

    void EnableCharacterBounce()
    {
        GameManager.gameManager.localCharacter.DontBounce = false;
    }

    void SetTrigger()
    {
        localCollider.enabled = true;
        CanBounce = true;
    }

    void EnableAutoBounce()
    {
        graphic.transform.DOKill(true);
        rotationValue = new Vector3(0, 0, 25);
        Vector3 punch = new Vector3(-0.2f, 0.2f, 1);

        float punchDuration = UnityEngine.Random.Range(2f, 5f);

        graphic.transform.localScale = Vector3.one;

        graphic.transform.DOPunchScale(punch, punchDuration, 1, 0.1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCirc);

    }
}
