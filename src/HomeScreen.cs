/*
 * Runs the game's home menu. On start it sets the UI camera, music and a layout for the screen's
 * aspect ratio, shows the selected character model, and uses static flags and login state to route
 * the player to level selection, standby, daily check-in or a salesman popup. Button handlers are
 * attached in OnEnable and detached in OnDisable, so they exist only while the screen is visible,
 * while the character-change handlers live from Start to OnDestroy. Several buttons hide this
 * screen before opening another; the shop and standby windows receive a callback that brings it
 * back. Update eases the UI camera zoom and drives the two glow animations.
 */
using System;
using Garlalor;
using Garlalor.Utils;
using Garlalor.Utils.Animation;
using Garlalor.WarriorMonk;
using tk2dRuntime.TileMap;
using UnityEngine;

public class HomeScreen : MonoBehaviour {
	[SerializeField] private Transform _homeScene;
	[SerializeField] private Color _backgroundColor;
	[SerializeField] private tk2dUIItem _startInfiniteGameButton;
	[SerializeField] private tk2dUIItem _settingsButton;
	[SerializeField] private tk2dUIItem _eventButton;
	[SerializeField] private tk2dSprite _eventIcon;
	[SerializeField] private SettingsWindow _settingsWindow;
	[SerializeField] private tk2dUIItem _missionsButton;
	[SerializeField] private tk2dSprite _missionIcon;
	[SerializeField] private Color _defaultMissionIconColor;
	[SerializeField] private tk2dUIItem _playerProfileButton;
	[SerializeField] private tk2dSprite _flagGlow;
	[SerializeField] private PlayerProfileWindow _playerProfileWindow;
	[SerializeField] private LevelsScreen _levelsScreen;
	[SerializeField] private ShopButton _shopButton;
	[SerializeField] private tk2dUIItem _telecomButton;
	[SerializeField] private Vector3 _shopButtonPosition;
	[SerializeField] private Transform _player;
	[SerializeField] private AudioClip _bgm;
	[SerializeField] private tk2dUIItem _comicButton;

	[SerializeField] private LuckyDrawView _luckyDraw;
	[SerializeField] private LoginWindow _loginWindow;
	[SerializeField] private EventWindow _eventWindow;
	[SerializeField] private CheckinWindow _checkinWindow;
	[SerializeField] private MissionWindow _missionWindow;
	[SerializeField] private GameObject _salesmanDialogue;
	[SerializeField] private tk2dSprite _hand;
	[SerializeField] private Vector3 _startButtonHandLocalPosition;
	[SerializeField] private Vector3 _levelsButtonHandLocalPosition;
	[SerializeField] private FiniteLevelConfigs _finiteLevels;
	[SerializeField] private RewardConfigs _rewardConfigs;
	[SerializeField] private StandByWindow _standByWindow;
	[SerializeField] private GiftBagPane _giftBagPane;
	[SerializeField] private GiftBagButton _giftBagButton;

	/// <summary>
	/// Ping-pong tints built in Start and advanced by Update; pressing the matching button stops
	/// one and sets a fixed colour until release.
	/// </summary>
	private ColorAnim _flagGlowColorAnim;
	private ColorAnim _missionIconColorAnim;
	/// <summary>
	/// Instantiated character model under _player, replaced whenever CharacterManager raises a
	/// character change.
	/// </summary>
	private Character _monk;
	/// <summary>
	/// Static, so it survives reloading the home scene: false only for the first Start in the
	/// process, which sets up the analytics account and refreshes lives instead of running the
	/// check-in or salesman popup.
	/// </summary>
	private static bool _alreadyEnterredHomeScreen = false;
	/// <summary>
	/// Read by Start to jump straight to level selection; unlike EnterFromTutorial it is not
	/// cleared here.
	/// </summary>
	public static bool GoToLevelsScreen { set; get; }
	/// <summary>
	/// Read once by Start for the silent device login and the standby window, then reset to false.
	/// </summary>
	public static bool EnterFromTutorial { set; get; }
	/// <summary>
	/// Counts calls to OnEventButtonClickedIPhone; as an instance field it restarts at zero
	/// whenever this component is created.
	/// </summary>
	private int _numOfEmptyDrumsHit;
	/// <summary>
	/// Set when the check-in result arrives while the screen is inactive, because a coroutine
	/// cannot be started then; OnEnable runs the popup and clears it.
	/// </summary>
	private bool _salesmanDialoguePending;

	/// <summary>
	/// Guarded by activeSelf, so a call while the draw is already open does not show it again.
	/// </summary>
	public void ForceToShowLuckyDraw() {
		if (!_luckyDraw.gameObject.activeSelf) {
			_luckyDraw.Show();
		}
	}

	public void ForceToShowCheckinWindow() {
		_checkinWindow.Show(2, false);
	}

	public void ShowLoginWindow() {
		_loginWindow.Show(gameObject);
	}

	public void Show() {
		gameObject.SetActive(true);
		MonoSingleton<AudioManager>.Instance.TryEnableMusic(true);
	}
	
	/// <summary>
	/// Resets the UI camera zoom to the standard size, the same value Update eases toward, so the
	/// next screen starts from it.
	/// </summary>
	public void Hide() {
		gameObject.SetActive(false);
		MonoSingleton<CameraManager>.Instance.UICamera.orthographicSize = Constants.ORTHOGRAPHIC_SIZE_10;
	}

	private void UpdateGiftBagButton() {
		// A big bag is offered until the Panda character is bought, after which this turns false.
		_giftBagButton.IsBigBag = !PlayerPreservation.IsCharacterPurchased(CharacterType.Panda);
	}
	
	private void EnterLevelSelectionScreen() {
		Hide();
		_levelsScreen.Show();
	}

	private void EnterStandbyWindow() {
		Hide();
		// The callback closes standby and restores this screen, with music, through Show.
		_standByWindow.Show(() => {
			_standByWindow.Hide();
			Show();
		});
	}
	
	private void OnStartInfiniteModeClicked() {
		// With the tutorial enabled, the infinite run is reset and the in-game scene loads
		// directly; otherwise standby opens first.
		if (Settings.IsTutorialEnabled) {
			InGameData.ResetInfiniteGame();
			LoadingManager.LoadScene("InGame");
		}else {
			EnterStandbyWindow();
		}
	}
	
	#region General

	void Awake() {

	}

	/// <summary>
	/// Start runs after the first OnEnable, so that first OnEnable sees _monk still null and the
	/// glow animations not yet built.
	/// </summary>
	void Start() {
		LoadingManager.Hide();
		
		MonoSingleton<CameraManager>.Instance.SetMode(CameraMode.UI);
		MonoSingleton<CameraManager>.Instance.UICamera.backgroundColor = _backgroundColor;
		
		MonoSingleton<AudioManager>.Instance.PlayBgm(_bgm);
		MonoSingleton<AudioManager>.Instance.TryEnableMusic(true);
		
		AdjustToScreenResolution();
		// EnterLevelSelectionScreen calls Hide, which deactivates this object and fires OnDisable;
		// the activeSelf checks below then skip the salesman popup.
		if (GoToLevelsScreen) {
			EnterLevelSelectionScreen();
		}

		// Returning visit: logged-in players go through the check-in flow, others get the salesman
		// popup if still visible. First visit: only the analytics account type is set, and a
		// logged-in online device is connected.
		if (_alreadyEnterredHomeScreen) {
			if (PlayerPreservation.IsPlayerLoggedIn) {
				TryShowCheckinWindow();	
			}else if (gameObject.activeSelf) {
				StartCoroutine(PopupSalesmanDialogue());
			}
		}else {
			if (PlayerPreservation.IsPlayerLoggedIn) {
				TalkingDataUtil.InitAccount(AccountType.UserIdAssigned);
				if (SocialAdapter.IsOnline()) {
					LoginController.ConnectDevice();	
				}
				
			}else {
				TalkingDataUtil.InitAccount(AccountType.Anonymous);
			}
		}

		//If the player enters from tutorial, it means he is a new player, so the device will be automatically logged in silently.
		if (!PlayerPreservation.IsPlayerLoggedIn && EnterFromTutorial && SocialAdapter.IsOnline()) {
			LoginController.LoginWithDevice();
		}
		
		// Runs after the login attempt above; clearing the flag keeps a later reload of this
		// screen from opening standby again.
		if (EnterFromTutorial) {
			EnterStandbyWindow();
			EnterFromTutorial = false;
		}
		
		// The lives refresh happens once per process, before the flag below is set.
		if (!_alreadyEnterredHomeScreen) {
			PlayerLivesManager.RefreshCharge();	
		}

		
		// Set only after every check that reads it.
		_alreadyEnterredHomeScreen = true;

		// Fades the flag glow between its authored colour and white at 0.4 alpha with a duration
		// argument of 1.5, bouncing back and forth.
		_flagGlowColorAnim = new ColorAnim(_flagGlow.color, new Color(1, 1, 1, 0.4f), 1.5f, AnimEaseType.Linear, AnimLoopType.PingPong);
		_flagGlowColorAnim.OnUpdate = (color) => {
			_flagGlow.color = color;
		};
		_flagGlowColorAnim.Start();

		// Same pattern for the mission icon, toward opaque white.
		_missionIconColorAnim = new ColorAnim(_missionIcon.color, Color.white, 1.5f, AnimEaseType.Linear, AnimLoopType.PingPong);
		_missionIconColorAnim.OnUpdate = (color) => {
			_missionIcon.color = color;
		};
		_missionIconColorAnim.Start();
		
		// These are static events, so the handlers are removed in OnDestroy. The immediate calls
		// cover a CharacterManager that is already initialised, so the model appears without
		// waiting for a change event.
		CharacterManager.OnCharacterChange += UpdatePlayerCharacter;
		CharacterManager.OnCostumeChange += UpdatePlayerCostume;
		CharacterManager.OnWinterCostumeChange += UpdatePlayerWinterCostume;
		if (MonoSingleton<CharacterManager>.IsInited) {
			UpdatePlayerCharacter();
			UpdatePlayerCostume();
			UpdatePlayerWinterCostume();	
		}
	}

	private void AdjustToScreenResolution() {
		// Aspect is width over height. 1024x768 gives 1.333 and takes the first branch (scene
		// lowered 1.36, scaled 0.7635); 960x640 gives exactly 1.5 and takes the second; 1920x1080
		// gives 1.778 and keeps the unscaled scene.
		float aspect = MonoSingleton<CameraManager>.Instance.UICamera.aspect;
		float halfWidth = CameraUtil.GetCameraHalfWidth(MonoSingleton<CameraManager>.Instance.UICamera);
		if (aspect < 1.34f) {  //3:4 iPad etc
			_homeScene.localPosition = Vector3.down * 1.36f;
			_homeScene.localScale = Vector3.one * 0.7635f;
		}
		else if (aspect <= 1.5f) {  //2:3 iPhone etc
			_homeScene.localPosition = Vector3.down * 0.1f;
			_homeScene.localScale = Vector3.one * 0.86f;
		}
		else {  //9:16 Android etc
			_homeScene.localPosition = Vector3.zero;
			_homeScene.localScale = Vector3.one;
		}

		// Pins the telecom button 2.3 in from the left camera edge and the gift bag button 0.3 in
		// from the right, so they follow the screen width; with halfWidth 8.9 the gift bag sits at
		// x 8.6.
		_telecomButton.transform.SetPositionX(2.3f - halfWidth);
		_giftBagButton.transform.SetPositionX(halfWidth - 0.3f);
	}
	
	/// <summary>
	/// Every handler attached here is detached in OnDisable; the two lists must stay paired, or
	/// repeated show and hide cycles would stack duplicate handlers.
	/// </summary>
	void OnEnable() {
		// Runs the popup that TryShowCheckinWindow deferred while this object was inactive.
		if (_salesmanDialoguePending) {
			_salesmanDialoguePending = false;
			StartCoroutine(PopupSalesmanDialogue());
		}
		_settingsButton.OnClick += ShowSettingsWindow;
		
		_shopButton.Show();
		_shopButton.UIItem.OnClick += EnterShop;
		// The shop button is reparented under the scene on every enable, so it takes the
		// configured spot and the aspect-ratio scaling.
		_shopButton.transform.parent = _homeScene;
		_shopButton.transform.localPosition = _shopButtonPosition;
		
		_playerProfileButton.OnClick += ShowPlayerProfileWindow;
		_playerProfileButton.OnDown += StopFlagGlow;
		_playerProfileButton.OnUp += StartFlagGlow;
		
		_missionsButton.OnClick += ShowMissionsWindow;
		_missionsButton.OnDown += StopMissionIconGlow;
		_missionsButton.OnUp += StartMissionIconGlow;
		
		_missionWindow.EnterShop = EnterShop;
		// Parented under this screen, so the window is deactivated along with it.
		_missionWindow.transform.parent = transform;

		_eventButton.gameObject.SetActive(true);

		_telecomButton.gameObject.SetActive(false);
		_eventButton.OnClick += OnEventButtonClicked;
		_comicButton.OnClick += OnComicClicked;
		_telecomButton.OnClick += OnTelecomButtonClicked;

		_giftBagButton.UIItem.OnClick += OnGiftBagButtonClicked;
		
		// Null on the very first enable, because the model is only created in Start.
		if (_monk != null) {
			_monk.Anim.Chillout();
		}

		// Tutorial hand: with no games played it points at the start button. Otherwise, if the
		// best distance unlocks a new finite level, a banner leading to level selection appears,
		// and the hand moves to the levels button only if no finite level has been played yet.
		if (PlayerPreservation.NumOfGamesPlayed == 0) {
			_hand.gameObject.SetActive(true);
			_hand.transform.localPosition = _startButtonHandLocalPosition;
		}else if (MonoSingleton<AlertManager>.IsInited && _finiteLevels.GetNewUnlockableLevel(PlayerPreservation.BestDistance) != null) {
			MonoSingleton<AlertManager>.Instance.PopupAchievement(LocalizedStrings.POPUP_UNLOCK_FINITE_LEVELS, 5, EnterLevelSelectionScreen);
			if (_finiteLevels.TotalNumOfPlays == 0) {
				_hand.gameObject.SetActive(true);
				_hand.transform.localPosition = _levelsButtonHandLocalPosition;
			}
		}
		
		UpdateGiftBagButton();
	}
	
	void OnDisable() {
		_settingsButton.OnClick -= ShowSettingsWindow;
		
		// The shop button may already be destroyed during scene teardown, when Unity's null
		// comparison returns true.
		if (_shopButton != null) {
			_shopButton.Hide();
			_shopButton.UIItem.OnClick -= EnterShop;
		}

		_playerProfileButton.OnClick -= ShowPlayerProfileWindow;
		_playerProfileButton.OnDown -= StopFlagGlow;
		_playerProfileButton.OnUp -= StartFlagGlow;
		
		_missionsButton.OnClick -= ShowMissionsWindow;
		_missionsButton.OnDown -= StopMissionIconGlow;
		_missionsButton.OnUp -= StartMissionIconGlow;
		
		_eventButton.OnClick -= OnEventButtonClicked;
		_comicButton.OnClick -= OnComicClicked;

		_telecomButton.OnClick -= OnTelecomButtonClicked;
		_giftBagButton.UIItem.OnClick -= OnGiftBagButtonClicked;

		// Deactivating this object also stops its coroutines, so an interrupted salesman popup
		// never reaches its gift-bag step; hiding the dialogue here keeps it from staying on
		// screen.
		_salesmanDialogue.SetActive(false);
		// Skipped while the alert manager reports it is quitting, so the singleton is not touched
		// during shutdown.
		if (!MonoSingleton<AlertManager>.IsQuiting) {
			MonoSingleton<AlertManager>.Instance.HideAchievementBanner();	
		}
	}

	void OnDestroy() {
		CharacterManager.OnCharacterChange -= UpdatePlayerCharacter;
		CharacterManager.OnCostumeChange -= UpdatePlayerCostume;
		CharacterManager.OnWinterCostumeChange -= UpdatePlayerWinterCostume;
	}
	#endregion
	
	/// <summary>
	/// Once CheckinWindow reports a check-in was already tried, only the salesman popup follows.
	/// Otherwise the result callback opens the check-in window on the first check-in of the day, or
	/// else runs the salesman popup now or defers it to OnEnable if the screen is hidden.
	/// </summary>
	private void TryShowCheckinWindow() {
		if (CheckinWindow.AlreadyTriedCheckingIn) {
			if (gameObject.activeSelf) {
				StartCoroutine(PopupSalesmanDialogue());
			}
		}else {
			CheckinWindow.TryCheckIn((daysInARow, firstCheckInToday) => {
				if (firstCheckInToday) {
					_checkinWindow.Show(daysInARow, firstCheckInToday);
				}else if (gameObject.activeSelf) {
					StartCoroutine(PopupSalesmanDialogue());
				}else {
					_salesmanDialoguePending = true;
				}
			});
		}
	}
	
	#region Character
	private void UpdatePlayerCharacter() {
		// Destroys the previous model before creating the new one, so at most one character sits
		// under _player.
		if (_monk != null) {
			PlatformUtil.DestroyObject(_monk.gameObject);
		}
		
		GameObject prefab = MonoSingleton<CharacterManager>.Instance.CurrentCharacterPrefab;
		if (prefab != null) {
			GameObject go = Instantiate(prefab) as GameObject;
			
			go.transform.parent = _player;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;

			// Passing true includes inactive children, so every part of the model, hidden or not,
			// moves to the tkUI layer.
			Transform[] transforms = go.GetComponentsInChildren <Transform>(true);
			foreach (Transform transform in transforms) {
				transform.gameObject.layer = UnityLayers.GetLayer(UnityLayer.tkUI);
			}

			_monk = go.GetComponent <Character>();
			_monk.Anim.Chillout();
			// Position and rotation come from the character itself and are applied after
			// parenting, so they are local to _player.
			go.transform.localPosition = _monk.HomeScreenPosition;
			go.transform.localRotation = Quaternion.Euler(_monk.HomeScreenEulerAngle);
		}else {
			Debug.LogError("Couldn't find prefab for player.");
		}
	}
	
	private void UpdatePlayerCostume() {
		if (_monk != null) {
			_monk.CostumeMaterial = MonoSingleton<CharacterManager>.Instance.CurrentCharacterMaterial;		
		}
		
		// The winter costume update follows every material change.
		UpdatePlayerWinterCostume();
	}
	
	private void UpdatePlayerWinterCostume() {
		if (_monk != null) {
			_monk.UpdateWinterCostume();
		}
	}
	#endregion
	
	#region UI Logic
	private void GoToShopCostumesPage() {
		// EnterShop runs first so the shop screen is shown before its page is switched.
		EnterShop();
		MonoSingleton<Preload>.Instance.ShopScreen.Content.ShowCostumesPage();
	}

	private void EnterShop() {
		Hide();
		// The return callback only reactivates this object, so unlike Show it does not call
		// TryEnableMusic; OnEnable rebinds the handlers.
		MonoSingleton<Preload>.Instance.ShopScreen.Show(() => {
			gameObject.SetActive(true);
		});
	}

	private void ShowSettingsWindow() {
		Hide();
		_settingsWindow.Show();
	}
	
	private void ShowMissionsWindow() {
		_missionWindow.Show(MissionWindow.PopupMode.PopupAtHome);
	}
	
	private void ShowPlayerProfileWindow() {
		Hide();
		_playerProfileWindow.Show(gameObject, 1);
		_playerProfileWindow.SetLeaderboard(LeaderboardConfig.LeaderboardBestDistance);
	}
	#endregion

	private void OnComicClicked() {
		HideComic();
	}

	private void HideComic() {
		_comicButton.gameObject.SetActive(false);
	}

	private bool IfLuckyDrawNotTriggeredToday() {
		// Returns false when no draw has been recorded. Otherwise the stored string is parsed and
		// compared by calendar date: last draw on the 3rd and now the 4th at 00:05 gives true,
		// unless the draw view is already active.
		if (string.IsNullOrEmpty(PlayerPreservation.GetLastLuckyDrawTime())) {
			return false;
		}
		
		DateTime lastLuckyDrawDateTime = DateTime.Parse(PlayerPreservation.GetLastLuckyDrawTime());
		return DateTime.Now.Date > lastLuckyDrawDateTime.Date &&
			(!_luckyDraw.gameObject.activeSelf);
	}

	private void PromptUserToReview() {
		// Sets the rating prompt to appear after 5 uses and 1 day, with a 1-day reminder period.
		iRatebinding.signAppID("YOUR_APP_STORE_ID");
		iRatebinding.setPreviewMode(false);
		iRatebinding.setUsesUntilPrompt(5);
		iRatebinding.setDaysUntilPrompt(1);
		iRatebinding.setRemindPeriod(1);
	}

	void Update() {
		Camera cam = MonoSingleton<CameraManager>.Instance.UICamera;
		// Lerp with t = deltaTime closes that fraction of the gap each frame, about 1.7% at 60
		// fps, so the zoom eases toward the standard size instead of snapping.
		cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, Constants.ORTHOGRAPHIC_SIZE_10, Time.deltaTime);

		_flagGlowColorAnim.Update();
		_missionIconColorAnim.Update();
	}

	private void StartFlagGlow() {
		_flagGlowColorAnim.Start();
	}
	
	/// <summary>
	/// Pressing the button freezes the glow at plain white; release restarts the animation.
	/// </summary>
	private void StopFlagGlow() {
		_flagGlowColorAnim.Stop();
		_flagGlow.color = Color.white;
	}
	
	private void StartMissionIconGlow() {
		_missionIconColorAnim.Start();
	}
	
	private void StopMissionIconGlow() {
		_missionIconColorAnim.Stop();
		_missionIcon.color = _defaultMissionIconColor;
	}

	private void OnTelecomButtonClicked() {
		Application.OpenURL("http://play.cn");
	}

	private void OnGiftBagButtonClicked() {
		_giftBagPane.Show(true, PlayerPreservation.IsCharacterPurchased(CharacterType.Panda));
		_giftBagPane.transform.parent = transform;
		// The success callback is assigned rather than added, so each click replaces it; after a
		// purchase the pane closes and the button size is re-evaluated.
		_giftBagPane.GiftBagPurchaseSucceeded = () => {
			_giftBagPane.gameObject.SetActive(false);
			UpdateGiftBagButton();
		};
	}

	private void OnEventButtonClicked() {
		OnEventButtonClickedAndroid();
	}

	private void OnEventButtonClickedAndroid() {
		_eventWindow.Show();
	}

	/**
	 * An iPhone specified thing.
	 */
	private void OnEventButtonClickedIPhone() {
		// The pre-increment makes the first hit count 1, and only the listed exact counts show a
		// popup. At 11 the 2500-coin reward is given only if the drum package is not yet marked
		// purchased, and confirming sets that mark, so it pays once per saved state.
		switch (++_numOfEmptyDrumsHit) {
			case 11:
				if (!PlayerPreservation.IsFreeCoinsPackagePurchased(FreeCoinsPackageType.Drum_Hit)) {
					 MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_UNLOCK_MYSTERIOUS_GEM_PACK, LocalizedStrings.OK, () => {
						 PlayerPreservation.SetFreeCoinsPackagePurchased(FreeCoinsPackageType.Drum_Hit);		
						 MonoSingleton<AlertManager>.Instance.AlertCoinReward(2500, null);
					});	
				}
				break;

			case 50:
			{
				MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_UNLOCK_MYSTERIOUS_NORMAL_PACK, LocalizedStrings.OK, () => {
					MonoSingleton<AlertManager>.Instance.AlertReward(_rewardConfigs.All[7], 50, () => {
					});
				});
				break;
			}
			case 80:
				MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_EVENT_51, LocalizedStrings.OK, () => {
				});
				break;

			case 100:
				MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_EVENT_60, LocalizedStrings.OK, () => {
				});
				break;

			case 200:
				MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_EVENT_80, LocalizedStrings.OK, () => {
				});
				break;

			case 300:
				MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_EVENT_100, LocalizedStrings.OK, () => {
				});
				break;

			case 400:
				MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_EVENT_200, LocalizedStrings.OK, () => {
				});
				break;

			case 500:
				MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_EVENT_300, LocalizedStrings.OK, () => {
				});
				break;

			case 800:
				MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_EVENT_400, LocalizedStrings.OK, () => {
				});
				break;

			case 1000:
				MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_EVENT_500, LocalizedStrings.OK, () => {
				});
				break;

			case 3800:
				{
					MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_UNLOCK_MYSTERIOUS_NORMAL_PACK, LocalizedStrings.OK, () => {
						MonoSingleton<AlertManager>.Instance.AlertReward(_rewardConfigs.All[3], 100, () => {
						});
					});
					break;
				}
			case 3801:
				MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_EVENT_3801, LocalizedStrings.OK, () => {
				});
				break;
		}
	}

	private System.Collections.IEnumerator PopupSalesmanDialogue() {
		// The dialogue pops from zero to 0.18 scale over 0.5 with an elastic ease, then is hidden
		// 5 seconds after it appeared.
		_salesmanDialogue.SetActive(true);
		_salesmanDialogue.transform.localScale = Vector3.zero;
		
		Go.to(_salesmanDialogue.transform, 0.5f, new GoTweenConfig()
		      	.scale(0.18f)
		      	.setEaseType(GoEaseType.ElasticOut)
		     );
		yield return new WaitForSeconds(5);
		_salesmanDialogue.SetActive(false);
		
		//A player who has played exactly one game is shown the gift bag once the dialogue is gone.
		if (PlayerPreservation.NumOfGamesPlayed == 1) {
			OnGiftBagButtonClicked();
		}
	}
}
