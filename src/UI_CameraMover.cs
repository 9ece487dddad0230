/*
 * Moves the ProCamera2D camera to a numbered room by passing that index to its rooms extension.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class UI_CameraMover : MonoBehaviour
{
    public Camera targetCamera;
    public GameObject target1;
    public GameObject target2;

    public ProCamera2DRooms cameraRooms;

    public void GoToTarget(int nr)
    {
        cameraRooms.EnterRoom(nr);
    }
}
