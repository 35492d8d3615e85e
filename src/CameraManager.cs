/*
 * Switches the scene's cameras between a menu layout and two in-game layouts. SetMode records the
 * mode and can re-find the player camera. It then turns the score marker, parallax and player
 * cameras on or off, and decides whether the UI camera draws first or overlays the game. The
 * player camera is found at runtime by searching for a PlayerCamera component, while the other
 * cameras are assigned in the inspector.
 */
using UnityEngine;

public class CameraManager : MonoSingleton<CameraManager>
{
    [SerializeField]
    private Camera _parallaxCamera;
    public Camera ParallaxCamera
    {
        get
        {
            return _parallaxCamera;
        }
    }

    [SerializeField]
    private Camera _playerCamera;
    
    [SerializeField]
    private Camera _scoreMarkerCamera;

    [SerializeField]
    private Camera _uiCamera;
    public Camera UICamera
    {
        get
        {
            return _uiCamera;
        }
    }

    [SerializeField]
    private Camera _popupCamera;
    public Camera PlayerCamera
    {
        get
        {
            return _playerCamera;
        }
    }

    public Camera PopupCamera 
    {
        get 
        {
            return _popupCamera;
        }
    }

    /// <summary>
    /// Written only by SetMode, so it holds the last mode requested even if the player camera was
    /// missing at the time.
    /// </summary>
    public CameraMode Mode { get; private set; }

    public void SetMode(CameraMode mode, bool needToUpdateCamera = false)
    {
        Mode = mode;

        // A null cached camera forces a search, so a player camera spawned after OnAwake is picked
        // up on the next mode change even when needToUpdateCamera is false.
        if (needToUpdateCamera || _playerCamera == null)
        {
            UpdatePlayerCamera();
        }

        if (mode == CameraMode.UI)
        {
            SetUICameraAsMain();
            _scoreMarkerCamera.gameObject.SetActive(false);
            _parallaxCamera.gameObject.SetActive(false);
            DisablePlayerCamera();
        }
        else if (mode == CameraMode.InGameParallax)
        {
            SetUICameraAsOverlay();
            _scoreMarkerCamera.gameObject.SetActive(true);
            _parallaxCamera.gameObject.SetActive(true);

            // When no PlayerCamera was found, the in-game modes still switch the other cameras but
            // skip the player camera and the score marker target.
            if (_playerCamera != null)
            {
                // False because the parallax camera is active here: the player camera clears only
                // depth, keeping the color already drawn by cameras rendered before it.
                EnablePlayerCamera(false);
                _scoreMarkerCamera.GetComponent<ScoreMarkerCamera>().TraceTarget = _playerCamera.transform;
            }
        }
        else if (mode == CameraMode.InGameNoParallax)
        {
            SetUICameraAsOverlay();
            _scoreMarkerCamera.gameObject.SetActive(true);
            _parallaxCamera.gameObject.SetActive(false);

            if (_playerCamera != null)
            {
                // True because parallax is off, so the player camera clears to its own background
                // color.
                EnablePlayerCamera(true);
                _scoreMarkerCamera.GetComponent<ScoreMarkerCamera>().TraceTarget = _playerCamera.transform;
            }
        }
    }

    protected override void OnAwake() 
    {
        UpdatePlayerCamera();
    }

    private void SetUICameraAsMain()
    {
        // Color clearing and the enabled AudioListener make the UI camera the base image and the
        // listening camera while in UI mode.
        _uiCamera.clearFlags = CameraClearFlags.Color;

        _uiCamera.GetComponent<AudioListener>().enabled = true;

        _uiCamera.orthographicSize = 10f;
    }

    private void SetUICameraAsOverlay()
    {
        // Depth-only clearing lets the UI draw over the game cameras' image, and its AudioListener
        // is switched off for the in-game modes.
        _uiCamera.clearFlags = CameraClearFlags.Depth;
        _uiCamera.GetComponent<AudioListener>().enabled = false;
        _uiCamera.orthographicSize = 10f;
    }

    private void DisablePlayerCamera()
    {
        if (_playerCamera != null)
        {
            _playerCamera.gameObject.SetActive(false);
        }
    }

    private void EnablePlayerCamera(bool isFirstCamera)
    {
        if (_playerCamera != null)
        {
            _playerCamera.gameObject.SetActive(true);
            if (isFirstCamera)
            {
                _playerCamera.clearFlags = CameraClearFlags.Color;
            }
            else
            {
                _playerCamera.clearFlags = CameraClearFlags.Depth;
            }
        }
    }

    private void UpdatePlayerCamera()
    {
        var playerCamera = UnityEngine.Object.FindObjectOfType(typeof(PlayerCamera)) as PlayerCamera;
        // If no PlayerCamera exists, the previous reference is kept, which may still be null.
        if (playerCamera != null)
        {
            _playerCamera = playerCamera.camera;
        }
    }
}
