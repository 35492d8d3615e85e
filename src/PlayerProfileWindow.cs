/*
 * Profile window with stats, leaderboard and friends tabs, chosen through a toggle button group.
 * Show hides the caller's screen and remembers it, so the back button can bring it back. While the
 * window is enabled, the quit dialog is blocked, and it is allowed again on disable unless the app
 * is quitting. RequestRefresh flags the leaderboard and friends pages to reload.
 */
using UnityEngine;
using Garlalor.WarriorMonk;
using Garlalor.WarriorMonk.Model;
using Garlalor.WarriorMonk.Socials;
using Garlalor.Utils.Debugging;
using Garlalor.Utils;

public class PlayerProfileWindow : MonoBehaviour {
	[SerializeField]
	private tk2dUIItem _backButton;
	
	[SerializeField]
	private tk2dUIToggleButtonGroup _toggleButtonGroup;
   
    [SerializeField]
    private tk2dUIItem _statsTabButton;
	
	[SerializeField]
    private tk2dUIItem _leaderboardTabButton;

	[SerializeField]
    private tk2dUIItem _friendsTabButton;

	[SerializeField]
	private StatsPage _statsPage;

	[SerializeField]
	private LeaderboardPage _leaderboardPage;

	[SerializeField]
	private FriendsPage _friendsPage;

	[SerializeField]
	private LoginWindow _loginWindow;

	private GameObject _lastShownUI;

    public static void RequestRefresh()
    {
        LeaderboardPage.NeedToRefresh = true;
        FriendsPage.NeedToRefresh = true;
    }
	
	public void ShowLoginWindow() {
		gameObject.SetActive(false);
		// The window passes itself to the login window, which receives it as the screen to return
		// to.
		_loginWindow.Show(gameObject);
	}

	/// <summary>
	/// Enabling the object runs OnEnable at once, so the change handler is subscribed before the
	/// selected index is set; the default index 0 is the stats tab.
	/// </summary>
	public void Show(GameObject lastShownUI, int selectedIndex = 0) {
        _lastShownUI = lastShownUI;
        lastShownUI.SetActive(false);
        
        gameObject.SetActive(true);
		_toggleButtonGroup.SelectedIndex = selectedIndex;
	}
	
	public void HideAndShowLastScreen() {
		gameObject.SetActive(false);
		if (_lastShownUI != null) {
			_lastShownUI.SetActive(true);
		}
	}

	public void SetLeaderboard(string leaderboardName) {
		_leaderboardPage.SetLeaderboard(leaderboardName);
	}

	private void Start () {
		_friendsPage.RoloadFriends();
	}
	
	void OnEnable() {
		_backButton.OnClick += HideAndShowLastScreen;
		_toggleButtonGroup.OnChange += ToggleButtonGroup_OnChange;
		MonoSingleton<Preload>.Instance.AllowToPopupQuitDialog = false;
    }

    void ToggleButtonGroup_OnChange(tk2dUIToggleButtonGroup toggleButtonGroup)
    {
        // Exactly one page is active for indexes 0 to 2; any other index leaves the pages as they
        // are.
        switch (toggleButtonGroup.SelectedIndex)
        {
            case 0 :
                _statsPage.gameObject.SetActive(true);
                _leaderboardPage.gameObject.SetActive(false);
                _friendsPage.gameObject.SetActive(false);
                break;
            case 1:
                _statsPage.gameObject.SetActive(false);
                _leaderboardPage.gameObject.SetActive(true);
                _friendsPage.gameObject.SetActive(false);
                break;
            case 2:
                _statsPage.gameObject.SetActive(false);
                _leaderboardPage.gameObject.SetActive(false);
                _friendsPage.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
	
	void OnDisable() {
		_backButton.OnClick -= HideAndShowLastScreen;
		_toggleButtonGroup.OnChange -= ToggleButtonGroup_OnChange;
		// Skipped while quitting, so the Preload singleton is not used during shutdown.
		if (!MonoSingleton<Preload>.IsQuiting) {
			MonoSingleton<Preload>.Instance.AllowToPopupQuitDialog = true;
		}
	}

    private void AdjustToScreenResolution() {
        Camera uiCamera = MonoSingleton<CameraManager>.Instance.UICamera;

        float width = CameraUtil.GetCameraHalfWidth(uiCamera);
        // Places the back button flush with the left edge plus 0.1; a half width of 5 and a button
        // width of 1 give -4.4.
        _backButton.transform.SetPositionX(- width + _backButton.collider.bounds.size.x / 2  + 0.1f);
    }
}
