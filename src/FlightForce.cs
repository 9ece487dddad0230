/*
 * The pilot's IForce: turns the input that FlightControlled reads into rotation and force on the
 * Rigidbody2D, with the values of the pilot's FlightSettings.
 * - Holding one side leans the pilot forward, towards the side it faces, faster the longer it is
 *   held (R_rotateCurve); held on, the pilot turns over: every full 360 degree turn one way is a
 *   salto (SaltoCounter, the flight's SaltosMade, IsDoingSalto for O_SaltoTime).
 * - Holding both sides (UpForce) turns it back upright and thrusts straight up.
 * - Let go, it turns back (R_rotateBackCurve) to a lean that follows its sideways speed, at most
 *   Rotation_MaxAngle.
 * - The thrust (S_inputforce_X forward, S_inputforce_Y up) is applied absolute (world), relative
 *   (turned with the pilot) or blended from relative to absolute over the press time.
 * - F_MaxVelocity caps the squared speed and P_DropSpeed the squared falling speed, as the game
 *   compares squared speeds (O_LosePickupVelocity).
 */
using System.Collections;
using UnityEngine;

public class FlightForce : MonoBehaviour, IForce
{
    public float RotateSpeed = 180f;        //degrees a second while held
    public float RotateBackSpeed = 120f;    //degrees a second when let go
    public float LeanPerSpeed = 5f;         //degrees of lean for each unit of sideways speed
    public float FlyToSpeed = 10f;

    private Rigidbody2D rb;
    public Rigidbody2D rigidBody2D
    {
        get { return rb; }
        set { rb = value; }
    }

    private FlightControlled flightControlled;
    private float facing = 1;
    private float saltoAngle;
    private float saltoTimer;
    private Coroutine flyTo;

    void Awake()
    {
        flightControlled = GetComponent<FlightControlled>();
    }

    FlightSettings Settings
    {
        get { return flightControlled.flightSettings; }
    }

    bool IsFlying()
    {
        return rb != null && !rb.isKinematic && flyTo == null && flightControlled.flightState == FlightControlled.Flight_States.flight;
    }

    bool IsPressed()
    {
        return flightControlled.IsTouched && !flightControlled.DisableControl;
    }

    //an unset curve counts as the fallback
    static float Evaluate(AnimationCurve curve, float t, float fallback)
    {
        return (curve != null && curve.length > 0) ? curve.Evaluate(t) : fallback;
    }

    public void Rotate()
    {
        if (saltoTimer > 0)
        {
            saltoTimer -= Time.deltaTime;
            if (saltoTimer <= 0)
                flightControlled.IsDoingSalto = false;
        }

        if (!IsFlying())
        {
            saltoAngle = 0;
            return;
        }

        float dir = flightControlled.CharacterDirection.x;
        float rotation = rb.rotation;
        float newRotation;

        if (IsPressed() && !flightControlled.UpForce)
        {
            newRotation = rotation - dir * RotateSpeed * Evaluate(Settings.R_rotateCurve, flightControlled.Input_PressTime, 1) * Time.deltaTime;
        }
        else if (IsPressed())
        {
            newRotation = Mathf.MoveTowardsAngle(rotation, 0, RotateSpeed * Evaluate(Settings.R_rotateFromUpPosition, flightControlled.Input_PressTime, 1) * Time.deltaTime);
        }
        else
        {
            float lean = -Mathf.Clamp(rb.velocity.x * LeanPerSpeed, -Settings.Rotation_MaxAngle, Settings.Rotation_MaxAngle);
            newRotation = Mathf.MoveTowardsAngle(rotation, lean, RotateBackSpeed * Evaluate(Settings.R_rotateBackCurve, flightControlled.Input_NoPressTime, 1) * Time.deltaTime);
        }

        newRotation = Mathf.DeltaAngle(0, newRotation);
        CountSalto(Mathf.DeltaAngle(rotation, newRotation));

        rb.rotation = newRotation;
        rb.angularVelocity = 0;
        flightControlled.NewRotation = newRotation;
    }

    //a salto is a full turn one way; turning back starts the count again
    void CountSalto(float delta)
    {
        if (delta * saltoAngle < 0)
            saltoAngle = 0;

        saltoAngle += delta;

        if (Mathf.Abs(saltoAngle) >= 360)
        {
            saltoAngle -= 360 * Mathf.Sign(saltoAngle);
            flightControlled.SaltoCounter++;
            flightControlled.IsDoingSalto = true;
            saltoTimer = Settings.O_SaltoTime;
            GameManager.gameManager.activeFlightData.SaltosMade++;
        }
    }

    public void AddForce()
    {
        if (!IsFlying())
            return;

        ISpecial special = flightControlled.characterSpecial;
        if (IsPressed() && !(special != null && special.IsOn && special.TakeForceControl))
        {
            Vector2 input = new Vector2(flightControlled.UpForce ? 0 : flightControlled.CharacterDirection.x * Settings.S_inputforce_X, Settings.S_inputforce_Y);
            Vector2 absolute = input * Settings.F_absoluteForceIntensity;
            Vector2 relative = (Vector2)(Quaternion.Euler(0, 0, rb.rotation) * input) * Settings.F_RelativeForceIntensity;
            Vector2 force = Vector2.zero;

            if (Settings.F_UseAbsoluteForce && Settings.F_UseRelativeForce && Settings.UseBlendRelativeToAbsolute)
            {
                float t = Settings.BlendRelativeToAbsoluteTime > 0 ? flightControlled.Input_PressTime / Settings.BlendRelativeToAbsoluteTime : 1;
                force = Vector2.Lerp(relative, absolute, Evaluate(Settings.BlendRelativeToAbsoluteCurve, t, Mathf.Clamp01(t)));
            }
            else
            {
                if (Settings.F_UseAbsoluteForce)
                    force += absolute;
                if (Settings.F_UseRelativeForce)
                    force += relative;
            }

            rb.AddForce(force, ForceMode2D.Force);
        }

        Vector2 velocity = rb.velocity;
        if (velocity.sqrMagnitude > Settings.F_MaxVelocity)
            velocity = velocity.normalized * Mathf.Sqrt(Settings.F_MaxVelocity);
        if (velocity.y < 0 && velocity.y * velocity.y > Settings.P_DropSpeed)
            velocity.y = -Mathf.Sqrt(Settings.P_DropSpeed);
        rb.velocity = velocity;
    }

    public void BounceForce(Vector2 force)
    {
        rb.velocity = Vector2.zero;
        rb.AddForce(force, ForceMode2D.Impulse);
    }

    //faces the model the way FlightControlled now flies (the model looks left at scale x 1) and
    //mirrors its lean, so a forward lean stays forward
    public void FlipDirection()
    {
        float dir = flightControlled.CharacterDirection.x;
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(-dir * Mathf.Abs(scale.x), scale.y, scale.z);

        if (dir != facing)
        {
            facing = dir;
            saltoAngle = 0;
            if (rb != null)
                rb.rotation = -rb.rotation;
        }
    }

    public float GetRotationValue()
    {
        return Mathf.Repeat(rb != null ? rb.rotation : transform.eulerAngles.z, 360f);
    }

    //flies the pilot straight to the location, leaving out the input until it is there
    public void FlyToLocation(Vector3 location)
    {
        if (flyTo != null)
            StopCoroutine(flyTo);
        flyTo = StartCoroutine(FlyTo(location));
    }

    IEnumerator FlyTo(Vector3 location)
    {
        while (Vector2.Distance(rb.position, location) > 0.01f)
        {
            rb.velocity = Vector2.zero;
            rb.position = Vector2.MoveTowards(rb.position, location, FlyToSpeed * Time.deltaTime);
            yield return null;
        }
        flyTo = null;
    }
}
