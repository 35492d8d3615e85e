/*
 * Runs one in-game scene: it wires the player, camera, menus and end screens, and drives play
 * through a state machine of playing, standby, pause, save-me, level-end and touch-to-restart
 * states. Start initialises everything, subscribes to player events, and begins the first round a
 * frame later. Each round lets InGameData.CurrentGame set up its UI and data before the playing
 * state is entered. A death leads to save-me, to a delayed touch-to-restart, or to a delayed level
 * end, depending on the mode and the player's funds. OnDestroy pops all states, stops the level
 * objects and detaches the handlers.
 */
using UnityEngine;
using System.Collections;
using Garlalor.Utils;

public class InGame : MonoBehaviour
{
	public Player Player { get { return _player; } }
	[SerializeField]
	Player _player;

	public PlayerChaser PlayerChaser { get { return _playerChaser; } }
	[SerializeField]
	PlayerChaser _playerChaser;

	[SerializeField]
	PlayerCamera _playerCamera;

	public PauseMenu PauseMenu { get { return _pauseMenu; } }
	[SerializeField]
	PauseMenu _pauseMenu;

	[SerializeField]
	string _infiniteLevelSceneName;

	[SerializeField]
	ScoreMarkers _scoreMarkerManager;

	public InfiniteLevelEndScreen InfiniteLevelEndScreen { get { return _infiniteLevelEndScreen; } }
	[SerializeField]
	InfiniteLevelEndScreen _infiniteLevelEndScreen;

	public FiniteLevelEndScreen FiniteLevelEndScreen { get { return _finiteLevelEndScreen; } }
	[SerializeField]
	FiniteLevelEndScreen _finiteLevelEndScreen;

	[SerializeField]
	UpgradeDetailsPane _upgradeDetailPane;

	public ShopButton ShopButton { get { return _shopButton; } }
	[SerializeField]
	ShopButton _shopButton;

	public InGameUI UI { get { return _player.InGameUI; } }

	public InGameAudios Audios { get { return _ingameAudios; } }

	public TutorialLevel Tutorial { get { return _tutorialLevel; } }
	[SerializeField]
	TutorialLevel _tutorialLevel;

	public FiniteLevelConfigs FiniteLevels { get { return _finiteLevels; } }
	[SerializeField]
	FiniteLevelConfigs _finiteLevels;

	Garlalor.WarriorMonk.LevelNecessities _levelNecessities;

	StateMachine _stateMachine;

	public ScoreMarkers ScoreMarkers { get { return _scoreMarkerManager; } }

	public TextMesh PauseCountDownText { get { return _pauseCountdownText; } }
	[SerializeField]
	TextMesh _pauseCountdownText;

	[SerializeField] InGameAudios _ingameAudios;

	public StandByWindow StandbyWindow { get { return _standbyWindow; } }
	[SerializeField] StandByWindow _standbyWindow;

	public GiftBagPane GiftBagPane { get { return _giftBagPane; } }
	[SerializeField] GiftBagPane _giftBagPane;

	/// <summary>
	/// Lets game modes see which state came before; FiniteGameMode reads it to decide on the equip
	/// window.
	/// </summary>
	public IState LastState { get { return _stateMachine.LastState; } }
	public IState CurrentState { get { return _stateMachine.CurrentState; } }
	public System.Type CurrentStateType { get { return _stateMachine.CurrentStateType; } }

	/// <summary>
	/// Set when leaving for the home scene, so the SetDead call made there does not start the death
	/// flow.
	/// </summary>
	bool _isQuittingInGame = false;
	/// <summary>
	/// Delay before the level-end state: 1.5 after a death, or the character's celebration time
	/// after finishing a finite level.
	/// </summary>
	float _delayedTimeToEndLevel = 1.5f;

	/// <summary>
	/// Grows once per StartGameRound, so restarts count as further rounds.
	/// </summary>
	public int SessionPlayTime { get; private set; }

	#region Public methods
	public void Pause()
	{
		if(!IsPaused)
			_stateMachine.SetState<Garlalor.WarriorMonk.InGamePauseState>();
	}
	public void Unpause()
	{
		if(IsPaused)
		{
			// With the player active, resumes through the pause state's countdown coroutine;
			// otherwise it returns to playing or touch-to-restart, whichever preceded the pause.
			if(_player.IsInActiveState)
			{
				StartCoroutine(_stateMachine.GetState<Garlalor.WarriorMonk.InGamePauseState>().ResumeAfterSeconds(3));
			}
			else if(LastState is Garlalor.WarriorMonk.InGamePlayingState)
				this.StartPlaying();
			else if(LastState is Garlalor.WarriorMonk.InGameTouchToRestartState)
			{
				_stateMachine.SetState<Garlalor.WarriorMonk.InGameTouchToRestartState>();
			}
		}
	}
	public void Standby()
	{
		_stateMachine.SetState<Garlalor.WarriorMonk.InGameStandbyState>();
	}
	public void StartPlaying()
	{
		_stateMachine.SetState<Garlalor.WarriorMonk.InGamePlayingState>();
	}
	public void EndGame()
	{
        _stateMachine.SetState<Garlalor.WarriorMonk.InGameLevelEndState>();
	}
	public void RestartFiniteGameFromOriginalStart()
	{
		// Acts only in the finite mode; in any other mode this call does nothing.
		Garlalor.WarriorMonk.FiniteGameMode gameMode = Garlalor.WarriorMonk.InGameData.CurrentGame as Garlalor.WarriorMonk.FiniteGameMode;
		if(gameMode != null)
		{
			// RestartLevel must run before StartGameRound, so the round starts with empty leaf and
			// checkpoint lists and the original spawn point.
			gameMode.RestartLevel(this);
			StartGameRound();
		}
	}
	public void Restart()
	{
		StartGameRound();
	}
	public void BackToHome()
	{
		this.BackToHomeScene(false);
	}
	public void BackToLevelsScreen()
	{
		this.BackToHomeScene(true);
	}

	public void TryToSaveMe()
	{
		// Tries gems first, then wooden fish when PlayerPreservation.ShouldUseCoinToSaveMe says
		// so, and otherwise an in-app purchase.
		if(CanSaveMeWithGem())
			this.SaveMeWithGem();
		else if (Garlalor.WarriorMonk.PlayerPreservation.ShouldUseCoinToSaveMe())
			this.TrySaveMeWithCoin();
		else
			this.TrySaveMeWithRealMoney();
	}

	#endregion;

	#region Public properties
	public bool IsPaused { get { return _stateMachine.IsInState<Garlalor.WarriorMonk.InGamePauseState>(); } }

	public void UpdateCameraMode()
	{
        MonoSingleton<CameraManager>.Instance.SetMode(Garlalor.WarriorMonk.InGameData.CurrentGame.HasParallaxBackground ? CameraMode.InGameParallax : CameraMode.InGameNoParallax);
	}

	public void ShowUpgradeDetailPane(bool popupMode, bool isCloudShow, System.Action onHide)
	{
		_upgradeDetailPane.Show(popupMode, isCloudShow, onHide);
	}
	#endregion

	public void TrySaveMeWithRealMoney()
	{
		if(Iap.Delegate.CheckIfCanPurchaseNow())
		{
			// Callbacks are set before the purchase starts: success runs SaveMe, and the failure
			// callback is cleared.
			Iap.Delegate.OnPurchaseSucceeded = SaveMe;
			Iap.Delegate.OnPurchaseFailed = null;
			Iap.Delegate.StartPurchase(IapProduct.SaveMeProductID, 1, 0);
		}
	}

	void OnUpgradeButtonClicked()
	{
		// The save-me view is hidden while the upgrade pane is open, and the pane's onHide
		// callback shows it again.
		ShowUpgradeDetailPane(true, false, () =>
		{
			_player.InGameUI.SaveMeView.gameObject.SetActive(true);
		});
		_player.InGameUI.SaveMeView.gameObject.SetActive(false);
	}

	#region Unity hooks
	void Start()
	{
		// InitStates must finish before any state change; the first round waits in
		// StartGameNextFrame until all of this is done.
		_pauseCountdownText.gameObject.SetActive(false);
		this.InitCameras();
		this.InitLevelNecessities();
		this.InitPlayer();
		this.InitStates();
		_player.Model.OnDead += OnPlayerDead;
        _player.Model.OnSkyModeStart += OnSkyModeStart;
        _player.Model.OnSkyModeStop += OnSkyModeStop;
        _player.OnFinishFiniteLevel += OnFinishFiniteLevel;
		_player.InGameUI.SaveMeView.SaveMeButton.OnClick += TryToSaveMe;
		_player.InGameUI.SaveMeView.ContinueButton.OnClick += EndGame;
		_player.InGameUI.SaveMeView.CloseButton.OnClick += EndGame;
		_player.InGameUI.SaveMeView.UpgradeButton.OnUpgradeButtonClicked += OnUpgradeButtonClicked;
		StartCoroutine(StartGameNextFrame());
	}

	void OnDestroy()
	{
		// Pops the states before stopping the level objects, and restores Time.timeScale to 1 for
		// the next scene.
		_stateMachine.PopAllStates();
        _levelNecessities.Stop();
        Time.timeScale = 1;

        // Detaches every handler attached in Start, so the player's UI and model stop calling into
        // this destroyed object.
        _player.InGameUI.SaveMeView.SaveMeButton.OnClick -= TryToSaveMe;
        _player.InGameUI.SaveMeView.ContinueButton.OnClick -= EndGame;
        _player.InGameUI.SaveMeView.CloseButton.OnClick -= EndGame;
		_player.Model.OnDead -= OnPlayerDead;
        _player.Model.OnSkyModeStart -= OnSkyModeStart;
        _player.Model.OnSkyModeStop -= OnSkyModeStop;
        _player.OnFinishFiniteLevel -= OnFinishFiniteLevel;

		_player.InGameUI.SaveMeView.UpgradeButton.OnUpgradeButtonClicked -= OnUpgradeButtonClicked;
	}

    void OnSkyModeStart()
    {
        // The UI stays hidden while a white mask covers the switch. Inside the callback, level
        // components reset around the player, who is lifted to y 200.1 with zero vertical speed
        // and put in the fly state before the UI returns.
        _player.InGameUI.gameObject.SetActive(false);
        LoadingManager.DisplayWhiteMask(.2f, .05f, () =>
        {
            _levelNecessities.ShowSkyParallax();
            _levelNecessities.ComponentManager.Reset(_player.transform.position);
            _player.Model.StopFlyOnLotus();
            _player.Chaser.Hide();
            _player.transform.SetPositionY(200.1f);
            _player.MoveData.VerticalSpeed = 0;
            _player.PlayerCamera.Reset(false);
            _player.EnterFlyState();
            _player.InGameUI.gameObject.SetActive(true);
        });
    }

    void OnSkyModeStop()
    {
        // Switches back only while the player is in an active state.
        if (_player.IsInActiveState)
        {
            _player.InGameUI.gameObject.SetActive(false);
            LoadingManager.DisplayWhiteMask(.2f, .05f, () =>
            {
                _levelNecessities.ShowNormalParallax();
                _levelNecessities.ComponentManager.Reset(_player.transform.position);
                _player.MoveData.VerticalSpeed = 0;
                // Drops the player to y 0.1, brings the chaser back after a cooldown of 2,
                // restores ground speed and starts the run.
                _player.transform.SetPositionY(.1f);
                _player.PlayerCamera.Reset(true);
                _player.Chaser.ShowAndCooldown(2);
                _player.MoveData.HorizontalSpeed = GameConfig.Player_HorizontalSpeedOnGround;
                _player.StartRun();
                _player.InGameUI.gameObject.SetActive(true);
            });
        }
    }
    #endregion

    void BackToHomeScene(bool goToLevelsScreen)
	{
		// Marks quitting before SetDead so that OnPlayerDead skips the save-me and end flows.
		Time.timeScale = 1;
		_isQuittingInGame = true;
		_player.Model.SetDead();
		HomeScreen.GoToLevelsScreen = goToLevelsScreen;
		LoadingManager.LoadScene("HomeScreen", true);
	}

	void OnApplicationPause()
	{
		// Pauses only when the app is paused during the playing state with an active player.
		if(_stateMachine.CurrentStateType == typeof(Garlalor.WarriorMonk.InGamePlayingState))
		{
			if(_player.IsInActiveState)
			{
				this.Pause();
			}
		}
	}

	void OnPlayerDead()
	{
		if(!_isQuittingInGame)
		{
			// The infinite mode goes to save-me when wooden fish is not the payment method, or
			// when enough wooden fish is held; every other death goes through
			// OnPlayerDeadWithoutSave.
			if((Garlalor.WarriorMonk.InGameData.CurrentGame is Garlalor.WarriorMonk.InfiniteGameMode) &&
				(!Garlalor.WarriorMonk.PlayerPreservation.ShouldUseCoinToSaveMe() || HasEnoughWoodenfishToSaveMe()))
				this.GoToSaveMeState();
			else
				this.OnPlayerDeadWithoutSave();
		}
	}

	void GoToSaveMeState()
	{
		UI.HidePauseButton();
		_stateMachine.SetState<Garlalor.WarriorMonk.InGameSaveMeState>();
	}

	void OnFinishFiniteLevel()
	{
		UI.gameObject.SetActive(false);
		_delayedTimeToEndLevel = _player.Character.CelebrateAnimTime;
		// Started by name so StartGameRound can cancel it with StopCoroutine(string) when a new
		// round begins.
		StartCoroutine("GoToEndStateInSeconds");
	}

	void OnPlayerDeadWithoutSave()
	{
		// A finite-mode death waits 0.5 before touch-to-restart; any other case hides the pause
		// button and ends after 1.5.
		if(IsDeadInFiniteGame())
			StartCoroutine("GoToTouchToRestartStateInSeconds");
		else
		{
			UI.HidePauseButton();
			_delayedTimeToEndLevel = 1.5f;
			StartCoroutine("GoToEndStateInSeconds");
		}
	}

	bool IsDeadInFiniteGame()
	{
		return Garlalor.WarriorMonk.InGameData.CurrentGame is Garlalor.WarriorMonk.FiniteGameMode && _player.Model.IsDead;
	}

	IEnumerator GoToTouchToRestartStateInSeconds()
	{
		yield return new WaitForSeconds(.5f);
		_stateMachine.SetState<Garlalor.WarriorMonk.InGameTouchToRestartState>();
	}

	IEnumerator GoToEndStateInSeconds()
	{
		yield return new WaitForSeconds(_delayedTimeToEndLevel);
		_stateMachine.SetState<Garlalor.WarriorMonk.InGameLevelEndState>();
	}

	#region Init
	void InitCameras()
	{
		// Falls back to a scene search when the field was not assigned in the inspector.
		if(_playerCamera == null)
		{
			_playerCamera = FindObjectOfType(typeof(PlayerCamera)) as PlayerCamera;
		}
		UpdateCameraMode();
	}

	void InitLevelNecessities()
	{
		// The game mode is initialised before LevelNecessities reads its Level.
		Garlalor.WarriorMonk.InGameData.CurrentGame.Init(this);
		_levelNecessities = new Garlalor.WarriorMonk.LevelNecessities(_playerCamera, 
																  _player,
																  Garlalor.WarriorMonk.InGameData.CurrentGame.Level);
	}

	void InitPlayer()
	{
		_player.ClearState();
		this.UpdatePlayerCharacterModel();
		this.UpdatePlayerCharacterCostume();
	}

	void InitStates()
	{
		_stateMachine = new StateMachine("InGame", false);
		_stateMachine.RegisterState(new Garlalor.WarriorMonk.InGamePlayingState(this));
		_stateMachine.RegisterState(new Garlalor.WarriorMonk.InGameStandbyState(this));
		_stateMachine.RegisterState(new Garlalor.WarriorMonk.InGamePauseState(this));
		_stateMachine.RegisterState(new Garlalor.WarriorMonk.InGameSaveMeState(this));
		_stateMachine.RegisterState(new Garlalor.WarriorMonk.InGameLevelEndState(this));
		_stateMachine.RegisterState(new Garlalor.WarriorMonk.InGameTouchToRestartState(this));
	}
	#endregion

	IEnumerator StartGameNextFrame()
	{
		// Defers the first round to the end of the first frame, then hides the loading screen and
		// starts the level objects.
		yield return new WaitForEndOfFrame();
		LoadingManager.Hide();
		_levelNecessities.Start();
		StartGameRound();
	}

	#region Game State
	void StartGameRound()
	{
		SessionPlayTime++;
		InitPlayer();
		_levelNecessities.ShowNormalParallax();
		_player.Input.Reset();
		// Cancels any pending end or touch-to-restart from a previous death so it cannot fire into
		// the new round.
		StopCoroutine("GoToEndStateInSeconds");
		StopCoroutine("GoToTouchToRestartStateInSeconds");
		// The mode sets up its data before power-ups reset and the playing state is entered; the
		// player respawns last.
		Garlalor.WarriorMonk.InGameData.CurrentGame.OnStartGameRound(this);
		Garlalor.WarriorMonk.InGameData.ResetPowerupProperties();
		_stateMachine.SetState<Garlalor.WarriorMonk.InGamePlayingState>();
		_player.RespawnAndResetLevel();
	}

	void SavePlayerToInfiniteGame(Vector3 position)
	{
		// Respawns in place without resetting the level, then re-enters the playing state.
		_player.Respawn(position, false);
		_stateMachine.SetState<Garlalor.WarriorMonk.InGamePlayingState>();
	}
	#endregion

	#region Resource
	void UpdatePlayerCharacterModel()
	{
		// Instantiate names copies after the prefab with "(Clone)" added, so the model is rebuilt
		// only when the selected character changed or none exists.
		if(_player.Character == null || !_player.Character.name.StartsWith(MonoSingleton<CharacterManager>.Instance.CurrentCharacterPrefab.name))
		{
			if(_player.Character != null)
			{
				// The parachute is detached before the old character object is destroyed.
				_player.DetachParachute();
				Garlalor.Utils.PlatformUtil.DestroyObject(_player.Character.gameObject);
			}
			GameObject characterPrefab = MonoSingleton<CharacterManager>.Instance.CurrentCharacterPrefab;
			if(characterPrefab != null)
			{
				GameObject characterInstance = Instantiate(characterPrefab) as GameObject;
				_player.SetCharacter(characterInstance);
			}
			else
				Debug.LogError("Couldn't find prefab for player.");
		}
	}

	void UpdatePlayerCharacterCostume()
	{
		_player.Character.CostumeMaterial = MonoSingleton<CharacterManager>.Instance.CurrentCharacterMaterial;
		_player.Character.UpdateWinterCostume();
	}
	#endregion

	#region Save Me
	bool CanSaveMeWithGem()
	{
        return false;
	}

	bool HasEnoughWoodenfishToSaveMe()
	{
		// The save price is scaled by 100 when paid in wooden fish; a price of 2 needs 200.
		return Garlalor.WarriorMonk.PlayerPreservation.CurrentNumOfWoodenfish >= _player.Model.GetCurrentSaveMePrice() * 100;
	}

	void SaveMeWithGem()
	{
		int gemPrice = _player.Model.GetCurrentSaveMePrice();
		Garlalor.WarriorMonk.PlayerPreservation.CurrentNumOfGem -= gemPrice;
		TalkingDataUtil.ConsumeGem("SaveMe", 1, gemPrice);
		Garlalor.WarriorMonk.PlayerPreservation.Save();
		this.SaveMe();
	}

	void TrySaveMeWithCoin()
	{
		// Charges, logs and saves before calling SaveMe; without enough wooden fish the game ends
		// instead.
		int woodenfishPrice = _player.Model.GetCurrentSaveMePrice() * 100;
		if(Garlalor.WarriorMonk.PlayerPreservation.CurrentNumOfWoodenfish >= woodenfishPrice)
		{
			TalkingDataUtil.ConsumeCoin("SaveMe", 1, woodenfishPrice);
			Garlalor.WarriorMonk.PlayerPreservation.CurrentNumOfWoodenfish -= woodenfishPrice;
			Garlalor.WarriorMonk.PlayerPreservation.Save();
			this.SaveMe();
		}
		else
			this.EndGame();
	}

	void SaveMe()
	{
		// Pops every state before the mask; the respawn keeps the player's x and z but sets y to
		// 0.1.
		_stateMachine.PopAllStates();
		Garlalor.WarriorMonk.PlayerPreservation.NumOfSaveMe++;
		LoadingManager.DisplayMask(.2f, .05f, () =>
		{
			Vector3 position = new Vector3(_player.transform.position.x, .1f, _player.transform.position.z);
			_player.Model.SavePlayer();
			SavePlayerToInfiniteGame(position);
			_player.StartRun();
		});
	}

	void EnterShopAndBuyGemToSaveMe()
	{
		// Opens the shop's gem page under the UI camera. When the shop closes, the in-game UI and
		// the parallax camera return, and the save is paid with gems if possible, otherwise the
		// game ends.
		this.UI.gameObject.SetActive(false);
		MonoSingleton<CameraManager>.Instance.SetMode(CameraMode.UI);
		MonoSingleton<Preload>.Instance.ShopScreen.Show(() =>
		{
			this.UI.gameObject.SetActive(true);
			MonoSingleton<CameraManager>.Instance.SetMode(CameraMode.InGameParallax);
			if(this.CanSaveMeWithGem())
				this.SaveMeWithGem();
			else
				this.EndGame();
		});
		MonoSingleton<Preload>.Instance.ShopScreen.Content.ShowGemsPage();
	}
	#endregion
}
