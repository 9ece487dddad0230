/*
 * Sits on the object the town camera looks at (CameraTarget). MoveToCharacter makes it glide to
 * the picked pilot and keep following it while HexGridInteraction.FollowCharacter is on;
 * ZoomTocharacter zooms the main camera in, StopZoom zooms back out to the size it started with.
 */
using UnityEngine;

public class CameraTargetReceiver : MonoBehaviour {
    public static CameraTargetReceiver CameraTarget;

    public float moveSpeed = 20f;
    public float zoomSize = 3f;
    public float zoomSpeed = 4f;

    private GameObject character;
    private float normalSize = 5f;
    private bool zooming = false;

    void Awake() {
        CameraTarget = this;
        if (Camera.main) {
            normalSize = Camera.main.orthographicSize;
        }
    }

    public void MoveToCharacter(GameObject _character) {
        character = _character;
    }

    public void ZoomTocharacter() {
        zooming = true;
    }

    public void StopZoom() {
        zooming = false;
    }

    void Update() {
        if (character && HexGridInteraction.FollowCharacter) {
            Vector3 target = character.transform.position;
            target.z = transform.position.z;
            transform.position = Vector3.MoveTowards(transform.position, target, moveSpeed * Time.deltaTime);
        }
        if (Camera.main) {
            Camera.main.orthographicSize = Mathf.MoveTowards(Camera.main.orthographicSize, zooming ? zoomSize : normalSize, zoomSpeed * Time.deltaTime);
        }
    }
}
