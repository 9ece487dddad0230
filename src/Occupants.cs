/*
 * Tracks which characters occupy a building, up to Max_Occupants, with a matching list of place
 * objects that occupants move to by index. Placement goes through ConfirmPlacement, which opens a
 * modal panel. If there is room it asks to add the character, if the building is full and
 * replaceable it asks to replace the first occupant, and otherwise it shows a busy notice. Adding
 * and removing send OccupantAdded and OccupantLeft messages to the other components on this
 * GameObject, and no receiver is required.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

public class Occupants : MonoBehaviour {

    private bool isFull = false;

    private List<Character> occupants = new List<Character>();
    [SerializeField]
    private List<GameObject> places = new List<GameObject>();
    public bool isReplacable = false;
    public int Max_Occupants = 1;

    public string Currently_Full = "The sign reads: \n's busy, check back later!";
    public string Replace_Occupant = "Are you sure you want to replace ";
    public string Place_Character = " to start gathering?";

    public bool IsFull() {
        // For example, with Max_Occupants of 1 a single occupant already makes the building full.
        if(occupants.Count >= Max_Occupants) {
            return true;
        }
        return false;
    }

    public GameObject WhereToGo(Character _character) {

        int index = occupants.IndexOf(_character);
        if (index != -1) {
            // The occupant's list position picks the place, so the first occupant goes to the
            // first place.
            return places[index];
        }
        return null;
    }

    public bool AddOccupant(Character _character) {

        // Duplicates are ignored and the result is always true. Capacity is not checked here, so
        // the full check is left to ConfirmPlacement.
        if (!occupants.Contains(_character))
        {
            occupants.Add(_character);
            SendMessage("OccupantAdded", _character, SendMessageOptions.DontRequireReceiver);
        }

        return true;
    }

    public Character GetOccupant() {
        if(occupants.Count > 0) {
            return occupants[0];
        }

        return null;
    }

    public void DeleteOccupant(Character _character) {
        if (occupants.Contains(_character))
        {
            occupants.Remove(_character);
        }
    }

    public bool RemoveOccupant(Character _character) {

        // The message is sent before the character is deleted, so receivers still find the leaving
        // character in the list.
        SendMessage("OccupantLeft", _character, SendMessageOptions.DontRequireReceiver);
        DeleteOccupant(_character);

        return true;
    }

    public void ReplaceOccupant(Character _character) {
        if (!occupants.Contains(_character))
        {
            // The first occupant is the one replaced. This needs at least one occupant, which
            // ConfirmPlacement guarantees by calling this only when the building is full.
            RemoveOccupant(occupants[0]);
            AddOccupant(_character);
        }
    }

    public void PlaceOccupant(Character _character)
    {     
        ConfirmPlacement(_character);
    }

    public List<Character> CurrentOccupants
    {
        get
        {
            // The property returns the live list rather than a copy, so callers that modify it
            // change the occupancy directly.
            return occupants;
        }

        set
        {
            occupants = value;
        }
    }

    public GameObject GetPlace(string _type) {
        GameObject place = null;
        foreach(var item in places) {
            // No break is used, so if several places share a name the last match is returned, and
            // null is returned if none match.
            if(item.name == _type) {
                place = item;
            }
        }
        return place;
    }

    void ConfirmPlacement(Character _character) {
        if(IsFull()) {
            //throw message saying its currently full
            if(!isReplacable) {
                
                EventButtonDetails closePanel = new EventButtonDetails()
                {
                    action = () => {
                        HexGridInteraction.DeselectAll();
                    }
                };


                ModalConfirmPanel panel = ModalConfirmPanel.Instance();
                // The busy notice has a single button that only deselects the grid.
                panel.NewChoice(closePanel, Currently_Full);
                return;
            } else {
                //ask if to replace the character
                string text = Replace_Occupant + occupants[0].pipData.name;
                ModalConfirmPanel confirmPanel = ModalConfirmPanel.Instance();

                //Char is selected
                EventButtonDetails yesButton = new EventButtonDetails()
                {
                    action = () => {
                        ReplaceOccupant(_character);
                        confirmPanel.ClosePanel();
                    }
                };

                //Deselect all
                EventButtonDetails noButton = new EventButtonDetails()
                {
                    action = () => {
                        HexGridInteraction.DeselectAll();
                    }
                };



                confirmPanel.NewChoice(yesButton, noButton, text);
            }
        } else {

            // The placement prompt is the character's name followed by Place_Character, as in
            // "Name to start gathering?".
            string text = _character.pipData.name + Place_Character;

            ModalConfirmPanel confirmPanel = ModalConfirmPanel.Instance();

            //Char is selected
            EventButtonDetails yesButton = new EventButtonDetails()
            {
                action = () => {
                    AddOccupant(_character);
                    confirmPanel.ClosePanel();
                }
            };

            //Deselect all
            EventButtonDetails noButton = new EventButtonDetails()
            {
                action = () => {
                    HexGridInteraction.DeselectAll();
                }
            };



            confirmPanel.NewChoice(yesButton, noButton, text);
        }
    }

    public void ClearOccupants() {
        // A copy is iterated because RemoveOccupant removes from the list itself, and changing a
        // list during foreach would throw.
        foreach(var character in new List<Character>(CurrentOccupants)) {
            RemoveOccupant(character);
        }
        CurrentOccupants.Clear();
    }
}
