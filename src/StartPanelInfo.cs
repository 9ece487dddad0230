/*
 * Fills the start panel's name, flight type and special text fields from a selected character's
 * info, and can animate a background brush in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StartPanelInfo : MonoBehaviour {
    public Text nameField;
    public Text flightTypeField;
    public Text specialTypeField;

    public Text goal1Field;
    public Text goal2Field;
    public Text goal3Field;

    public GameObject BackBrush;

    private FlightControlled selectedCharacter;

    public void FillFields(FlightControlled _selectedCharacter) {
        selectedCharacter = _selectedCharacter;

        nameField.text = selectedCharacter.characterInfo.CharacterName;
        flightTypeField.text = selectedCharacter.characterInfo.Description;
        specialTypeField.text = selectedCharacter.characterInfo.Special;
    }
    private void EnableBackground()
    {
        // From() starts each tween at the given value and moves it back to the current one, so the
        // brush slides in from local x 500 over 0.35 s while its x scale grows from 0 over 0.15 s.
        BackBrush.transform.DOLocalMoveX(500, 0.35f).From();
        BackBrush.transform.DOScaleX(0, 0.15f).From();
    }
}
