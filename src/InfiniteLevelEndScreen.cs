/*
 * Runs the end-of-run screen of the endless mode. It shows the distance, coin and arrow counts,
 * wires its buttons on enable and unwires them on disable, and switches between a mission panel
 * and the result panel by moving _windowsParent between y = -20 and y = 0.
 * SetModeBasedOnLevelResult picks the first panel. If the mission window reports a completed
 * mission, the mission panel shows first and its finish callback later animates to the result
 * panel; otherwise the result panel appears at once. Reaching the result panel plays success or
 * fail audio and may open the gift bag pane. The shop and upgrade flows deactivate this screen and
 * reactivate it from a completion callback.
 */
using System;
using UnityEngine;
using Garlalor.Utils;

public class InfiniteLevelEndScreen : MonoBehaviour
{
    [SerializeField]
    private InGame _ingame;
    [SerializeField]
    private tk2dUIItem _homeButton;
    [SerializeField]
    private tk2dUIItem _backButton;

	[SerializeField]
	private TextMesh _currentDistanceText;
	/// <summary>
	/// Appended to the distance, so 1250 is shown as "1250m".
	/// </summary>
	private static readonly string DistanceUnit = "m";
	[SerializeField]
	private TextMesh  _currentCoinCountText;
	[SerializeField]
	private TextMesh  _currentArrowCountText;

	public bool ShowHand
	{
		set
		{
			// _hand is declared in the Special region below.
			_hand.gameObject.SetActive(value);
		}
	}

    public int CurrentDistance 
	{
		set
		{
			_currentDistanceText.text = value.ToString() + DistanceUnit;
		}
	}

	public int CurrentCoinCount
	{
		set
		{
			_currentCoinCountText.text = value.ToString();
		}
	}

	public int CurrentArrowCount
	{
		set
		{
			_currentArrowCountText.text = value.ToString();
		}
	}
	
    [SerializeField]
    private tk2dUIItem _restartButton;
    [SerializeField]
    private tk2dUIItem _missionButton;
    [SerializeField]
    private tk2dUIItem _leaderboardButton;
	
	[SerializeField]
	private GameObject _newRecord;
	
	[SerializeField]
	private ShopButton _shopButton;
    [SerializeField]
    private PlayerInfoBoard _playerInfoBoard;
    
	[SerializeField]
	private Transform	_windowsParent;
	[SerializeField]
	private Transform	_infiniteLevelEndWindow;
	[SerializeField]
	private MissionWindow _missionWindow;
	[SerializeField]
	private PlayerProfileWindow _playerProfileWindow;
    [SerializeField]
    private UpgradeButton _upgradeButton;
	[SerializeField]
	private GiftBagButton _giftBagButton;

	/// <summary>
	/// The X position applies only while the upgrade button is visible; otherwise the restart
	/// button is centred at 0.
	/// </summary>
	[SerializeField]
	private float _restartButtonPositionX;
	[SerializeField]
	private float _restartButtonPositionY;

	/// <summary>
	/// Set by SetIsBreakingRecordAndComic and read by TryPlayNewRecordAnim to choose success or
	/// fail audio.
	/// </summary>
	private bool _isBreakingRecord;
	
	public void OnRestartButtonClicked()
	{
		_ingame.Standby();
	}

    [SerializeField]
    private tk2dUIItem _weiboShareButton;
    [SerializeField]
    private tk2dUIItem _weixinShareButton;

	private string _weiboShareText;
	private string _weixinShareText;
	
	/// <summary>
	/// The share handlers send whatever these fields hold, so this must run before a share button
	/// is pressed.
	/// </summary>
	public void SetShareText(int distance)
	{
		_weiboShareText = string.Format(LocalizedStrings.INFINITE_WEIBO_SHARE_TEXT, distance);
		_weixinShareText = string.Format(LocalizedStrings.INFINITE_SHARE_TO_TIMELINE_TEXT, distance);
	}
	
	public void UpdatePlayerInfoBoard()
	{
		_playerInfoBoard.UpdateCounts();
	}
	
	public void SetIsBreakingRecordAndComic(bool isBreakingRecord, Garlalor.WarriorMonk.PlayerHurtType dieType)
	{
		// Only the first argument is stored.
		_isBreakingRecord = isBreakingRecord;
	}
	
	public void SetModeBasedOnLevelResult()
	{
        _ingame.Player.Statistics.DebugOut();
		
		// The mission window keeps OnMissionWindowSessionFinish and calls it when its session
		// ends; false keeps the back button hidden meanwhile.
		if (_missionWindow.TryShowIfAnyMissionComplete(_ingame.Player, OnMissionWindowSessionFinish))
		{
			ShowMissionWindow(false);
		}
		else
		{
			// show level end window.
			ShowLevelEndWindow();
			
			TryPlayNewRecordAnim();
		}
	}
	
	public void EnterShop()
	{
		gameObject.SetActive(false);
		
		// Reactivating the screen reruns OnEnable, which rewires every handler and replays the
		// opening scale-in.
		MonoSingleton<Preload>.Instance.ShopScreen.Show(()=>{
			gameObject.SetActive(true);
		});
	}
	
	public void GoToShopConsumablePage()
	{
		EnterShop();
		
		// Runs after Show, so it switches the page of the shop that was just opened.
		MonoSingleton<Preload>.Instance.ShopScreen.Content.ShowConsumablePage(false);
	}
	
	#region MonoBehaviour
	
	private void OnEnable()
	{
		UpdateGiftBagButton();
		
		_missionWindow.EnterShop = EnterShop;
		_missionWindow.transform.parent = _windowsParent;
        // The offset of 20 cancels the -20 shift of _windowsParent, which brings the mission
        // window into view.
        _missionWindow.transform.SetLocalPositionY(20.0f);
		_missionWindow.Show(MissionWindow.PopupMode.PopupAtLevelEnd);
		
		_shopButton.Show();
		_shopButton.UIItem.OnClick += EnterShop;
		
        _giftBagButton.gameObject.SetActive(true);
		_giftBagButton.UIItem.OnClick += ShowGiftBagPane;

		// The Y scale is set to 0 before scaleTo is called, so the window grows in from a flat
		// line.
		_infiniteLevelEndWindow.localScale = new Vector3(1.0f, 0, 1.0f);				
		_infiniteLevelEndWindow.scaleTo(0.2f, 1.0f);
        _restartButton.OnClick += OnRestartButtonClicked;
		_backButton.OnClick += AnimToLevelEndWindow;
		_missionButton.OnClick += AnimToMissionWindow;
        _leaderboardButton.OnClick += ShowPlayerProfileWindow;
        _upgradeButton.OnUpgradeButtonClicked += ShowUpgradeDetailPane;
        _weiboShareButton.OnClick += ShareWithWeibo;
		_weixinShareButton.OnClick += ShareWithWeixin;
		
        _upgradeButton.gameObject.SetActive(!MonoSingleton<CharacterManager>.Instance.CurrentCharacter.IsMaxLevel);
        _upgradeButton.UpdateUpgradeButtonInfo(true, false, MonoSingleton<CharacterManager>.Instance.CurrentCharacter);
        _restartButton.transform.SetLocalPositionX(_upgradeButton.gameObject.activeSelf? _restartButtonPositionX : 0.0f);
        _restartButton.transform.SetLocalPositionY(_restartButtonPositionY);
	}
	
	private void OnDisable()
	{
		// Checked against null, which with Unity's equality also covers objects that were already
		// destroyed.
		if (_shopButton != null)
		{
			_shopButton.Hide();
			_shopButton.UIItem.OnClick -= EnterShop;
		}
		
		if (_missionWindow != null)
		{
			_missionWindow.Hide();
		}
		
		if (_giftBagButton != null)
		{
            _giftBagButton.gameObject.SetActive(false);
			_giftBagButton.UIItem.OnClick -= ShowGiftBagPane;
		}
		
		_restartButton.OnClick -= OnRestartButtonClicked;
		_backButton.OnClick -= AnimToLevelEndWindow;
		_missionButton.OnClick -= AnimToMissionWindow;
        _leaderboardButton.OnClick -= ShowPlayerProfileWindow;
        _upgradeButton.OnUpgradeButtonClicked -= ShowUpgradeDetailPane;
		_weiboShareButton.OnClick -= ShareWithWeibo;
		_weixinShareButton.OnClick -= ShareWithWeixin;
		
		// Skipped while AlertManager.IsQuiting is set, so no singleton call is made then.
		if (!AlertManager.IsQuiting)
		{
			MonoSingleton<AlertManager>.Instance.HideAchievementBanner();
		}
	}
	
	#endregion
	
	void ShareWithWeibo()
	{
		MonoSingleton<ShareManager>.Instance.ShareToWeibo(_weiboShareText);
	}

	void ShareWithWeixin()
	{
		MonoSingleton<ShareManager>.Instance.ShareToWeixin(_weixinShareText);
	}
	
    void ShowPlayerProfileWindow()
    {
        _playerProfileWindow.Show(gameObject, 1);
        _playerProfileWindow.SetLeaderboard(LeaderboardConfig.LeaderboardBestDistance);
    }
	
    void ShowUpgradeDetailPane()
    {
        // The upgrade pane gets a callback that reactivates this screen, which is deactivated
        // right after.
        _ingame.ShowUpgradeDetailPane(true, true, ()=>{ gameObject.SetActive(true); });
        gameObject.SetActive(false);
    }
	
	void TryPlayNewRecordAnim()
	{
		if (_isBreakingRecord)
		{
			_ingame.Audios.PlaySuccess();
		}
		else
		{
			_ingame.Audios.PlayFail();
		}
		
        // The first game always shows the pane. Otherwise Random.Range(0, 100) yields 0 to 99, and
        // the 34 of them that are divisible by 3 show it.
        if (Garlalor.WarriorMonk.PlayerPreservation.NumOfGamesPlayed <= 1        
              || UnityEngine.Random.Range(0, 100) % 3 == 0)
		{
			ShowGiftBagPane();
		}
	}
	
	void ShowGiftBagPane()
	{
		// The pane is reparented under this screen. Each call reassigns the purchase delegate
		// instead of adding to it.
		_ingame.GiftBagPane.Show(true, true, null);
		_ingame.GiftBagPane.transform.parent = transform;
		_ingame.GiftBagPane.GiftBagPurchaseSucceeded = delegate()
		{
			_ingame.GiftBagPane.gameObject.SetActive(false);
			UpdateGiftBagButton();
		};		
	}
	
	void OnMissionWindowSessionFinish()
	{
		// Tweens back to the result panel first; the result setup, audio and count refresh run
		// only once the tween completes.
		AnimToLevelEndWindow(()=>{
			ShowLevelEndWindow();
			TryPlayNewRecordAnim();
            _playerInfoBoard.UpdateCounts();
		});
	}
	
	#region ShowAni
	
	void ShowMissionWindow(bool showBackButton)
	{
        // Jumps immediately, with no tween, unlike AnimToMissionWindow.
        _windowsParent.transform.SetLocalPositionY(-20.0f);
		
		_shopButton.gameObject.SetActive(false);
		_homeButton.gameObject.SetActive(false);
		_giftBagButton.gameObject.SetActive(false);
		_backButton.gameObject.SetActive(showBackButton);
	}
	
	void ShowLevelEndWindow()
	{
    	_windowsParent.transform.SetLocalPositionY(0.0f);
		
    	_shopButton.gameObject.SetActive(true);
    	_homeButton.gameObject.SetActive(true);
    	_backButton.gameObject.SetActive(false);
    	_giftBagButton.gameObject.SetActive(true);
	}
	
	void AnimToMissionWindow()
	{
		_shopButton.gameObject.SetActive(false);
        _backButton.gameObject.SetActive(false);
		_homeButton.gameObject.SetActive(false);
		_giftBagButton.gameObject.SetActive(false);
					
		// The buttons stay hidden during the 0.5 s tween to y = -20; the back button appears only
		// on completion.
		Go.to(_windowsParent, 0.5f, new GoTweenConfig().localPosition(new Vector3(
							_windowsParent.transform.localPosition.x, -20.0f, _windowsParent.transform.localPosition.z), false).setEaseType(GoEaseType.SineOut)
								.onComplete(
				(_)=>{ _backButton.gameObject.SetActive(true); }));
	}
	
	void AnimToLevelEndWindow()
	{
		AnimToLevelEndWindow(null);
	}

	void AnimToLevelEndWindow(System.Action onComplete)
	{
		_shopButton.gameObject.SetActive(false);
		_backButton.gameObject.SetActive(false);
		_homeButton.gameObject.SetActive(false);
		_giftBagButton.gameObject.SetActive(false);
					
		// On completion the home, shop and gift bag buttons return and the optional callback runs.
		// The back button stays off.
		Go.to(_windowsParent, 0.5f, new GoTweenConfig().localPosition(new Vector3(
				_windowsParent.transform.localPosition.x, 0.0f, _windowsParent.transform.localPosition.z), false).setEaseType(GoEaseType.SineIn)
								.onComplete(
				(_)=>{
						_homeButton.gameObject.SetActive(true);
						_shopButton.gameObject.SetActive(true);
						_giftBagButton.gameObject.SetActive(true);
						
						if (onComplete != null)
						{
							onComplete();
						}
						}));
	}
	
	#endregion
	
	#region Special
	
	[SerializeField]
	private tk2dSprite _hand;
    
    void UpdateGiftBagButton()
    {
		// Always sets the small bag.
		_giftBagButton.IsBigBag = false;
    }
	
	#endregion
}
