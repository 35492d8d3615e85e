/*
 * Boots the app from an additively loaded Preload scene. Awake keeps its objects alive across
 * scene loads and initializes platform settings and app services. Start may load the home screen
 * in the background while a progress bar tracks it. Pause, resume and destroy events save player
 * data and schedule a local notification for when lives are full.
 */
using UnityEngine;
using System.Collections;
using Garlalor.WarriorMonk;

public class Preload : MonoSingleton<Preload> {

	[SerializeField]
	GameObject[] _objects;
	[SerializeField]
	ShopScreen _shopScreen;
	[SerializeField]
	FiniteLevelConfigs _finiteLevelConfigs;
	[SerializeField]
	PlatformSetting _platformDetection;
	[SerializeField]
	GameObject _debug;
	[SerializeField]
	bool _isInTestingEnvironment;
	[SerializeField]
	ProgressBar _progress;

	/// <summary>
	/// True when lives were full at start or the last resume; a notification is scheduled only if
	/// lives have since dropped below the maximum.
	/// </summary>
	static bool _needNotification;
	private static bool _needToGoToHomeScreen = true;

	private AsyncOperation _async;
	
	/// <summary>
	/// The static flag carries the argument into Start of the newly loaded scene; it stays true
	/// when the scene opens without this call.
	/// </summary>
	public static void Load(bool needToGoToHomeScreen) {
		if (FindObjectOfType(typeof(Preload)) == null) {
			_needToGoToHomeScreen = needToGoToHomeScreen;
			Application.LoadLevelAdditive("Preload");
		}
	}

	public ShopScreen ShopScreen {
		get {
			return _shopScreen;
		}
	}

	public FiniteLevelConfigs FiniteLevelConfigs {
		get {
			return _finiteLevelConfigs;
		}
	}
	
	public PlatformSetting PlatformSetting {
		get {
			return _platformDetection;
		}
	}
	
	public bool AllowToPopupQuitDialog { get; set; }

	/// <summary>
	/// Outside a debug build the debug object reads as off and cannot be turned on.
	/// </summary>
	public bool IsDebugOn {
		get {
			if (_platformDetection.IsDebugVersion) {
				return _debug.activeSelf;
			} else {
				return false;
			}
		}
		set {
			_debug.SetActive (_platformDetection.IsDebugVersion ? value : false);
		}
	}

	private void Awake() {
		// prepare objects for the app
		DontDestroyOnLoad(gameObject);
		foreach (GameObject gameObject in _objects) {
			DontDestroyOnLoad(gameObject);	
		}

		_needNotification = PlayerPreservation.NumOfLives == GameConfig.Player_MaxExplicitLives;

		_platformDetection.Init ();
		AppInitializer.Init ();

		// initialize store after being sure of which platform it is
		_shopScreen.gameObject.SetActive (true);
	}

	private IEnumerator LoadSence () {
		_async = Application.LoadLevelAsync ("HomeScreen");
		// With activation held, Unity stops loading progress at 0.9; the loop waits for that
		// point, then lets the scene activate.
		_async.allowSceneActivation = false;

		while (!_async.isDone & _async.progress < 0.9f) {
			yield return new WaitForEndOfFrame ();
		}
		_async.allowSceneActivation = true;

		yield return _async;
	}

	void Start ()
	{
		_shopScreen.gameObject.SetActive (false);

		// With no home-screen load there is no progress to show, so the bar is removed at once.
		if (_needToGoToHomeScreen && !_isInTestingEnvironment) {
			HomeScreen.GoToLevelsScreen = false;
			StartCoroutine(LoadSence());
		} else {
			DestroyProgressBar();
		}
		
		AllowToPopupQuitDialog = true;
	}

	void OnDestroy() {
		// if still need the notification and the lives is not currently full
		if (_needNotification && PlayerPreservation.NumOfLives < GameConfig.Player_MaxExplicitLives) {
			
			// Unlike the pause path, _needNotification is not cleared after scheduling here.
			AndroidUtils.scheduleNotification(PlayerLivesManager.GetRemainingSecondsOfFullExplicitLive(), LocalizedStrings.GAME_TITLE,
			              LocalizedStrings.FULL_EXPLICIT_LIVE_LOCAL_NOTIFICATION_TICKER, LocalizedStrings.FULL_EXPLICIT_LIVE_LOCAL_NOTIFICATION_TICKER, string.Empty, -1);
			
		}

		AppInitializer.Destroy ();
	}
	
	void OnApplicationPause(bool pause) {
		if (pause) {
			TalkingDataUtil.StopSession();
			// Player data is flushed before the app goes to the background.
			PlayerPreservation.Save ();

			// if still need the notification and the lives is not currently full
			if (_needNotification && PlayerPreservation.NumOfLives < GameConfig.Player_MaxExplicitLives) {
				
				AndroidUtils.scheduleNotification(PlayerLivesManager.GetRemainingSecondsOfFullExplicitLive(), LocalizedStrings.GAME_TITLE,
				              LocalizedStrings.FULL_EXPLICIT_LIVE_LOCAL_NOTIFICATION_TICKER, LocalizedStrings.FULL_EXPLICIT_LIVE_LOCAL_NOTIFICATION_TICKER, string.Empty, -1);

				// Cleared so repeated pauses schedule the notification only once until resume
				// re-arms it.
				_needNotification = false;
			}

		} else {
			// Re-armed only if lives are full; then timed content and life charge are refreshed
			// for the time spent away.
			_needNotification = PlayerPreservation.NumOfLives == GameConfig.Player_MaxExplicitLives;

			TalkingDataUtil.StartSession();
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				AppStatusReportBinding.Report();
			}
			
			// update the acquired content when the player comes back to foreground
			ExpirableContentManager.UpdateAllTime();

			// charge player lives
			PlayerLivesManager.RefreshCharge();
		}
	}

	void DestroyProgressBar() {
		Destroy (_progress.gameObject);
	}

	// Update is called once per frame	
	void Update ()
	{
		// for loading progress
		if (_async != null && _progress != null) {
			_progress.SetLevel(_async.progress, 1);
			
			// Once destroyed, Unity's null check on _progress fails, so this block stops running.
			if (_async.progress == 1) {
				DestroyProgressBar();
			}
		}

		// for app quit
		if (AllowToPopupQuitDialog) {
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu)) {
				// Data is saved before handing the exit to CmBillingAndroid.
				PlayerPreservation.Save ();
				CmBillingAndroid.Instance.ExitWithUI ();
			}
		}
	}
}
