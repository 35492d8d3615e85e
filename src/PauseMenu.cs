/*
 * Pause screen that switches between normal and finite-level button layouts, restarts finite
 * levels for a wooden-fish fee and opens the shop. OnEnable freezes time unless the player is
 * dead, in which case it shows the shop button instead. Button handlers are added in OnEnable and
 * removed in OnDisable.
 */
using UnityEngine;
using Garlalor.WarriorMonk.Components;
using Garlalor.WarriorMonk;
using Garlalor.Utils;
using Garlalor.WarriorMonk.Purchase;

public class PauseMenu : MonoBehaviour {
    [SerializeField]
    private InGame _ingame;

    [SerializeField]
    private tk2dUIItem _backToHomeButton;

    [SerializeField]
    private tk2dUIItem _backToLevelsButton;

    [SerializeField]
    private tk2dUIItem _restartButtonNormal;

    [SerializeField]
    private tk2dUIItem _restartButtonFinite;

    [SerializeField]
    private TextMesh _priceToRestart;

    [SerializeField]
    private GameObject _leftTopButtonGroup;

    [SerializeField]
    private ShopButton _shopButton;
    
    private FiniteLevel _currentFiniteLevel;
    
    private static bool _isPauseMenuNeverShown = true;

    /// <summary>
    /// The finite layout shows the fee-based restart button with its price, plus the back-to-home
    /// and back-to-levels buttons; it also keeps the level for OnRestartButtonClicked.
    /// </summary>
    public void SetFiniteMode(FiniteLevel finiteLevel) {
        _currentFiniteLevel = finiteLevel;
        
        _restartButtonNormal.gameObject.SetActive(false);
        
        _backToHomeButton.gameObject.SetActive(true);
        
        _backToLevelsButton.gameObject.SetActive(true);
        
        _priceToRestart.text = _currentFiniteLevel.GetNumOfWoodenfishToPlay().ToString();
        _restartButtonFinite.gameObject.SetActive(true);
        _restartButtonNormal.gameObject.SetActive(false);

        _backToLevelsButton.gameObject.SetActive(true);
        
    }
    
    public void SetNormalMode() {
        _restartButtonNormal.gameObject.SetActive(true);
        _backToHomeButton.gameObject.SetActive(true);
        _backToLevelsButton.gameObject.SetActive(false);
        _restartButtonFinite.gameObject.SetActive(false);
        
        _restartButtonNormal.gameObject.SetActive(true);
        _backToLevelsButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the pause menu while the shop is open; the callback passed to the shop shows it again.
    /// </summary>
    private void EnterShop() {
        gameObject.SetActive(false);
        MonoSingleton<Preload>.Instance.ShopScreen.Show(() => {
            gameObject.SetActive(true);
        });
    }

	private void EnterShopCoinsPage() {
		EnterShop();
		MonoSingleton<Preload>.Instance.ShopScreen.Content.ShowCoinsPage();
    }

	/// <summary>
	/// Acts only after SetFiniteMode has stored a level; if the fee can't be paid, the player is
	/// offered the shop's coins page.
	/// </summary>
	private void OnRestartButtonClicked() {
		if (_currentFiniteLevel != null) {
			if (_currentFiniteLevel.ConsumeWoodenfishToPlay()) {
				_ingame.RestartFiniteGameFromOriginalStart();
			} else {
                MonoSingleton<AlertManager>.Instance.AlertOkCancel(
				MonoSingleton<ItemManager>.Instance.GetMessageWhenNoEnoughCoins(), LocalizedStrings.OK, LocalizedStrings.CANCEL,
                EnterShopCoinsPage);
			}
		}
	}

    void OnEnable() {
        _restartButtonFinite.OnClick += OnRestartButtonClicked;
		if (_ingame.Player.IsDead) {
			_shopButton.Show();
		} else {
        	// Game time is frozen only while the player is alive.
        	Time.timeScale = 0f;
        }
		_shopButton.UIItem.OnClick += EnterShop;
        
        if (_isPauseMenuNeverShown) {
            _isPauseMenuNeverShown = false;
        }
    }
    
    void OnDisable() {
		_restartButtonFinite.OnClick -= OnRestartButtonClicked;
        // The null check guards against the shop button having already been destroyed, for example
        // during scene teardown.
        if (_shopButton != null) {
        	_shopButton.Hide();
        	_shopButton.UIItem.OnClick -= EnterShop;
		}
    }
    
	private void Start() {
		Camera uiCamera = MonoSingleton<CameraManager>.Instance.UICamera;
		
		float width = CameraUtil.GetCameraHalfWidth(uiCamera);
		// Pins the left-top group 1 unit inside the screen's left edge; a half width of 5 and a
		// button width of 2 give -5 + 1 + 1 = -3.
		_leftTopButtonGroup.transform.SetPositionX(-width + 1f + _backToHomeButton.collider.bounds.size.x / 2);
	}
}
