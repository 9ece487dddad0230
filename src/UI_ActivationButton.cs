/*
 * The button a robot's activation item shows. It takes the robot's colour, fills up while the
 * player stays on it (SetTriggerAmount, 0..1) and shows its pressed look once the robot is
 * activated; Triggered presses it with a punch.
 */
using DG.Tweening;
using UnityEngine;

public class UI_ActivationButton : MonoBehaviour
{
    public SpriteRenderer buttonSprite;
    public Transform fill;
    public GameObject pressedState;
    public GameObject releasedState;

    public bool IsPressed;
    public float TriggerAmount;

    public void SetColor(Color _color)
    {
        buttonSprite.color = _color;
    }

    public void SetPressed(bool _pressed)
    {
        IsPressed = _pressed;
        pressedState.SetActive(_pressed);
        releasedState.SetActive(!_pressed);
        SetTriggerAmount(_pressed ? 1f : 0f);
    }

    public void SetTriggerAmount(float _amount)
    {
        TriggerAmount = Mathf.Clamp01(_amount);
        fill.localScale = new Vector3(TriggerAmount, TriggerAmount, 1f);
    }

    public void Triggered()
    {
        SetPressed(true);
        transform.DOKill(true);
        transform.DOPunchScale(new Vector3(0.25f, 0.25f, 0f), 0.3f, 10, 1f);
    }
}
