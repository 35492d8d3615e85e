/*
 * Settings panel. Each time it is enabled, it loads the toggle states from Settings and the debug
 * flag, subscribes its handlers and plays an opening scale animation. OnDisable removes the same
 * handlers, so reopening does not stack subscriptions. Toggle handlers write their new state
 * straight back to Settings. The server sync actions require login; otherwise the window hides and
 * opens the login window. Start right-aligns the more-apps button and shows the version.
 */
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;

public class SettingsWindow : MonoBehaviour {
    [SerializeField]
    HomeScreen _homeScreen = null;
    [SerializeField]
    CreditWindow _creditWindow = null;
    [SerializeField]
    tk2dUIItem _backButton = null;
    [SerializeField]
    tk2dUITweenItem _aboutButton = null;
    [SerializeField]
    tk2dUIToggleButton _musicToggleButton = null;
    [SerializeField]
    tk2dUIToggleButton _sfxToggleButton = null;
    [SerializeField]
    tk2dUIToggleButton _tutorialToggleButton = null;
    [SerializeField]
    tk2dUIToggleButton _doubleButtonControlToggleButton = null;
    [SerializeField]
    tk2dUIToggleButton _screenTouchControlToggleButton = null;
    [SerializeField]
    tk2dUIToggleButton _debugToggleButton = null;
    [SerializeField]
    tk2dUIItem _sendDataToServer = null;
    [SerializeField]
    tk2dUIItem _fetchDataFromServer = null;
	[SerializeField]
	TextMesh _qqGroupInfo= null;
    [SerializeField]
    GameObject _debugButtonGroup = null;
    [SerializeField]
    tk2dUIToggleButtonGroup _buttonsControlButtonGroup = null;
    [SerializeField]
    LoginWindow _loginWindow = null;
    [SerializeField]
    tk2dUIItem _moreAppsButton = null;
    [SerializeField]
    TextMesh _versionNumber = null;
    [SerializeField]
    Transform _parentTransform;
    public void Show() { gameObject.SetActive(true); }

    public void Hide() { gameObject.SetActive(false); }

    void Start() {
        float cameraHalfWidth = Garlalor.Utils.CameraUtil.GetCameraHalfWidth(MonoSingleton<CameraManager>.Instance.UICamera);
        // Right-aligns the button: x is the camera half width, minus half the collider width,
        // minus a 0.1 margin. For example, a half width of 5 and a button width of 2 gives x =
        // 3.9.
        _moreAppsButton.transform.SetLocalPositionX(cameraHalfWidth - _moreAppsButton.collider.bounds.size.x/2 - 0.1f);
        
        // When the window first starts, the music setting is overwritten with the value reported
        // by the Android billing instance.
        Settings.IsMusicEnabled = CmBillingAndroid.Instance.IsMusicEnabled();

        _versionNumber.text = "版本号: " + PlatformSetting.Instance.BundleVersion;
    }

    void OnEnable() {
        // The debug button group is visible only when the platform settings mark a debug version.
        _debugButtonGroup.SetActive(MonoSingleton<Preload>.Instance.PlatformSetting.IsDebugVersion);
        _musicToggleButton.IsOn = Settings.IsMusicEnabled;
        _sfxToggleButton.IsOn = Settings.IsSoundEffectEnabled;
        _tutorialToggleButton.IsOn = Settings.IsTutorialEnabled;
        // Both control modes live in one group: double-button is selected when
        // IsButtonControlEnabled is true, screen-touch otherwise.
        _buttonsControlButtonGroup.SelectedToggleButton = Settings.IsButtonControlEnabled ? _doubleButtonControlToggleButton : _screenTouchControlToggleButton;
        _debugToggleButton.IsOn = MonoSingleton<Preload>.Instance.IsDebugOn;

        // Each subscription here has a matching removal in OnDisable; adding one without the other
        // would make a handler fire several times after reopening.
        _aboutButton.uiItem.OnClick += ShowCreditWindow;
        _backButton.OnClick += HideSettingsWindow;
        _musicToggleButton.OnToggle += OnMusicToggled;
        _sfxToggleButton.OnToggle += OnSfxToggled;
        _tutorialToggleButton.OnToggle += OnTutorialToggled;
        _buttonsControlButtonGroup.OnChange += ButtonsControlButtonGroup_OnChange;
        _debugToggleButton.OnToggle += OnDebugToggled;
        _moreAppsButton.OnClick += ShowMoreApps;

        // Opens by growing the y-scale from 0 to 1 over 0.2 s.
        _parentTransform.localScale = new Vector3(1f, 0f, 1f);
        _parentTransform.scaleTo(0.2f, 1f);

        // Both server buttons are hidden on each enable, although their click handlers are still
        // subscribed below.
        _fetchDataFromServer.gameObject.SetActive(false);
        _sendDataToServer.gameObject.SetActive(false);
        _sendDataToServer.OnClick += ConfirmToSendDataToServer;
        _fetchDataFromServer.OnClick += ConfirmToFetchDataFromServer;

        _qqGroupInfo.gameObject.SetActive(true);
    }

    void OnDisable() {
        _aboutButton.uiItem.OnClick -= ShowCreditWindow;
        _backButton.OnClick -= HideSettingsWindow;
        _musicToggleButton.OnToggle -= OnMusicToggled;
        _sfxToggleButton.OnToggle -= OnSfxToggled;
        _tutorialToggleButton.OnToggle -= OnTutorialToggled;
        _buttonsControlButtonGroup.OnChange -= ButtonsControlButtonGroup_OnChange;
        _debugToggleButton.OnToggle -= OnDebugToggled;
        _moreAppsButton.OnClick -= ShowMoreApps;

        _sendDataToServer.OnClick -= ConfirmToSendDataToServer;
        _fetchDataFromServer.OnClick -= ConfirmToFetchDataFromServer;
    }

    void ShowCreditWindow() {
        Hide();
        _creditWindow.Show();
    }

    void HideSettingsWindow() {
        // Back hides this window and returns to the home screen.
        Hide();
        _homeScreen.Show();
    }

    void ShowLeaderBoardUI() {
        SocialAdapter.ShowLeaderboardUI();
    }

    void OnMusicToggled(tk2dUIToggleButton toggle) {
        Settings.IsMusicEnabled = toggle.IsOn;
    }

    void OnSfxToggled(tk2dUIToggleButton toggle) {
        Settings.IsSoundEffectEnabled = toggle.IsOn;
    }

    void OnTutorialToggled(tk2dUIToggleButton toggle) {
        Settings.IsTutorialEnabled = toggle.IsOn;
    }

    void OnbuttonsControlToggled(tk2dUIToggleButton toggle) {
        Settings.IsButtonControlEnabled = toggle.IsOn;
    }

    void ButtonsControlButtonGroup_OnChange(tk2dUIToggleButtonGroup toggleButton) {
        // Ignores the argument and reads the group's selection: the result is true only when the
        // double-button choice is selected.
        Settings.IsButtonControlEnabled = _buttonsControlButtonGroup.SelectedToggleButton == _doubleButtonControlToggleButton;
    }

    void OnDebugToggled(tk2dUIToggleButton toggle) {
        MonoSingleton<Preload>.Instance.IsDebugOn = toggle.IsOn;
    }

    void ShowMoreApps() {
    }

    void ConfirmToSendDataToServer() {
        // A logged-in player gets an OK/Cancel confirmation whose OK runs SendDataToServer; anyone
        // else is sent to the login window.
        if (PlayerPreservation.IsPlayerLoggedIn) {
			MonoSingleton<AlertManager>.Instance.AlertOkCancel(LocalizedStrings.POPUP_SEND_DATA_TO_SERVER, LocalizedStrings.OK, LocalizedStrings.CANCEL, SendDataToServer);
        }
        else {
            ShowLoginWindow();
        }

    }

    void ConfirmToFetchDataFromServer() {
        // Follows the same login check as sending, with OK running FetchDataFromServer.
        if (PlayerPreservation.IsPlayerLoggedIn) {
			MonoSingleton<AlertManager>.Instance.AlertOkCancel(LocalizedStrings.POPUP_FETCH_DATA_FROM_SERVER, LocalizedStrings.OK, LocalizedStrings.CANCEL, FetchDataFromServer);
        }
        else {
            ShowLoginWindow();
        }
    }

    void SendDataToServer() {
    }

    void FetchDataFromServer() {
    }

    void ShowLoginWindow() {
        // Deactivates this window, then passes its GameObject to the login window's Show.
        gameObject.SetActive(false);
        _loginWindow.Show(gameObject);
    }
}
