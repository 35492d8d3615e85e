/*
 * Shows the details of one finite level and lets the player choose checkpoint mode (radio index 0)
 * or challenge mode (index 1), then start it by spending woodenfish. SetLevel fills the title,
 * theme icon, attempt count, stars, cost and challenge badge from the level config and saved
 * player data. OnEnable reads the stored level, so SetLevel has to have run first. OnEnable picks
 * the mode, hooks the radio and upgrade events, blocks dragging and starts pulsing the mode
 * buttons; OnDisable undoes each of these. The start button either consumes the cost and loads the
 * in-game scene or offers the coin shop.
 */
using UnityEngine;



using Garlalor.WarriorMonk;
using Garlalor.Utils;

public class FiniteLevelDetailWindow : MonoBehaviour
{
    [SerializeField]
    private LevelsScreen _levelsScreen;

    [SerializeField]
    private TextMesh _title;

    [SerializeField]
    private TextMesh _numOfAttempts;

    [SerializeField]
    private tk2dSprite _themeIcon;

    [SerializeField]
    private StarsHud _starsHud;

    [SerializeField]
    private tk2dSprite _challengeModeBadge;

    [SerializeField]
    private tk2dUIItem _startButton;

    [SerializeField]
    private tk2dUIItem _closeButton;

    [SerializeField]
    private TextMesh _coinsToPlayText;

    [SerializeField]
    private tk2dUIToggleButtonGroup _radioButtonGroup;

    [SerializeField]
    private GameObject _challengeMode;

    [SerializeField]
    private GameObject _challengeModelIcon;

    [SerializeField]
    private GameObject _checkPointMode;

    [SerializeField]
    private GameObject _checkPointModelIcon;

    [SerializeField]
    private TextMesh _modeDescription;

    [SerializeField]
    private TextMesh _modeStatus;

    [SerializeField]
    private tk2dSprite _rewardIcon;

    [SerializeField]
    private TextMesh _rewardCount;

    [SerializeField]
    private UpgradeButton _upgradeButton;

    [SerializeField]
    private UpgradeDetailsPane _upgradeDetailsPane;

    [SerializeField]
    private tk2dSlicedSprite _challengeButtonBg;

    [SerializeField]
    private tk2dSlicedSprite _checkButtonBg;

    [SerializeField]
    private Color _startColor;

    [SerializeField]
    private Color _endColor;

    /// <summary>
    /// Set by SetLevel and read by OnEnable, the start handler and the mode handler; only the start
    /// handler checks it for null.
    /// </summary>
    private FiniteLevel _level;

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Deactivating this window runs OnDisable, which removes its hooks and stops its tweens; the
    /// callback given to the pane reactivates it, which runs OnEnable again.
    /// </summary>
    public void ShowUpgradeDetailPane()
    {
        _upgradeDetailsPane.Show(true, false, () => { this.gameObject.SetActive(true); });
        this.gameObject.SetActive(false);
        // Moves the pane under the levels screen, since a child of this window would be hidden
        // along with it.
        _upgradeDetailsPane.transform.parent = _levelsScreen.transform;
    }

    public void SetLevel(FiniteLevel level)
    {
        _level = level;
        // The scene config for the level's scene type supplies the collection and sprite id for
        // the theme icon.
        var sceneType = _level.ConfigData.SceneType;
        var sceneConfig = SceneConfigs.GetScene(sceneType);
        _themeIcon.SetSprite(sceneConfig.SpriteCollection, sceneConfig.SpriteID);
        _title.text = LocalizedStrings.Get(level.ConfigData.Title);
        _numOfAttempts.text = PlayerPreservation.GetNumOfLevelPlayed(level.Name).ToString();

        var starCount = PlayerPreservation.GetLevelStarCount(level.Name);
        _starsHud.SetStarCount(starCount);
        _coinsToPlayText.text = level.GetNumOfWoodenfishToPlay().ToString();
        // Full white when challenge mode has been passed; otherwise a half-grey, half-transparent
        // tint of (0.5, 0.5, 0.5, 0.5).
        _challengeModeBadge.color = PlayerPreservation.IsLevelChallengeModePassed(_level.Name) ? Color.white : new Color(0.5f, 0.5f, 0.5f, 0.5f);
        _radioButtonGroup.SelectedIndex = 0;
        // Called directly because the change handler is only subscribed while the window is
        // enabled.
        RadioButtonGroup_OnChange(_radioButtonGroup);
    }

    void Awake()
    {
        _startButton.OnClick += () =>
        {
            if (_level != null)
            {
                // Consume wooden fish and start the game
                if (_level.ConsumeWoodenfishToPlay())
                {
                    Hide();
                    // Index 0 is checkpoint mode, matching the panels that
                    // RadioButtonGroup_OnChange shows for index 0.
                    bool isCheckpointMode = _radioButtonGroup.SelectedIndex == 0;
                    InGameData.ResetFiniteGame(_level, isCheckpointMode);
                    LoadingManager.LoadScene("InGame");

                }
                // Wooden fish is not enough, need to purchase it
                else
                {
                    var message = MonoSingleton<ItemManager>.Instance.GetMessageWhenNoEnoughCoins();
                    // OK opens the coin shop page; Cancel runs OnDisable and then OnEnable, which
                    // resets the mode choice and the hooks and tweens without subscribing or
                    // tweening twice.
                    MonoSingleton<AlertManager>.Instance.AlertOkCancel(message, 
                        LocalizedStrings.OK, 
                        LocalizedStrings.CANCEL,
                        _levelsScreen.EnterShopCoinsPage, 
                        () => { OnDisable(); OnEnable(); });
                }
            }
        };

        _closeButton.OnClick += () =>
        {
            Hide();
        };
    }

    /// <summary>
    /// Maps each listed difficulty to its localized label and returns an empty string for any other
    /// value.
    /// </summary>
    private string GetDifficutlyText(LevelDifficulty difficulty)
    {
        switch (difficulty)
        {
            case LevelDifficulty.Casual:
                return LocalizedStrings.DIFFICULTY_CASUAL;
            case LevelDifficulty.Easy:
                return LocalizedStrings.DIFFICULTY_EASY;
            case LevelDifficulty.Medium:
                return LocalizedStrings.DIFFICULTY_MEDIUM;
            case LevelDifficulty.Hard:
                return LocalizedStrings.DIFFICULTY_HARD;
            default:
                return string.Empty;
        }
    }

    void OnEnable()
    {
        // Dragging stays off while this window is open and is turned back on in OnDisable.
        DraggableArea.InputEnabled = false;
        // A level that has been passed opens on challenge mode, otherwise on checkpoint mode; this
        // overrides the index 0 set in SetLevel.
        _radioButtonGroup.SelectedIndex = PlayerPreservation.IsLevelPassed(_level.ConfigData.name) ? 1 : 0;
        RadioButtonGroup_OnChange(_radioButtonGroup);
        _radioButtonGroup.OnChange += this.RadioButtonGroup_OnChange;
        _upgradeButton.OnUpgradeButtonClicked += ShowUpgradeDetailPane;
        _upgradeButton.UpdateUpgradeButtonInfo(true, false, CharacterManager.Instance.CurrentCharacter);
        // Hidden when the current character has already reached its top level.
        _upgradeButton.gameObject.SetActive(!CharacterManager.Instance.CurrentCharacter.IsMaxLevel);

        // Both backgrounds restart from the start colour so that each opening begins the pulse at
        // the same point.
        _checkButtonBg.color = _startColor;
        _challengeButtonBg.color = _startColor;

        // Iterations of -1 with PingPong fade the colour back and forth for 0.8 seconds each way
        // until OnDisable removes the tweens; without that, each opening would add another tween
        // to the same target.
        Go.to(_checkButtonBg,0.8f, new GoTweenConfig().colorProp("color", _endColor).setIterations(-1, GoLoopType.PingPong));
        Go.to(_challengeButtonBg, 0.8f, new GoTweenConfig().colorProp("color", _endColor).setIterations(-1, GoLoopType.PingPong));
    }

    void OnDisable()
    {
        DraggableArea.InputEnabled = true;
        _radioButtonGroup.OnChange -= this.RadioButtonGroup_OnChange;
        _upgradeButton.OnUpgradeButtonClicked -= ShowUpgradeDetailPane;
        Go.killAllTweensWithTarget(_checkButtonBg);
        Go.killAllTweensWithTarget(_challengeButtonBg);
    }

    /// <summary>
    /// Reads the selected index from the field rather than from the parameter, so the direct calls
    /// and the event produce the same result.
    /// </summary>
    private void RadioButtonGroup_OnChange(tk2dUIToggleButtonGroup radioButtonGroup)
    {
        if (_radioButtonGroup.SelectedIndex == 0)
        {
            _challengeMode.SetActive(false);
            _checkPointMode.SetActive(true);
            _challengeModelIcon.SetActive(false);
            _checkPointModelIcon.SetActive(true);
            _modeDescription.SetTextWithWordWrap(LocalizedStrings.FINITE_MODE_CHECKPOINT_DES, 32f);
            _modeStatus.gameObject.SetActive(true);
            // With two stars the status label stays hidden; with three or more it is shown.
            if(PlayerPreservation.GetLevelStarCount(_level.Name) >= 3)//here, to check star count, so use get level star count
            {
                _modeStatus.gameObject.SetActive(true);
            }
            else
            {
                _modeStatus.gameObject.SetActive(false);
            }
        }
        else
        {
            _challengeMode.SetActive(true);
            _checkPointMode.SetActive(false);
            _challengeModelIcon.SetActive(true);
            _checkPointModelIcon.SetActive(false);
            _modeDescription.SetTextWithWordWrap(LocalizedStrings.FINITE_MODE_CHALLENGE_DES, 32f);
            _modeStatus.gameObject.SetActive(true);
            // In challenge mode the status label appears only after challenge mode has been passed
            // on this level.
            if(PlayerPreservation.IsLevelChallengeModePassed(_level.Name))
            {
                _modeStatus.gameObject.SetActive(true);
            }
            else
            {
                _modeStatus.gameObject.SetActive(false);
            }
        }
    }
}
