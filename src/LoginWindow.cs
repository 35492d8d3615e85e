/*
 * A login window that takes the place of another screen. Show hides the given screen and remembers
 * it, and HideAndShowLastScreen restores it. While enabled, the QZone button is hidden and the
 * social button is set up for Weibo login. The try-game button logs in by device. Both the close
 * button and a successful login close the window. Every handler added in OnEnable is removed in
 * OnDisable.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class LoginWindow : MonoBehaviour
{
	[SerializeField] private tk2dUIItem _closeButton;

	[SerializeField]
	private tk2dUIItem _connectSocialPlatformButton;

	[SerializeField]
	private TextMesh _socialPalformText;

	[SerializeField]
	private tk2dSprite _weiboIcon;

	[SerializeField]
	private tk2dSprite _wandoujiaIcon;

	[SerializeField]
	private tk2dUIItem _connectQZoneButton;
	
	[SerializeField]
	private tk2dUIItem _tryGameButton;

	[SerializeField]
	private LoginController _loginController;

	private GameObject _lastShownUI;

	public void Show(GameObject lastShownUI)
	{
		_lastShownUI = lastShownUI;
		// lastShownUI is dereferenced here without a check, although HideAndShowLastScreen
		// tolerates null.
		lastShownUI.SetActive(false);
		gameObject.SetActive(true);
	}

	public void HideAndShowLastScreen()
	{
		gameObject.SetActive(false);
		if (_lastShownUI != null)
		{
			_lastShownUI.SetActive(true);
		}
	}

	void OnEnable ()
	{
	    _connectQZoneButton.gameObject.SetActive(false);
		_connectSocialPlatformButton.OnClick += LoginController.LoginWithWeibo;
		// The social button is centred horizontally.
		_connectSocialPlatformButton.transform.SetLocalPositionX(0);
		_socialPalformText.text = LocalizedStrings.CONNECT_WITH_WEIBO;
		_weiboIcon.gameObject.SetActive(true);
		_wandoujiaIcon.gameObject.SetActive(false);
		_tryGameButton.OnClick += OnTryGameButtonClicked;
		_closeButton.OnClick += HideAndShowLastScreen;
		// OnLoginSucceeded is a static event, so the handler must come off in OnDisable or a
		// closed window would still react to logins.
		LoginController.OnLoginSucceeded += HideAndShowLastScreen;
	}
	
	void OnDisable ()
	{
		_connectSocialPlatformButton.OnClick -= LoginController.LoginWithWeibo;
		_tryGameButton.OnClick -= OnTryGameButtonClicked;
		_closeButton.OnClick -= HideAndShowLastScreen;
		LoginController.OnLoginSucceeded -= HideAndShowLastScreen;
	}
	
	private void OnTryGameButtonClicked()
	{
		LoginController.LoginWithDevice();
	}
}
