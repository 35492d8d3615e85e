/*
 * Drives the level-select screen: level marks along a FiniteLevelPath on a horizontally draggable
 * strip, shop and back buttons, a player info board and a countdown for the
 * no-wooden-fish-consumption period. Start hides the loading screen, switches the camera to UI
 * mode, fits the buttons and drag bounds to the camera width, then sets each mark's lock state,
 * stars and click action. OnEnable unlocks a level reachable with the best distance, puts the hand
 * icon on the last available mark, animates the info board and subscribes the handlers. A
 * coroutine then opens the detail window for LevelNeedToShowOnLoad. The drag offset is kept in a
 * static field so a new instance returns to the same scroll position.
 */
using System.Collections;
using Garlalor.WarriorMonk;
using Garlalor.Utils;
using Leaf.U3DXT.Core;
using UnityEngine;

public class LevelsScreen : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite _leftArrow;

    [SerializeField]
    private tk2dSprite _rightArrow;

    [SerializeField]
    private ShopButton _shopButton;
    [SerializeField]
    private Vector3 _shopButtonPosition;

    [SerializeField]
    private HomeScreen _homeScreen;

    [SerializeField]
    private FiniteLevelDetailWindow _levelDetailWindow;

    [SerializeField]
    private tk2dUIItem _backButton;

    [SerializeField]
    private PlayerInfoBoard _playerInfoBoard;
    [SerializeField]
    private DraggableElement _draggableElement;
    [SerializeField]
    private tk2dSprite _handIcon;
    [SerializeField]
    private TextMesh _noCoinConsumptionRemainingTimeText;

    [SerializeField]
    private FiniteLevelPath _finiteLevelPath;

    [SerializeField]
    private UIScreenConfig _screenConfig;
    /// <summary>
    /// Static so it outlives this instance: OnDestroy writes it and AdjustToScreenResolution
    /// applies it to the next screen.
    /// </summary>
    private static float _currentDraggableElementOffset = 0;

    private bool _isOverRightMarginLastFrame = false;
    /// <summary>
    /// A request to open a level's detail window on load, cleared by
    /// TryShowLevelDetailWindowNextFrame once the window is shown.
    /// </summary>
    public static FiniteLevel LevelNeedToShowOnLoad { get; set; }

    public void GoBackToHome()
    {
        Hide();

        _homeScreen.Show();
    }
    
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void EnterShopCoinsPage()
    {
        EnterShop();
        // EnterShop must run first so the shop is showing before the page is chosen.
        Preload.Instance.ShopScreen.Content.ShowCoinsPage();
    }

    public void EnterShopGemsPage()
    {
        EnterShop();
        Preload.Instance.ShopScreen.Content.ShowGemsPage();
    }

    void InitLevels()
    {
        for (int i = 0; i < _finiteLevelPath.AllMarks.Count; i++)
        {
            FiniteLevelMark currentMark = _finiteLevelPath.AllMarks[i];
            UpdateLevelMark(currentMark);
        }
    }

    /// <summary>
    /// Marks with no Level get their button disabled. The distance badge shows only when the level
    /// is locked, needs a distance above zero, and the best distance is below it. Example: needs
    /// 1000, best 800, gives a visible badge reading 1000. With best 1200 but the level still
    /// locked, the badge is hidden and a click shows the finish-previous-levels popup.
    /// </summary>
    private void UpdateLevelMark(FiniteLevelMark levelMark)
    {
        if (levelMark.Level!=null)
        {
            levelMark.View.IsButtonEnabled = true;
            // The level is found by the mark's LevelName; lock, pass and star data are then read
            // by levelCore.Name.
            FiniteLevel levelCore = _finiteLevelPath.FiniteLevels.GetLevel(levelMark.Level.LevelName);
            bool isLocked = PlayerPreservation.IsLevelLocked(levelCore.Name);
            levelMark.View.IsLocked = isLocked;
            levelMark.View.SetLevelPassed(PlayerPreservation.IsLevelPassed(levelCore.Name),PlayerPreservation.IsLevelChallengeModePassed(levelCore.Name));
            levelMark.View.LevelStarsCount = PlayerPreservation.GetLevelStarCount(levelCore.Name);
            levelMark.View.IsDistanceToUnlockVisible =  isLocked && levelCore.ConfigData.DistanceToUnlock > 0 && PlayerPreservation.BestDistance < levelCore.ConfigData.DistanceToUnlock;
            levelMark.View.DistanceToUnlock = levelCore.ConfigData.DistanceToUnlock;
            if (isLocked)
            {
                // The delegate captures levelCore and picks the popup message when clicked, using
                // the best distance at that moment.
                levelMark.View.OnMarkClicked = delegate
                {
                    var msg = PlayerPreservation.BestDistance < levelCore.ConfigData.DistanceToUnlock ? string.Format(LocalizedStrings.POPUP_NO_ENOUGH_DISTANCE, levelCore.ConfigData.DistanceToUnlock) : LocalizedStrings.POPUP_NEED_TO_FINISH_PRE_LEVELS;
                    AlertManager.Instance.AlertOk(msg, LocalizedStrings.OK);
                };
            }
            else
            {
                levelMark.View.OnMarkClicked = delegate
                {
                    _levelDetailWindow.SetLevel(levelCore);
                    _levelDetailWindow.Show();
                };
            }
        }
        else
        {
            levelMark.View.IsButtonEnabled = false;
        }
    }

    void Awake()
    {
    }
	/// <summary>
	/// The UI camera is handed to the draggable before AdjustToScreenResolution resets it, and
	/// marks are set up after the layout.
	/// </summary>
	void Start ()
    {
        LoadingManager.Hide();
	    MonoSingleton<CameraManager>.Instance.SetMode(CameraMode.UI, false);
        _draggableElement.OrthographicCamera = MonoSingleton<CameraManager>.Instance.UICamera;
        AdjustToScreenResolution();
        InitLevels();
        CreateShopSelector();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (_draggableElement.IsOverRightMargin())
	    {
	        if (!_isOverRightMarginLastFrame)
	        {
	        }

	        _isOverRightMarginLastFrame = true;
	    }
	    else
	    {
	        _isOverRightMarginLastFrame = false;
	    }

        // While time remains, the label is shown and rewritten every frame. At zero or below it is
        // hidden.
        int seconds = ExpirableContentManager.NoWoodenfishConsumptionRemainingSeconds;
        if (seconds > 0)
        {
            _noCoinConsumptionRemainingTimeText.gameObject.SetActive(true);
            SetRemainingTimeText(seconds);
        }
        else
        {
            _noCoinConsumptionRemainingTimeText.gameObject.SetActive(false);
        }

	}

    private void AdjustToScreenResolution()
    {
        Camera uiCamera = MonoSingleton<CameraManager>.Instance.UICamera;
        float cameraHalfWidth = uiCamera.GetCameraHalfWidth();
        // Puts the back button's left edge 0.1 units inside the camera's left edge. Example: half
        // width 8, button width 2, gives x = -8 + 1 + 0.1 = -6.9.
        _backButton.transform.SetPositionX(-cameraHalfWidth + _backButton.collider.bounds.size.x / 2.0f + 0.1f);
        // Puts the shop button's right edge 1 unit inside the right edge and keeps the serialized
        // y and z. The result is stored because OnEnable reuses it.
        _shopButtonPosition = new Vector3(cameraHalfWidth - _shopButton.collider.bounds.size.x / 2.0f - 1.0f, _shopButtonPosition.y, _shopButtonPosition.z);
        _shopButton.transform.position = _shopButtonPosition;
        
        float xLimit = cameraHalfWidth;
        // Drag bounds span exactly the camera width; the vertical bounds are kept.
        _draggableElement.BoundsMin = new Vector2(-xLimit, _draggableElement.BoundsMin.y);
        _draggableElement.BoundsMax = new Vector2(xLimit,_draggableElement.BoundsMax.y);
        // Reset comes before restoring the saved offset, so the restored offset is applied last.
        _draggableElement.Reset();
        _draggableElement.ElementOffset = _currentDraggableElementOffset;
    }

    void OnEnable()
    {
        _shopButton.Show();
        // Detached to the scene root, so the localPosition set next is a world position.
        _shopButton.transform.parent = null;
        _shopButton.transform.localPosition = _shopButtonPosition;
        _shopButton.UIItem.OnClick += EnterShop;
        _backButton.OnClick += GoBackToHome;
        // At most one level is unlocked per enable, and it is saved at once.
        FiniteLevel level = _finiteLevelPath.FiniteLevels.GetNewUnlockableLevel(PlayerPreservation.BestDistance);
        if (level != null)
        {
            PlayerPreservation.UnlockLevel(level.LevelData.Name);
            PlayerPreservation.Save();
        }
        _finiteLevelPath.UpdateLastAvailableLevel();
        if (_finiteLevelPath.LastAvailableLevelMark != null)
        {
            _handIcon.gameObject.SetActive(true);
            // Parenting the hand icon to the mark makes it move with the strip when dragged.
            _handIcon.transform.parent = _finiteLevelPath.LastAvailableLevelMark.transform;
            _handIcon.transform.localPosition = new Vector3(1.6f, -1.6f, -5);
        }
        // The board starts at y -2.05 collapsed vertically, then tweens over 0.1 s to full scale
        // and 4 units lower, to y -6.05.
        _playerInfoBoard.transform.localPosition = Vector3.down * 2.05f;
        _playerInfoBoard.transform.localScale = new Vector3(1f, 0, 1f);
        _playerInfoBoard.transform.scaleTo(0.1f, 1f, false);
        _playerInfoBoard.transform.localPositionTo(0.1f, Vector3.down * (2.05f+4f), false);

        // Dragging stays off if the detail window is already open.
        DraggableArea.InputEnabled = !_levelDetailWindow.gameObject.activeSelf;

        _finiteLevelPath.LevelScreenConfig.OnPadSelectionChange += OnPadSelectionChange;
        // Deferred to the end of the frame, so the window opens after this enable pass has
        // finished.
        StartCoroutine(TryShowLevelDetailWindowNextFrame());
    }

    private void CreateShopSelector()
    {
    }

    void OnDisable()
    {
        // Unity's null check skips the shop button if it has already been destroyed. It was moved
        // to the scene root in OnEnable.
        if (_shopButton != null)
        {
            _shopButton.Hide();
            _shopButton.UIItem.OnClick -= EnterShop;
        }
        _backButton.OnClick -= GoBackToHome;

        _finiteLevelPath.LevelScreenConfig.OnPadSelectionChange -= OnPadSelectionChange;
    }

    /// <summary>
    /// Scrolls a newly selected level mark fully into view. Example: half width 8, mark at x 7.5
    /// with width 2: its right edge 8.5 overshoots by 0.5, so the offset grows by 0.5. Selections
    /// without a FiniteLevelMarkView are ignored.
    /// </summary>
    void OnPadSelectionChange(tk2dUIItem curSelection)
    {
        if (curSelection.GetComponent<FiniteLevelMarkView>() != null)
        {
            float cameraHalfWidth = MonoSingleton<CameraManager>.Instance.UICamera.GetCameraHalfWidth();
            float halfWidth = curSelection.GetComponent<BoxCollider>().size.x / 2.0f;

            if (curSelection.transform.position.x + halfWidth > cameraHalfWidth)
            {
                _draggableElement.ElementOffset += curSelection.transform.position.x + halfWidth - cameraHalfWidth;
            }
            else if (curSelection.transform.position.x - halfWidth < -cameraHalfWidth)
            {
                // The subtracted amount is the positive overshoot past the left edge. Example:
                // mark at -7.8 with width 2 has its left edge at -8.8, so the offset drops by 0.8.
                _draggableElement.ElementOffset -= (-cameraHalfWidth) - (curSelection.transform.position.x - halfWidth);
            }
        }
    }

    void OnDestroy()
    {
        // Saved for the next LevelsScreen instance.
        _currentDraggableElementOffset = _draggableElement.ElementOffset;
    }

    private IEnumerator TryShowLevelDetailWindowNextFrame()
    {
        yield return new WaitForEndOfFrame();
        if (LevelNeedToShowOnLoad != null && !PlayerPreservation.IsLevelLocked(LevelNeedToShowOnLoad.LevelData.Name))
        {
            _levelDetailWindow.SetLevel(LevelNeedToShowOnLoad);
            _levelDetailWindow.Show();
            // Cleared only when shown, so a request for a locked level stays pending for a later
            // enable.
            LevelNeedToShowOnLoad = null;
        }
    }

    void EnterShop()
    {
        Hide();
        // The callback reactivates this GameObject, which runs OnEnable again.
        Preload.Instance.ShopScreen.Show(()=> gameObject.SetActive(true));
    }

    /// <summary>
    /// Formats seconds as m:ss with unpadded minutes. Example: 125 gives "2:05" and 3600 gives
    /// "60:00".
    /// </summary>
    void SetRemainingTimeText(int seconds)
    {
        int remaindSeconds = seconds%60;
        string secondText = remaindSeconds<10? "0"+remaindSeconds : remaindSeconds.ToString();
        _noCoinConsumptionRemainingTimeText.text = seconds / 60 + ":" + secondText;
    }
}
