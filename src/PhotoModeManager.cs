/*
 * Runs photo mode: it toggles a free-camera panel, captures the screen to a PNG, shows the result,
 * and offers sharing. OpenPhotoPanel hides gameplay UI, saves the camera pose, and switches
 * ProCamera2D to bounded pan and zoom. TakePhoto hides UI, and a coroutine chain then captures the
 * frame, saves it, flashes, animates the preview, and opens the share panel. Each share button
 * hands the captured texture to UM_ShareUtility and goes through ContinueGame to ClosePhotoPanel.
 * That method restores the camera, UI, game state and time scale. tex is shared between capture,
 * preview and sharing.
 */
using DG.Tweening;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

public class PhotoModeManager : MonoBehaviour
{
    public delegate void PhotoTaken();
    public event PhotoTaken OnPhotoTaken;

    /// <summary>
    /// Most recent capture, replaced on every photo and passed to the share calls.
    /// </summary>
    Texture2D tex;
    byte[] fileData;
    /// <summary>
    /// Next file index to try. The save loop moves it past any existing file, so earlier photos are
    /// not overwritten.
    /// </summary>
    int count = 0;
    /// <summary>
    /// Tracks whether the panel is open, so PhotoMenuOnOff knows which way to toggle.
    /// </summary>
    bool IsActive = false;

    public GameObject photoPanel;

    public GameObject photoButtom;
    public Image Flash;
    public Image PhotoResult;
    public Image WaterMark;
    public Camera MainCamera;

    public GameObject SharingPanel;
    public GameObject TakePhotoButton;

    Vector3 CameraOriginalPosition;
    float CameraOriginalFov;

    public GameObject CameraTriggerObject;

    public string sharingText = "#PippiPilots";



    /// <summary>
    /// Starts with every photo-only overlay hidden, so nothing shows before the mode is opened.
    /// </summary>
    void Awake()
    {
        Flash.gameObject.SetActive(false);
        PhotoResult.gameObject.SetActive(false);
        photoButtom.SetActive(false);
        SharingPanel.SetActive(false);

        SetCameraTriggerObject(false);

        WaterMark.gameObject.SetActive(false);
    }

    public void PhotoMenuOnOff()
    {
        if (IsActive)
        {
            ClosePhotoPanel();
        }
        else
        {
            OpenPhotoPanel();
        }
    }

    void OpenPhotoPanel()
    {
        SetCameraTriggerObject(true);

        GameManager.gameManager.gameUI.GamePanel.SetActive(false);
        GameManager.gameManager.gameUI.PhotoPanel.SetActive(true);

        GameManager.gameManager.gameUI.CurrencyPanel.SetActive(false);
        GameManager.gameManager.gameUI.PauseButton.SetActive(false);

        TakePhotoButton.SetActive(true);
        WaterMark.gameObject.SetActive(false);
        photoButtom.SetActive(false);

        SharingPanel.SetActive(false);
        // Collapses the share panel vertically so OpenSharePanel's DOScaleY(1) can grow it back.
        SharingPanel.transform.localScale = new Vector3(1, 0, 1);

        Flash.gameObject.SetActive(false);
        PhotoResult.gameObject.SetActive(false);

        float cameraZoomMultiplier = 50;
        IsActive = true;

        GameManager.gameManager.SetGameState(GameManager.GameStates.PhotoMode);

        SetCameraMode_PhotoMode();
    }

    /// <summary>
    /// Must run before any pan or zoom, because ClosePhotoPanel later restores the position and FOV
    /// captured here.
    /// </summary>
    void SetCameraMode_PhotoMode()
    {
        CameraOriginalPosition = Camera.main.transform.position;
        CameraOriginalFov = Camera.main.fieldOfView;

        // Zero influence stops the camera following its first target, so the player can pan
        // freely.
        ProCamera2D.Instance.CameraTargets[0].TargetInfluence = 0;
        ProCamera2D.Instance.DisableTriggers = true;

        // An orthographic camera is measured at a fixed depth of 10, and a perspective camera at
        // its absolute local z.
        Vector2 cameraSize = Camera.main.orthographic ? Utils.GetScreenSizeInWorldCoords(Camera.main, 10) : Utils.GetScreenSizeInWorldCoords(Camera.main, Mathf.Abs(Camera.main.transform.localPosition.z));
        Camera.main.GetComponent<ProCamera2DPanAndZoom>().enabled = true;
        // Limits panning to 0.75 of a screen around the target. For a 20×10 view with the target
        // at (5,0), x stays in -10..20 and y in -7.5..7.5.
        Camera.main.GetComponent<ProCamera2DNumericBoundaries>().Settings = new NumericBoundariesSettings
        {
            UseNumericBoundaries = true,
            UseBottomBoundary = true,
            BottomBoundary = ProCamera2D.Instance.CameraTargets[0].TargetTransform.position.y - (cameraSize.y * .75f),
            UseTopBoundary = true,
            TopBoundary = ProCamera2D.Instance.CameraTargets[0].TargetTransform.position.y + (cameraSize.y * .75f),
            UseLeftBoundary = true,
            LeftBoundary = ProCamera2D.Instance.CameraTargets[0].TargetTransform.position.x - (cameraSize.x * .75f),
            UseRightBoundary = true,
            RightBoundary = ProCamera2D.Instance.CameraTargets[0].TargetTransform.position.x + (cameraSize.x * .75f)
        };
    }

    public void ContinueGame()
    {
        Time.timeScale = 1;
        ClosePhotoPanel();
    }

    /// <summary>
    /// Reverses OpenPhotoPanel and also resets the capture visuals, so the next opening starts
    /// clean.
    /// </summary>
    void ClosePhotoPanel()
    {
        SetCameraTriggerObject(false);
        GameManager.gameManager.TookPhoto = false;

        ProCamera2D.Instance.CameraTargets[0].TargetInfluence = 1;
        Camera.main.transform.DOMove(CameraOriginalPosition, 0.25f);
        // Zoom takes a relative amount, so passing the difference from the current FOV returns the
        // camera to the saved one.
        ProCamera2D.Instance.Zoom(CameraOriginalFov - Camera.main.fieldOfView, 0.25f);

        // The 0.3 s delay outlasts the 0.25 s move and zoom tweens, so triggers and Flight state
        // come back only once the camera is home.
        Invoke("EnableTriggers", 0.3f);

        GameManager.gameManager.gameUI.GamePanel.SetActive(true);
        GameManager.gameManager.gameUI.PhotoPanel.SetActive(false);

        GameManager.gameManager.gameUI.CurrencyPanel.SetActive(true);
        GameManager.gameManager.gameUI.PauseButton.SetActive(true);

        photoButtom.SetActive(true);

        Flash.gameObject.SetActive(false);
        PhotoResult.gameObject.SetActive(false);
        PhotoResult.rectTransform.localScale = Vector3.one;

        SharingPanel.SetActive(false);
        SharingPanel.transform.localScale = new Vector3(1, 0, 1);

        IsActive = false;
        Camera.main.GetComponent<ProCamera2DPanAndZoom>().enabled = false;
        Camera.main.GetComponent<ProCamera2DNumericBoundaries>().Settings = new NumericBoundariesSettings { UseNumericBoundaries = false };

        Time.timeScale = 1;
        GameManager.gameManager.UnpauseGame();
    }

    void EnableTriggers()
    {        
        ProCamera2D.Instance.DisableTriggers = false;
        GameManager.gameManager.SetGameState(GameManager.GameStates.Flight);
    }

    /// <summary>
    /// The watermark is shown and the photo panel hidden before the capture starts, so the
    /// screenshot has the watermark and no controls.
    /// </summary>
    public void TakePhoto()
    {
        WaterMark.gameObject.SetActive(true);
        
        GameManager.gameManager.TookPhoto = true;
        photoButtom.SetActive(false);

        GameManager.gameManager.gameUI.PhotoPanel.SetActive(false);

        StartCoroutine(ScreenshotEncode());

        if (OnPhotoTaken != null)
            OnPhotoTaken();

    }

    /// <summary>
    /// Destroys the previous texture before allocating a new one, so repeated photos do not pile up
    /// textures.
    /// </summary>
    IEnumerator ScreenshotEncode()
    {
        DestroyObject(tex);
        // ReadPixels must wait until the frame is fully rendered, or it reads an incomplete
        // buffer.
        yield return new WaitForEndOfFrame();
        tex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();

        Flash.gameObject.SetActive(true);
        Flash.color = Color.white;

        // Lets one frame draw the white flash before the slower PNG encode and file write.
        yield return null;
        byte[] bytes = tex.EncodeToPNG();

        while (File.Exists(Application.persistentDataPath + "/PippiPilots-" + count + ".png")) count++;
        File.WriteAllBytes(Application.persistentDataPath + "/PippiPilots-" + count + ".png", bytes);
        count++;

        yield return null;

        StartCoroutine(StartShowPhoto());       
    }

    IEnumerator StartShowPhoto()
    {
        // Fade Flash Effect After 1 Frame And Water Mark
        Flash.DOFade(0, 0.75f);
        WaterMark.gameObject.SetActive(false);

        // Builds a full-size sprite, centre pivot, 100 pixels per unit, from the captured texture
        // for the preview image.
        Rect rec = new Rect(0, 0, tex.width, tex.height);
        Sprite photo = Sprite.Create(tex, rec, new Vector2(0.5f, 0.5f), 100);

        yield return new WaitForSeconds(0.05f);

        GameManager.gameManager.gameUI.PhotoPanel.SetActive(true);
        TakePhotoButton.SetActive(false);

        PhotoResult.sprite = photo;
        PhotoResult.gameObject.SetActive(true);

        // Shrinks the preview to 75% and tilts it 4 degrees over 0.25 s, as a print-style effect.
        PhotoResult.rectTransform.DOScale(0.75f, 0.25f);

        PhotoResult.rectTransform.DORotate(new Vector3(0, 0, 4), 0.25f);

        // The preview stays alone for one second before the share options appear.
        yield return new WaitForSeconds(1);
        OpenSharePanel();
    }

    void SetCameraTriggerObject(bool isOn)
    {
    }
     
    void OpenSharePanel()
    {
        SharingPanel.SetActive(true);
        SharingPanel.transform.DOScaleY(1, 0.25f);
    }

    /// <summary>
    /// Each share method passes the same tex and caption, then closes photo mode through
    /// ContinueGame.
    /// </summary>
    public void ShareToTwitter()
    {
        UM_ShareUtility.TwitterShare(sharingText, tex);
        ContinueGame();
    }

    public void ShareToFacebook()
    {
        UM_ShareUtility.FacebookShare(sharingText, tex);
        ContinueGame();
    }

    public void ShareToInstagram()
    {
        UM_ShareUtility.InstagramShare(sharingText, tex);
        ContinueGame();
    }

    public void ShareToWhatsapp()
    {
        UM_ShareUtility.WhatsappShare(sharingText, tex);
        ContinueGame();
    }
}
