/*
 * Drives the in-game heads-up display. It switches which widgets are visible for tutorial,
 * infinite and finite play, copies player model values into labels and bars, and plays a
 * scroll-and-fireworks celebration at distance milestones. Start places the side groups against
 * the UI camera's width and pushes the current health, distance, coin and arrow values. It then
 * subscribes handlers to the player model's change events, and OnDestroy removes each of them. The
 * finite level stored by SetFiniteMode controls the restart buttons, which spend the level's play
 * cost before asking InGame to restart.
 */
using System;
using System.Collections;
using System.Text;
using Garlalor;
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;

public class InGameUI : MonoBehaviour {
  [SerializeField]
  private InGame _ingame = null;
  [SerializeField]
  private Player _player = null;
  [SerializeField]
  private GameObject _leftGroup = null;
  [SerializeField]
  private GameObject _rightGroup = null;

  [SerializeField]
  private LevelHud _healthHud = null;
  [SerializeField]
  private CharacterSkillBar _characterSkillBar = null;
  [SerializeField]
  private GameObject _coinCountGroup = null;
  [SerializeField]
  private TextMesh _coinCount = null;
  [SerializeField]
  private GameObject _arrowsCountGroup = null;
  [SerializeField]
  private TextMesh _arrowsCount = null;
  [SerializeField]
  private tk2dSprite _coinSprite = null;
  [SerializeField]
  private tk2dSprite _arrowSprite = null;
  [SerializeField]
  private GameObject _distanceGroup = null;
  [SerializeField]
  private TextMesh _distance = null;
  /// <summary>
  /// Kept as the last character of _stringBuilder. SetDistance strips everything except the final
  /// character, so this suffix must stay exactly one character long.
  /// </summary>
  private static readonly string DistanceUnit = "m";
  [SerializeField]
  private StarsHud _starsHud = null;
  [SerializeField]
  private TimerHud _timerHud = null;
  [SerializeField]
  private PowerupHud _powerupHud = null;
  [SerializeField]
  private tk2dUIItem _restartFiniteLevelButton = null;
  [SerializeField]
  private TextMesh _priceToRestart = null;
  [SerializeField]
  private tk2dSprite _checkpointIcon = null;
  [SerializeField]
  private tk2dSprite _challengeIcon = null;
  [SerializeField]
  private GameObject _pauseButton = null;

  [SerializeField]
  private TutorialHud _tutorialHud = null;
  [SerializeField]
  private SaveMeWindow _savemeView = null;
  [SerializeField]
  private TouchScreenToRestart _touchScreenToRestartButton = null;
  [SerializeField]
  private TextMesh _priceToRestartInTouchScreen = null;
  [SerializeField]
  private InGameConsumableButtons _consumableButtonGroup = null;


  [SerializeField]
  private tk2dSlicedSprite _scroll = null;
  [SerializeField]
  private TextMesh _scrollText = null;

  [SerializeField]
  private ParticleEmitter _fireworks1 = null;
  [SerializeField]
  private ParticleEmitter _fireworks2 = null;
  [SerializeField]
  private AudioClip _fireworkAudio = null;
  [SerializeField]
  private GameObject _giftBagCongratulationInfo = null;

  /// <summary>
  /// Set only by SetFiniteMode. While it is null, TryShowRestartButton and both restart click
  /// handlers do nothing.
  /// </summary>
  private FiniteLevel _currentFiniteLevel = null;
  public FiniteLevel CurrentFiniteLevel { get { return _currentFiniteLevel; } }
  public TutorialHud TutorialHud { get { return _tutorialHud; } }
  public CharacterSkillBar SkillBar { get { return _characterSkillBar; } }
  public SaveMeWindow SaveMeView { get { return _savemeView; } }
  public TouchScreenToRestart TouchToRestartButton { get { return _touchScreenToRestartButton; } }

  /// <summary>
  /// Holds the distance label as digits followed by DistanceUnit, and is rewritten in place on
  /// every distance change.
  /// </summary>
  private StringBuilder _stringBuilder;

  /// <summary>
  /// Current pulse tweens of the coin and arrow icons. They are kept so that pickups arriving in
  /// quick succession do not restart the pulse every time.
  /// </summary>
  private GoTween _coinIconTween = null;
  private GoTween _arrowconTween = null;
  private bool _showGiftBagInfo = false;

  /// <summary>
  /// Hides health, skill bar, counters, distance and stars, but keeps the powerup HUD (without the
  /// walk-on-water icon) and the pause button.
  /// </summary>
  public void SetTutorialMode() {
    _healthHud.gameObject.SetActive(false);
    _characterSkillBar.gameObject.SetActive(false);
    _coinCountGroup.SetActive(false);
    _arrowsCountGroup.SetActive(false);
    _distanceGroup.gameObject.SetActive(false);

    _powerupHud.gameObject.SetActive(true);
    _powerupHud.CanWalkOnWaterIcon.SetActive(false);

    _starsHud.gameObject.SetActive(false);
    _restartFiniteLevelButton.gameObject.SetActive(false);
    _pauseButton.SetActive(true);
    _savemeView.gameObject.SetActive(false);
    _checkpointIcon.gameObject.SetActive(false);
    _challengeIcon.gameObject.SetActive(false);
    _consumableButtonGroup.gameObject.SetActive(false);

    _consumableButtonGroup.IsGiftBagButtonVisible = false;
  }

  public void SetInfiniteMode() {
    _savemeView.gameObject.SetActive(false);
    _healthHud.gameObject.SetActive(true);
    // The skill bar is shown only for characters whose delegate reports a special skill. ClearBar
    // then drops any progress left from an earlier run.
    _characterSkillBar.gameObject.SetActive(_player.Character.Delegate.HasSpecialSkill());
    _characterSkillBar.ClearBar();
    _characterSkillBar.SetCharacterMode(CharacterManager.Instance.CurrentCharacter);
    _coinCountGroup.SetActive(true);
    _arrowsCountGroup.SetActive(true);
    _distanceGroup.gameObject.SetActive(true);

    _powerupHud.gameObject.SetActive(true);
    // The walk-on-water icon appears only when the stored count of that consumable is above zero.
    _powerupHud.CanWalkOnWaterIcon.SetActive(PlayerPreservation.GetConsumableCount(ConsumableType.WalkOnWater) > 0);

    _starsHud.gameObject.SetActive(false);
    _timerHud.gameObject.SetActive(false);
    _restartFiniteLevelButton.gameObject.SetActive(false);
    _pauseButton.SetActive(true);
    _checkpointIcon.gameObject.SetActive(false);
    _challengeIcon.gameObject.SetActive(false);
    // The consumable group starts hidden here; TryShowConsumableButtonGroup brings it back later.
    _consumableButtonGroup.gameObject.SetActive(false);
    _consumableButtonGroup.IsRushButtonVisible = true;
    _consumableButtonGroup.IsGiftBagButtonVisible = false;
  }

  public void SetFiniteMode(FiniteLevel finiteLevel) {
    _healthHud.gameObject.SetActive(true);
    _characterSkillBar.gameObject.SetActive(false);
    _coinCountGroup.SetActive(false);
    _arrowsCountGroup.SetActive(false);
    _distanceGroup.gameObject.SetActive(false);

    _powerupHud.gameObject.SetActive(true);
    _powerupHud.CanWalkOnWaterIcon.SetActive(false);

    _starsHud.gameObject.SetActive(true);
    _pauseButton.SetActive(true);
    _savemeView.gameObject.SetActive(false);
    // Exactly one of the checkpoint and challenge icons is shown, chosen by
    // InGameData.IfUseCheckpoint.
    _checkpointIcon.gameObject.SetActive(InGameData.IfUseCheckpoint);
    _challengeIcon.gameObject.SetActive(!InGameData.IfUseCheckpoint);
    _consumableButtonGroup.gameObject.SetActive(false);

    _consumableButtonGroup.IsGiftBagButtonVisible = false;
    _consumableButtonGroup.IsRushButtonVisible = false;
    _consumableButtonGroup.IsBuddhaPalmGroupVisible = false;

    // Stored before the price labels and TryShowRestartButton, because that method reads this
    // field to decide visibility.
    _currentFiniteLevel = finiteLevel;

    _priceToRestart.text = finiteLevel.GetNumOfWoodenfishToPlay().ToString();
    _priceToRestartInTouchScreen.text = _priceToRestart.text;
    TryShowRestartButton();
  }

  public void TryActivateConsumableButtons() {
    _consumableButtonGroup.TryActivateButtons();
  }

  /// <summary>
  /// Shows the group with its buttons deactivated when the current game allows items, and hides it
  /// otherwise. TryActivateConsumableButtons turns the buttons on later.
  /// </summary>
  public void TryShowConsumableButtonGroup() {
    if (_consumableButtonGroup == null) {
      return;
    }
    if (InGameData.CurrentGame.CanUseItem) {
      _consumableButtonGroup.ShowAndDeactivateButtons();
    } else {
      _consumableButtonGroup.gameObject.SetActive(false);
    }
  }

  public void HideConsumableButtonGroup() {
    _consumableButtonGroup.gameObject.SetActive(false);
  }

  public void HideGiftBagButton() {
    _consumableButtonGroup.IsGiftBagButtonVisible = false;
  }

  /// <summary>
  /// Acts only in infinite mode and otherwise leaves the flag untouched. The button shows once the
  /// run reaches 500, or, when no best distance exists yet (0), as soon as the run exceeds it, and
  /// in both cases only while Panda is not purchased. With best 0 and run 120 it shows; with best
  /// 300 and run 450 it does not.
  /// </summary>
  public void TryShowGiftBagButton() {
    if (InGameData.CurrentGame is InfiniteGameMode) {
      _consumableButtonGroup.IsGiftBagButtonVisible =
          (_player.Model.DistanceThisRound >= 500 ||
              (_player.Model.DistanceThisRound > PlayerPreservation.BestDistance && PlayerPreservation.BestDistance == 0)) &&
          !PlayerPreservation.IsCharacterPurchased(CharacterType.Panda);
    }
  }

  public void ShowPauseButton() {
    _pauseButton.SetActive(true);
  }

  public void HidePauseButton() {
    _pauseButton.SetActive(false);
  }

  public void HideBuddhaPalmGroup() {
    _consumableButtonGroup.IsBuddhaPalmGroupVisible = false;
  }

  public void ShowHandPointToConsumableButton() {
    _consumableButtonGroup.ShowHand();
  }
  public void HideHandPointToConsumableButton() {
    _consumableButtonGroup.HideHand();
  }

  /// <summary>
  /// showDistance selects the formatted distance text or the new-record text. showGiftBagInfo swaps
  /// the scroll text for the gift bag info object.
  /// </summary>
  public void ShowCongratulation(int distance, bool showGiftBagInfo, bool showDistance, Action onComplete) {
    _scroll.gameObject.SetActive(true);
    _scrollText.SetTextWithWordWrap(showDistance ? string.Format(LocalizedStrings.SCROLL_CONGRATULATION_TEXT, distance) : LocalizedStrings.SCROLL_CONGRATULATION_NEWRECORD, 18f);
    // Resets position and colour each time, so every call starts from the same look.
    _scroll.transform.localPosition = new Vector3(0f, -4f, -3f);
    _scroll.color = Color.white;

    _scrollText.gameObject.SetActive(!showGiftBagInfo);
    _giftBagCongratulationInfo.SetActive(showGiftBagInfo);

    GoTweenChain chain = new GoTweenChain();
    chain.setOnCompleteHandler(delegate(AbstractGoTween tween) {
      _scroll.gameObject.SetActive(false);
      // The scale tween leaves the scroll at zero scale. Restoring it here lets the next call
      // appear at full size.
      _scroll.transform.localScale = Vector3.one;
      if (onComplete != null) {
        onComplete();
      }
    });
    // The chain shakes the scroll for 1.5 s and then shrinks it to zero over 2.5 s, so the
    // completion handler runs about 4 s after play.
    chain.append(new GoTween(_scroll.transform, 1.5f, new GoTweenConfig().shake(Vector3.up * 0.1f)));
    chain.append(new GoTween(_scroll.transform, 2.5f, new GoTweenConfig().scale(Vector3.zero, false)));
    chain.play();
  }

  public void HideCongratulation() {
    _scroll.gameObject.SetActive(false);
  }

  /// <summary>
  /// Only infinite mode shows the Buddha palm group.
  /// </summary>
  public void TryShowBuddhaPalmButtonGroup() {
    if (InGameData.CurrentGame is InfiniteGameMode) {
      _consumableButtonGroup.IsBuddhaPalmGroupVisible = true;
    }
  }

  void Awake() {
    _stringBuilder = new StringBuilder();
    // Seeds the builder with "0" plus the unit, so it already ends in DistanceUnit before the
    // first SetDistance.
    _stringBuilder.Append(0);
    _stringBuilder.Append(DistanceUnit);
  }

  void Start() {
    Camera uiCamera = CameraManager.Instance.UICamera;
    float halfWidth = uiCamera.GetCameraHalfWidth();
    // The left group sits 1 unit inside the left screen edge and the right group 1.5 units inside
    // the right edge.
    _leftGroup.transform.SetPositionX(-halfWidth + 1f);
    _rightGroup.transform.SetPositionX(halfWidth - 1.5f);

    // Fallback when no player is assigned in the inspector; everything below, and OnDestroy,
    // dereferences _player without checking.
    if (_player == null) {
      _player = FindObjectOfType(typeof(Player)) as Player;
    }

    // Current values are written before subscribing, so the HUD shows correct numbers before the
    // first change event arrives.
    SetHealth(_player.Model.Health);
    SetDistance(_player.Model.DistanceThisRound);
    _coinCount.text = _player.Model.CoinCountThisRound.ToString();
    _arrowsCount.text = _player.Model.ArrowCountThisRound.ToString();
    _timerHud.SetPlayer(_player);
    _player.Model.OnDistanceChange += SetDistance;
    _player.Model.OnHealthChange += SetHealth;
    _player.Model.OnCoinCountChange += SetCoinCount;
    _player.Model.OnArrowCountChange += SetArrowsCount;
    _player.Model.OnSpecialSkillTrigger += _characterSkillBar.TriggerSpecialEffect;
    _player.Model.OnSpecialSkillChargeProgressChange += _characterSkillBar.SetBarProgress;
    _player.Model.TimedSpecialSkill.OnUpdate += UpdateSkillBarWhenSkillActive;
    _player.Model.OnFiniteLevelCollectionCountChange += SetStarsCount;
    _player.Model.OnConsumeWalkOnWater += _consumableButtonGroup.UpdateWalkOnWaterCount;
    _player.Model.OnConsumeGoldenBellMantle += _consumableButtonGroup.UpdateGoldenBellMantleCount;
    _restartFiniteLevelButton.OnClick += OnRestartButtonClicked;
    _touchScreenToRestartButton.GetComponent<tk2dUIItem>().OnClick += OnTouchToRestartButtonClicked;

    _powerupHud.SetPlayer(_player);
  }

  /// <summary>
  /// Mirrors every subscription made in Start. A handler added there must be removed here, or the
  /// player model keeps invoking this destroyed component.
  /// </summary>
  private void OnDestroy() {
    _player.Model.OnDistanceChange -= SetDistance;
    _player.Model.OnHealthChange -= SetHealth;
    _player.Model.OnCoinCountChange -= SetCoinCount;
    _player.Model.OnArrowCountChange -= SetArrowsCount;
    _player.Model.OnSpecialSkillTrigger -= _characterSkillBar.TriggerSpecialEffect;
    _player.Model.OnSpecialSkillChargeProgressChange -= _characterSkillBar.SetBarProgress;
    _player.Model.TimedSpecialSkill.OnUpdate -= UpdateSkillBarWhenSkillActive;
    _player.Model.OnFiniteLevelCollectionCountChange -= SetStarsCount;
    _player.Model.OnConsumeWalkOnWater -= _consumableButtonGroup.UpdateWalkOnWaterCount;
    _player.Model.OnConsumeGoldenBellMantle -= _consumableButtonGroup.UpdateGoldenBellMantleCount;
    _restartFiniteLevelButton.OnClick -= OnRestartButtonClicked;
    _touchScreenToRestartButton.GetComponent<tk2dUIItem>().OnClick -= OnTouchToRestartButtonClicked;
  }

  /// <summary>
  /// Re-evaluates the restart button whenever the HUD is re-enabled, for example after
  /// EnterShopCoinsPage reactivates it on leaving the shop.
  /// </summary>
  private void OnEnable() {
    TryShowRestartButton();
  }

  private void StartRun() {
    _player.StartRun();
  }

  /// <summary>
  /// The button shows when the level is finished or enough woodenfish are available. Without a
  /// finite level its state is left as it is.
  /// </summary>
  private void TryShowRestartButton() {
    if (_currentFiniteLevel != null) {
      _restartFiniteLevelButton.gameObject.SetActive(_currentFiniteLevel.IsLevelFinished() ||
                                                     _currentFiniteLevel.HaveEnoughWoodenfishToPlay());
    }
  }

  private void OnRestartButtonClicked() {
    // Restart happens only when ConsumeWoodenfishToPlay returns true; otherwise the click has no
    // effect.
    if (_currentFiniteLevel != null &&
          _currentFiniteLevel.ConsumeWoodenfishToPlay()) {
      _ingame.Restart();
    }
  }

  private void OnTouchToRestartButtonClicked() {
    if (_currentFiniteLevel != null) {
      if (_currentFiniteLevel.ConsumeWoodenfishToPlay()) {
        _ingame.Restart();
      } else {
        // When the cost cannot be paid, an OK/cancel alert is raised with EnterShopCoinsPage and
        // BackToLevels as its two callbacks.
        AlertManager.Instance.AlertOkCancel(
            ItemManager.Instance.GetMessageWhenNoEnoughCoins(),
            LocalizedStrings.OK,
            LocalizedStrings.CANCEL,
            EnterShopCoinsPage,
            BackToLevels);
      }
    }
  }

  private void SetDistance(int distance) {
    // Removes every character except the trailing unit, then inserts the new number in front. For
    // example, "153m" with distance 154 becomes "m", then "154m".
    _stringBuilder.Remove(0, _stringBuilder.Length - 1);
    _stringBuilder.Insert(0, distance);
    _distance.text = _stringBuilder.ToString();

    if (InGameData.CurrentGame is InfiniteGameMode) {
      // Milestones are every multiple of 1000 from 1000 up, plus exactly 500. The celebration also
      // fires at exactly one past a positive stored best, so with best 750 it fires at 751. These
      // tests use equality, so they match only the exact value passed in on that call.
      bool newDistanceRecord = distance % 1000 == 0 && distance >= 1000;
      bool enableGiftBagInfo = newDistanceRecord || (distance == 500);
      bool startCongradulation = enableGiftBagInfo ||
          (distance == PlayerPreservation.BestDistance + 1 && PlayerPreservation.BestDistance > 0);
      // Gift bag info replaces the scroll text only for celebrations up to 2000 while Panda is
      // unpurchased. At 3000 the scroll shows the distance text alone.
      _showGiftBagInfo = startCongradulation && distance <= 2000 && !PlayerPreservation.IsCharacterPurchased(CharacterType.Panda);

      if (startCongradulation) {
        // The distance text is used for the 500 and thousand milestones, and the new-record text
        // otherwise. When the scroll finishes, the gift bag button appears unless Panda is already
        // purchased.
        ShowCongratulation(distance, _showGiftBagInfo, enableGiftBagInfo, () => {
          _consumableButtonGroup.IsGiftBagButtonVisible = !PlayerPreservation.IsCharacterPurchased(CharacterType.Panda);
        });
        StartCoroutine(EmitFireworks());
      }
    }
  }

  /// <summary>
  /// Pulses the coin icon only when the count rises. A new pulse replaces the old one only after
  /// that has run at least 0.1 s of its 0.2 s, and killAllTweensWithTarget stops it first so two
  /// scale tweens never overlap.
  /// </summary>
  private void SetCoinCount(int oldCoinCount, int coinCount) {
    if (coinCount > oldCoinCount) {
      if (_coinIconTween == null || _coinIconTween.totalElapsedTime >= 0.1f) {
        Go.killAllTweensWithTarget(_coinSprite.transform);
        _coinIconTween = Go.to(
            _coinSprite.transform,
            0.2f,
            new GoTweenConfig().scalePath(new GoSpline(new [] { Vector3.one * 1.5f, Vector3.one }), false));
      }
    }
    // The label reads the model's count rather than the coinCount argument.
    _coinCount.text = _player.Model.CoinCountThisRound.ToString();
  }

  /// <summary>
  /// Same throttled pulse as SetCoinCount, applied to the arrow icon and the arrow label.
  /// </summary>
  public void SetArrowsCount(int oldArrowCount, int arrowCount) {
    if (arrowCount > oldArrowCount) {
      if (_arrowconTween == null || _arrowconTween.totalElapsedTime >= 0.1f) {
        Go.killAllTweensWithTarget(_arrowSprite.transform);
        _arrowconTween = Go.to(
            _arrowSprite.transform,
            0.2f,
            new GoTweenConfig().scalePath(new GoSpline(new [] { Vector3.one * 1.5f, Vector3.one }), false));
      }
    }
    _arrowsCount.text = _player.Model.ArrowCountThisRound.ToString();
  }

  private void SetHealth(int health) {
    // The health bar's maximum comes from InGameData.CurrentMaxHealth, not from the player.
    _healthHud.SetLevel(health, InGameData.CurrentMaxHealth);
  }

  private void SetStarsCount(int starsCount) {
    _starsHud.SetStarCount(starsCount);
  }

  /// <summary>
  /// While the timed skill runs, the bar shows the remaining fraction: 3 s left of a 10 s duration
  /// gives 0.3.
  /// </summary>
  private void UpdateSkillBarWhenSkillActive() {
    if (_player.Model.IsSpecialSkillActive && _player.Model.TimedSpecialSkill.IsActive) {
      _characterSkillBar.SetBarProgress(_player.Model.TimedSpecialSkill.RemainingTime / _player.Model.TimedSpecialSkill.Duration);
    }
  }

  /// <summary>
  /// The HUD is hidden while the shop is open, and the Show callback re-enables it, which triggers
  /// OnEnable again.
  /// </summary>
  private void EnterShopCoinsPage() {
    gameObject.SetActive(false);
    Preload.Instance.ShopScreen.Show(() => {
      gameObject.SetActive(true);
    });
    Preload.Instance.ShopScreen.Content.ShowCoinsPage();
  }

  private void BackToLevels() {
    _ingame.BackToLevelsScreen();
  }

  /// <summary>
  /// Spawns five emitters 0.3 s apart, alternating prefabs (first on even i, second on odd i). Each
  /// is offset 10–20 units right, 5–10 units up and 10 units along z from the player.
  /// </summary>
  private IEnumerator EmitFireworks() {
    AudioManager.Instance.PlayUIAudio(_fireworkAudio, 1f);
    for (int i = 0; i < 5; ++i) {
      Instantiate(i % 2 == 0 ? _fireworks1 : _fireworks2, _player.transform.position + new Vector3(UnityEngine.Random.Range(10f, 20f), UnityEngine.Random.Range(5f, 10f), 10f), Quaternion.identity);
      yield return new WaitForSeconds(0.3f);
    }
  }
}
