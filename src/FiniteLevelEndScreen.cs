/*
 * Runs the end-of-level screen for a finite level. Callers first pass the level through
 * SetCurrentFiniteLevel, then the outcome through SetLevelResult, IsSuccess and LevelStarCount,
 * and finally call SetModeBasedOnLevelResult to pick which window comes first. If a mission was
 * completed, the mission window shows first and the level-end window slides in only after that
 * session ends. Otherwise the level-end window appears at once and the success or fail audio
 * plays. On success the stars animate after a delay with UI input switched off, optionally
 * followed by a badge pop, and input comes back just before the treasure chest opens.
 */
using UnityEngine;
using System.Collections;
using Garlalor.Kit;
using Garlalor.Utils;
using Garlalor.Utils.Animation;
using Garlalor.WarriorMonk;


public class FiniteLevelEndScreen : MonoBehaviour {
	
	[SerializeField] InGame _ingame;
	
	[SerializeField] TextMesh _title;
	
	[SerializeField] tk2dUIItem _restartButton;
	
	[SerializeField] tk2dUIItem _nextLevelButton;
	
	[SerializeField] tk2dUIItem _backButton;
	
	[SerializeField] TextMesh _priceToReplay;
	
	[SerializeField] Color[] _gradeColors;
	
	[SerializeField] tk2dSprite _grade;
	
	[SerializeField] TextMesh _gradeText;
	
	[SerializeField] AudioClip _gradeTextAudioClip;
	
	[SerializeField] StarsHud _starsHud;
	
	[SerializeField] tk2dSprite _badge;
	
	[SerializeField] ParticleEmitter _badgeShine;
	
	[SerializeField] AudioClip _badgeShineAudioClip;
	
	[SerializeField] tk2dUIItem _missionButton;
	
	[SerializeField] tk2dUIItem _leaderboardButton;
	
	[SerializeField] ShopButton _shopButton;
	
	[SerializeField] PlayerInfoBoard _playerInfoBoard;
	
	[SerializeField] tk2dUIItem _homeButton;
	
	[SerializeField] Transform _windowsParent;
	
	[SerializeField] Transform _finiteLevelEndWindow;
	
	[SerializeField] MissionWindow _missionWindow;
	
	[SerializeField] PlayerProfileWindow _playerProfileWindow;
	
	[SerializeField] TreasureChestsView _treasureBoxReward;
	
	[SerializeField] UpgradeButton _upgradeButton;
	
	[SerializeField] GameObject _challengeMode;
	
	[SerializeField] GameObject _checkPointMode;
	
	[SerializeField] GiftBagButton _giftBagButton;
	
	/// <summary>
	/// Local X of the restart button while the upgrade button is visible; when the upgrade button
	/// is hidden the restart button is placed at X 0 instead.
	/// </summary>
	[SerializeField] float _restartButtonPositionX;
	
	[SerializeField] float _restartButtonPositionY;
	
	[SerializeField] tk2dUIItem _weiboShareButton;
	
	[SerializeField] tk2dUIItem _weixinShareButton;

	/// <summary>
	/// Set by SetCurrentFiniteLevel; the restart handler does nothing while this is still null.
	/// </summary>
	private FiniteLevel _currentFiniteLevel;
	/// <summary>
	/// Set only through IsSuccess, separately from the success argument of SetLevelResult; it
	/// chooses between success audio plus star animation and fail audio in TryPlayLevelStarsAnim.
	/// </summary>
	private bool _isSuccess;

	/// <summary>
	/// Copied from getHeroBadgeThisTime in SetLevelResult; when true the badge pops in after the
	/// stars and before the chest opens.
	/// </summary>
	private bool _rewardHeroBadge;

	/// <summary>
	/// Both share texts stay null until SetShareText is called.
	/// </summary>
	private string _weiboShareText;
	private string _weixinShareText;
	
	
	/// <summary>
	/// Must run before SetLevelResult, which hands the stored level to the treasure chest view; it
	/// also enables exactly one of the challenge or checkpoint mode objects, chosen by
	/// InGameData.IfUseCheckpoint.
	/// </summary>
	public void SetCurrentFiniteLevel(FiniteLevel finiteLevel){
		_currentFiniteLevel = finiteLevel;
		_title.text = LocalizedStrings.Get(_currentFiniteLevel.ConfigData.Title);
		_priceToReplay.text = finiteLevel.GetNumOfWoodenfishToPlay().ToString();
		_challengeMode.SetActive(!InGameData.IfUseCheckpoint);
		_checkPointMode.SetActive(InGameData.IfUseCheckpoint);
	}
	
	public int LevelStarCount{
		set{
			_starsHud.SetStarCount(value);
		}
	}
	
	public bool IsSuccess{
		set{
			_isSuccess = value;
		}
	}
	
	public void UpdatePlayerInfoBoard(){
		_playerInfoBoard.UpdateCounts();
	}
	
	/// <summary>
	/// goldenleafCount indexes _gradeColors directly, so the array needs at least goldenleafCount +
	/// 1 entries; e.g. 2 leaves picks _gradeColors[2] for both the sprite and the text, plus the
	/// VERYGOOD message.
	/// </summary>
	public void SetLevelResult(bool success, int previousScore, int goldenleafCount, bool alreadyGotHeroBadge, bool getHeroBadgeThisTime){
		_treasureBoxReward.SetWindowData(previousScore, goldenleafCount, alreadyGotHeroBadge, getHeroBadgeThisTime, _currentFiniteLevel);
		
		// The grade sprite is active only on success and starts at zero scale, so it stays
		// invisible until something scales it up.
		_grade.gameObject.SetActive(success);
		_grade.gameObject.transform.localScale = new Vector3(0, 0, 0);
		_grade.color = _gradeColors[goldenleafCount];
		_gradeText.renderer.material.color = _gradeColors[goldenleafCount];
		
		// Counts 0 to 3 map to pass, good, very good and perfect; any other value leaves the
		// previous grade text in place.
		switch (goldenleafCount) {
		case 0:
			_gradeText.text = LocalizedStrings.FINITE_MES_PASS;
			break;
		case 1:
			_gradeText.text = LocalizedStrings.FINITE_MES_GOOD;
			break;
		case 2:
			_gradeText.text = LocalizedStrings.FINITE_MES_VERYGOOD;
			break;
		case 3:
			_gradeText.text = LocalizedStrings.FINITE_MES_PERFECT;
			break;
		default:
			break;
		}
		
		_rewardHeroBadge = getHeroBadgeThisTime;
	}
	
	/// <summary>
	/// TryShowIfAnyMissionComplete is given OnMissionWindowSessionFinish as its callback; on true
	/// the mission view is shown without a back button and the stars wait for that callback,
	/// otherwise the level-end window and star sequence start now.
	/// </summary>
	public void SetModeBasedOnLevelResult(){
		if(_missionWindow.TryShowIfAnyMissionComplete(_ingame.Player, OnMissionWindowSessionFinish)) {
			ShowMissionWindow(false);
		} else {
			ShowLevelEndWindow();
			TryPlayLevelStarsAnim();
		}
	}

	/// <summary>
	/// Both texts are formatted with the localized title as the first argument and the leaf count
	/// as the second.
	/// </summary>
	public void SetShareText(string title, int leafCount){
		_weiboShareText = string.Format(LocalizedStrings.FINITE_WEIBO_SHARE_TEXT, LocalizedStrings.Get(title), leafCount);
		_weixinShareText = string.Format(LocalizedStrings.FINITE_SHARE_TO_TIMELINE_TEXT, LocalizedStrings.Get(title), leafCount);
	}

	void ShowPlayerProfileWindow(){
		_playerProfileWindow.Show(this.gameObject, 1);
		_playerProfileWindow.SetLeaderboard(LeaderboardConfig.LeaderboardTotalGoldenLeaf);
	}

	/// <summary>
	/// Hides this screen while the upgrade pane is open; the pane's callback reactivates it, which
	/// reruns OnEnable, so buttons are re-hooked and the opening scale animation plays again.
	/// </summary>
	void ShowUpgradeDetailPane () {
		_ingame.ShowUpgradeDetailPane(true, true, () => gameObject.SetActive(true));
		gameObject.SetActive (false);
	}
	
	void TryPlayLevelStarsAnim(){
		if(_isSuccess){
			_ingame.Audios.PlaySuccess();
			AnimateLevelStars(_rewardHeroBadge);
		}
		else {
			_ingame.Audios.PlayFail();
		}
	}
	
	/// <summary>
	/// Stars and badge are zeroed first so nothing shows during the 1.5 s wait before the shine
	/// starts.
	/// </summary>
	void AnimateLevelStars(bool animBadge){
		_starsHud.ZeroScaleAllStars();
		_badge.transform.localScale = Vector3.zero;
		StartCoroutine(DelayedAnimLevelStars(1.5f, animBadge));
	}
	
	IEnumerator DelayedAnimLevelStars(float time, bool animBadge) {
		// Input stays off from here until AnimLevelGradeText runs at the end of the chain, so no
		// button responds mid-animation.
		tk2dUIManager.Instance.InputEnabled = false;
		
		yield return new WaitForSeconds(time);
		// Chain order: star shine, then the badge pop if earned, then the step that re-enables
		// input and opens the chest.
		_starsHud.StartShineAnim(()=>{
			if(animBadge)
				AnimBadge();
			else
				AnimLevelGradeText();
		});
	}
	
	void AnimBadge() {
		// Runs only while this object is active; otherwise neither the badge animation nor the
		// following grade text step runs.
		if(gameObject.activeSelf) {
			SequentialAnim animKey = new SequentialAnim();
			// Badge grows from the zero scale set in AnimateLevelStars to 2 over 0.2 s with sine
			// ease-in, then settles back to 1 over 0.3 s.
			animKey.AddKey(_badge.transform.LocalScaleTo(Vector3.one * 2f, 0.2f, AnimEaseType.SineEaseIn, AnimLoopType.Once));
			animKey.AddKey(_badge.transform.LocalScaleTo(Vector3.one, 0.3f, AnimEaseType.Linear, AnimLoopType.Once));
		
			animKey.OnStart += () => {
				if(_badgeShine != null)
					_badgeShine.gameObject.SetActive(true);
				MonoSingleton<AudioManager>.Instance.PlayUIAudio(_badgeShineAudioClip, 1f);
			};
		
			// The chain continues to the grade text step only once the sequence stops, after the
			// shine is hidden.
			animKey.OnStop += () => {
				if(_badgeShine != null)
					_badgeShine.gameObject.SetActive(false);
				AnimLevelGradeText ();
			};
		
			AutoMonoSingleton<AnimManager>.Instance.StartAnim(animKey, _badge);
		}
	}
	
	void AnimLevelGradeText(){
		tk2dUIManager.Instance.InputEnabled = true;		
		_treasureBoxReward.OpenTreasureChest();
	}
	
	//-----------------------------------------------------------------
	// Unity messages
	
	void OnEnable(){
		// Each activation reparents the mission window under _windowsParent at local Y 20 and
		// shows it in level-end popup mode; every handler hooked below is removed one-for-one in
		// OnDisable, so a new subscription needs a matching removal there or it fires twice after
		// re-enabling.
		UpdateGiftBagButton();
		_missionWindow.EnterShop = EnterShop;
		_missionWindow.transform.parent = _windowsParent;
		_missionWindow.transform.SetLocalPositionY(20);
		_missionWindow.Show (MissionWindow.PopupMode.PopupAtLevelEnd);
		
		_shopButton.Show();
		_shopButton.UIItem.OnClick += EnterShop;
		
		_giftBagButton.gameObject.SetActive(true);
		_giftBagButton.UIItem.OnClick += ShowGiftBagPane;
		
		_restartButton.OnClick += OnRestartButtonClicked;
		_nextLevelButton.OnClick += OnNextButtonClicked;
		_backButton.OnClick += AnimToLevelEndWindow;
		_missionButton.OnClick += AnimToMissionWindow;
		_leaderboardButton.OnClick += ShowPlayerProfileWindow;
		_upgradeButton.OnUpgradeButtonClicked += ShowUpgradeDetailPane;
		
		_weiboShareButton.OnClick += ShareWithWeibo;
		_weixinShareButton.OnClick += ShareWithWeixin;
		
		// The window grows from zero height to full scale over 0.2 s, and the home button stays
		// disabled for the first 0.5 s.
		_finiteLevelEndWindow.localScale = new Vector3(1f, 0f, 1f);
		_finiteLevelEndWindow.scaleTo(.2f, 1f);
		DisableBackButton();
		StartCoroutine(EnableBackButtonInSeconds(0.5f));
		
		// The upgrade button hides once the current character is at max level, and then the
		// restart button moves to X 0; with it visible the restart button sits at
		// (_restartButtonPositionX, _restartButtonPositionY).
		_upgradeButton.gameObject.SetActive(!MonoSingleton<CharacterManager>.Instance.CurrentCharacter.IsMaxLevel);
		_upgradeButton.UpdateUpgradeButtonInfo(true, false, MonoSingleton<CharacterManager>.Instance.CurrentCharacter);
		_restartButton.transform.SetLocalPositionX(_upgradeButton.gameObject.activeSelf ? _restartButtonPositionX : 0);
		_restartButton.transform.SetLocalPositionY(_restartButtonPositionY);
	}

	void OnDisable(){
		// Shop and gift bag buttons are hidden as well as unhooked, so they leave together with
		// the screen.
		if(_shopButton != null) {
			_shopButton.Hide();
			_shopButton.UIItem.OnClick -= EnterShop;
		}
		
		if(_giftBagButton != null) {
			_giftBagButton.gameObject.SetActive(false);
			_giftBagButton.UIItem.OnClick -= ShowGiftBagPane;
		}
		
		_restartButton.OnClick -= OnRestartButtonClicked;
		_nextLevelButton.OnClick -= OnNextButtonClicked;
		_backButton.OnClick -= AnimToLevelEndWindow;
		_missionButton.OnClick -= AnimToMissionWindow;
		_leaderboardButton.OnClick -= ShowPlayerProfileWindow;
		_upgradeButton.OnUpgradeButtonClicked -= ShowUpgradeDetailPane;
		
		_weiboShareButton.OnClick -= ShareWithWeibo;
		_weixinShareButton.OnClick -= ShareWithWeixin;
	}

	void ShareWithWeibo(){
		MonoSingleton<ShareManager>.Instance.ShareToWeibo(_weiboShareText);
	}
	
	void ShareWithWeixin(){
		MonoSingleton<ShareManager>.Instance.ShareToWeixin(_weixinShareText);     
	}

	void ShowGiftBagPane(){
		_ingame.GiftBagPane.Show(true, true);
		// The pane is parented under this screen; after a purchase succeeds it deactivates itself
		// and the gift bag button is refreshed.
		_ingame.GiftBagPane.transform.parent = transform;
		_ingame.GiftBagPane.GiftBagPurchaseSucceeded = ()=>{
			_ingame.GiftBagPane.gameObject.SetActive(false);
			UpdateGiftBagButton();
		};
	}
	
	void EnterShop(){
		// Deactivating here runs OnDisable and unhooks this screen's buttons; the shop's close
		// callback reactivates it, which hooks them again.
		gameObject.SetActive(false);
		Preload.Instance.ShopScreen.Show(()=>{gameObject.SetActive(true);});
	}
	
	void EnterShopCoinsPage(){
		EnterShop();
		// The coins page is requested right after the shop has been shown.
		Preload.Instance.ShopScreen.Content.ShowCoinsPage();
	}

	void OnRestartButtonClicked(){
		// ConsumeWoodenfishToPlay returning true restarts from the level's original start; false
		// raises an OK/Cancel alert that is given EnterShopCoinsPage as its callback.
		if(_currentFiniteLevel != null){
			if(_currentFiniteLevel.ConsumeWoodenfishToPlay())
				_ingame.RestartFiniteGameFromOriginalStart();
			else {
				MonoSingleton<AlertManager>.Instance.AlertOkCancel(
					MonoSingleton<ItemManager>.Instance.GetMessageWhenNoEnoughCoins(), 
					LocalizedStrings.OK, 
					LocalizedStrings.CANCEL,
					EnterShopCoinsPage
				);
			}
		}
	}
	
	void OnNextButtonClicked(){
		// If a next level exists it is recorded in the static LevelNeedToShowOnLoad after leaving
		// for the levels screen.
		_ingame.BackToLevelsScreen();
		if(_currentFiniteLevel.NextLevel != null)
			LevelsScreen.LevelNeedToShowOnLoad = _currentFiniteLevel.NextLevel;
	}
	
	/// <summary>
	/// These back-button methods toggle the tk2dUIItem of _homeButton, not _backButton.
	/// </summary>
	void DisableBackButton(){
		_homeButton.enabled = false;
	}
	
	IEnumerator EnableBackButtonInSeconds(float time){
		yield return new WaitForSeconds(time);
		EnableBackButton();
	}
	
	void EnableBackButton(){
		_homeButton.enabled = true;
	}
	
	//--------------------------------------------
	void OnMissionWindowSessionFinish(){
		// After sliding back to the level-end position, shows that window, starts the star
		// sequence and refreshes the player counts.
		AnimToLevelEndWindow(() => {
			ShowLevelEndWindow();
			TryPlayLevelStarsAnim();
			_playerInfoBoard.UpdateCounts();
		});
	}
	
	void ShowMissionWindow(bool showBackButton) {
		// Snaps straight to the mission view at Y -20 without a tween; AnimToMissionWindow is the
		// animated version.
		_windowsParent.transform.SetLocalPositionY(-20f);
		_shopButton.gameObject.SetActive(false);
		_giftBagButton.gameObject.SetActive(false);
		_backButton.gameObject.SetActive(showBackButton);
	}
	
	void ShowLevelEndWindow() {
		_windowsParent.transform.SetLocalPositionY(0f);
		_shopButton.gameObject.SetActive(true);
		_backButton.gameObject.SetActive(false);
		_giftBagButton.gameObject.SetActive(true);
	}
	
	void AnimToMissionWindow() {
		_shopButton.gameObject.SetActive(false);
		_backButton.gameObject.SetActive(false);
		_giftBagButton.gameObject.SetActive(false);
		// Buttons stay hidden during the 0.5 s slide to Y -20, and the back button appears only
		// when the tween completes.
		Go.to(_windowsParent, 0.5f, new GoTweenConfig()
			.localPosition(new Vector3(_windowsParent.transform.localPosition.x, -20f, _windowsParent.transform.localPosition.z))
			.setEaseType(GoEaseType.SineOut).onComplete((AbstractGoTween tween) => { 
				_backButton.gameObject.SetActive(true);
			})
		);
	}
	
	void AnimToLevelEndWindow() {
		AnimToLevelEndWindow(null);
	}
	
	void AnimToLevelEndWindow(System.Action onComplete) {
		_shopButton.gameObject.SetActive(false);
		_backButton.gameObject.SetActive(false);
		_giftBagButton.gameObject.SetActive(false);
		// Slides to Y 0 with sine ease-in over 0.5 s; shop and gift bag return on completion, the
		// back button stays hidden, and onComplete runs last.
		Go.to(_windowsParent, 0.5f, new GoTweenConfig()
			.localPosition(new Vector3(_windowsParent.transform.localPosition.x, 0f, _windowsParent.transform.localPosition.z))
			.setEaseType(GoEaseType.SineIn).onComplete((AbstractGoTween tween) => { 
				_shopButton.gameObject.SetActive(true); 
				_giftBagButton.gameObject.SetActive(true);
				if(onComplete != null) onComplete();
			})
		);
	}
	
	//Gift Bag
	void UpdateGiftBagButton(){
		// Always sets the button to the small bag.
		_giftBagButton.IsBigBag = false;
	}
}
