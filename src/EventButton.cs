/*
 * Bundles a button label and click action passed to UI_Confirm.Confirm.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventButton
{
    public string buttonTitle;
    public GameObject referenceObject;
    public UnityEngine.Events.UnityAction action;
    public bool Deactivated;
}
