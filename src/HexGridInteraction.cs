/*
 * Turns single-touch EasyTouch taps on Player-tagged objects into character selection with camera
 * focus. Selection lives in static fields shared by every instance, and the lowercase instance
 * methods only forward to the static ones. SelectCharacter drops a different previous character,
 * stores the new one's ID and data in PersistantData, sets FollowCharacter, then moves and zooms
 * the camera target. DeselectCharacter clears follow, stops the zoom and disables the play button.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;


public class HexGridInteraction : MonoBehaviour {
    public GameObject _cameraTarget;
    private GameObject _objectToSpawn;
    public static GameObject SelectedObject;
    public static GameObject currentCharacter;
    public static bool FollowCharacter = false;
    private Vector3 previousCameraTargetPosition = Vector3.zero;
    private static CharacterMenu charMenu;
    private static bool Dragging = false;


    void Awake() {
        DeselectAll();
    }

    public static void DeselectAll(){
        Globals.SoftLock = false;
    }
    public void deselectAll(){
        DeselectAll();
    }
    public void SelectPosition(Gesture gesture)
    {
        // Depth from the camera to the camera target along z, used as the distance at which the
        // touch point is projected into the world.
        float dist = _cameraTarget.transform.position.z - Camera.main.transform.position.z;
        Vector3 pos = gesture.GetTouchToWorldPoint(dist);
        //for one touch events
        if (gesture.touchCount == 1)
        {
            if(gesture.pickedObject)
            {
                if(gesture.pickedObject.tag == "Player"){
                    // A new or different character is selected; tapping the character already held
                    // only refocuses the camera below.
                    if(currentCharacter == null || (currentCharacter && gesture.pickedObject != currentCharacter)){
                        SelectCharacter(gesture.pickedObject);
                    }
                    else if(currentCharacter && gesture.pickedObject == currentCharacter){
                        ReSelectCurrentCharacter();
                    }
                }
            }
        }
    }
    
    public void SelectChar(GameObject character){
        SelectCharacter(character);
    }
    public static void SelectCharacter(GameObject characterToSelect){
        // The previous character is deselected only when it differs from the new one. Passing null
        // deselects it and leaves currentCharacter null.
        if (currentCharacter && characterToSelect != currentCharacter) {
            DeselectCharacter();
        }
        currentCharacter = characterToSelect;
        
        if (!currentCharacter){
            //no character selected
            return;
        }
        // The Character component is searched for under the picked object's parent, so the
        // selected object must have a parent holding a Character somewhere below it.
        Character character = currentCharacter.transform.parent.GetComponentInChildren<Character>();
        character.SelectCharacter();
        
        PersistantData.selectedPipID = character.ID;
        PersistantData.selectedPip = character.pipData;
        Follow_Character();
        CameraTargetReceiver.CameraTarget.MoveToCharacter(currentCharacter);
        CameraTargetReceiver.CameraTarget.ZoomTocharacter();
        // The play button is only enabled when lmc exists.
        if(Globals.GameGlobals.lmc){
            Globals.GameGlobals.lmc.EnablePlayButton();
        }
        Globals.SoftLock = false;
    }
    /// <summary>
    /// Refocuses the camera on the held character without changing any selection state.
    /// </summary>
    public void ReSelectCurrentCharacter(){
        CameraTargetReceiver.CameraTarget.MoveToCharacter(currentCharacter);
        CameraTargetReceiver.CameraTarget.ZoomTocharacter();
    }
    public static void Follow_Character(){
        if (currentCharacter){
            FollowCharacter = true;
        }
    }
    public void followCharacter(){
        if (currentCharacter){
            FollowCharacter = true;
        }
    }
    /// <summary>
    /// Clears follow, stops the zoom only if a camera target exists, and disables the play button.
    /// PersistantData keeps the last selected ID and data.
    /// </summary>
    public static void DeselectCharacter(){
        FollowCharacter = false;
        if(CameraTargetReceiver.CameraTarget){
            CameraTargetReceiver.CameraTarget.StopZoom();
        }
        currentCharacter = null;
        Globals.SoftLock = false;
        if(Globals.GameGlobals.lmc){
            Globals.GameGlobals.lmc.DisablePlayButton();
        }
    }
}
