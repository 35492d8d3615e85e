/*
 * Runs the shop screen. Awake lays out the currency widget, back button, drag bounds and scroll
 * arrows against the UI camera's half width. OnEnable refreshes the woodenfish and gem counts and
 * hooks the redeem button and pad-selection events; OnDisable unhooks them. Card delegates call
 * back into it to refresh counts and play the purchase effect. Pad selection scrolls the draggable
 * content toward the chosen item, Update toggles the arrows from the drag margins, and Show stores
 * a callback that Hide runs after deactivating the screen.
 */
using System;
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;


public class ShopScreen : MonoBehaviour
{
    [SerializeField] tk2dSprite _leftArrow;
    [SerializeField] tk2dSprite _rightArrow;
    [SerializeField] TextMesh _woodenfishCountText;
    [SerializeField] GameObject _gemPane;
    [SerializeField] TextMesh _gemCountText;
    [SerializeField] GameObject _currencyCountWidget;

    [SerializeField] tk2dUIItem _backButton;
    [SerializeField] Window _window;
    [SerializeField] DraggableElement _draggableElement;
    [SerializeField] ShopContent _shopPages;
    [SerializeField] AudioClip _buyItemSuccessfullyAudio;
    [SerializeField] GameObject _buyItemSuccessfullyEffectPrefab;

    [SerializeField] tk2dUIItem _restoreButton;
    [SerializeField] TextMesh _restoreButtonText;

    [SerializeField] FiniteLevelConfigs _finiteLevels;
    [SerializeField] UIScreenConfig _screenConfig;

    /// <summary>
    /// Set by Show and run by Hide after deactivation; null means Hide runs nothing extra.
    /// </summary>
    Action _onHide;

    public ShopContent Content
    {
        get { return _shopPages; }
    }

    public int TotalGoldenLeafs
    {
        get { return _finiteLevels.PlayerStarsCount; }
    }

    public void UpdateWoodenfishCount()
    {
        _woodenfishCountText.text = PlayerPreservation.CurrentNumOfWoodenfish.ToString();
    }

    public void UpdateGemCount()
    {
        _gemCountText.text = PlayerPreservation.CurrentNumOfGem.ToString();
    }

    /// <summary>
    /// The sound always plays. The particle only spawns with showParticle true and a non-null
    /// parent: one unit toward the camera (Vector3.back), rotated 270 degrees about X, on the tkUI
    /// layer and parented so it follows the card.
    /// </summary>
    public void ShowEffectWhenBuyItemSuccessfully(bool showParticle, Transform particleParent)
    {
        MonoSingleton<AudioManager>.Instance.PlayUIAudio(_buyItemSuccessfullyAudio, 1f);

        if (showParticle && particleParent != null)
        {
            GameObject effect = Instantiate(_buyItemSuccessfullyEffectPrefab, particleParent.position + Vector3.back,
                                            Quaternion.Euler(new Vector3(270, 0, 0))) as GameObject;
            effect.layer = UnityLayers.GetLayer(UnityLayer.tkUI);
            effect.transform.parent = particleParent;
        }
    }

    public void Show(Action onHide)
    {
        _onHide = onHide;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);

        if (_onHide != null)
        {
            _onHide();
        }
    }

    void Awake()
    {
        Camera ui2dCamera = MonoSingleton<CameraManager>.Instance.UICamera;
        float screenHalfWidth = CameraUtil.GetCameraHalfWidth(ui2dCamera);

        _gemPane.gameObject.SetActive(false);

        // With a half width of 5 the widget sits at x 8.5. The back button, with a collider 1
        // wide, lands at -5 + 0.5 + 0.1 = -4.4, so its left edge is 0.1 inside the screen edge.
        _currencyCountWidget.transform.SetPositionX(screenHalfWidth + 3.5f);
        _backButton.transform.SetPositionX(-screenHalfWidth + _backButton.collider.bounds.size.x / 2f + 0.1f);

        const float offset = 0.5f;
        float elemMax = (screenHalfWidth - offset);
        // Horizontal drag bounds become plus or minus (half width - 0.5), for example -4.5 to 4.5.
        // The vertical bounds are kept.
        _draggableElement.BoundsMin = new Vector2(-elemMax, _draggableElement.BoundsMin.y);
        _draggableElement.BoundsMax = new Vector2(elemMax, _draggableElement.BoundsMax.y);

        _leftArrow.transform.SetPositionX(-screenHalfWidth + _leftArrow.GetBounds().extents.x);
        _rightArrow.transform.SetPositionX(screenHalfWidth - _rightArrow.GetBounds().extents.x);
    }

    void OnEnable()
    {
        UpdateWoodenfishCount();
        UpdateGemCount();

        _restoreButtonText.text = LocalizedStrings.REDEEM;
        _restoreButton.OnClick += AlertRedeemWindow;
        _screenConfig.OnPadSelectionChange += OnPadSelectionChange;
    }

    void OnDisable()
    {
        _restoreButton.OnClick -= AlertRedeemWindow;
        _screenConfig.OnPadSelectionChange -= OnPadSelectionChange;
    }

    /// <summary>
    /// Uses the item's full collider width as margin on either side. With a half width of 5, an
    /// item at x 4.5 and width 1 reaches 5.5, so the offset grows by 0.5. At x -4.5 it reaches
    /// -5.5, so the offset shrinks by 0.5.
    /// </summary>
    void OnPadSelectionChange(tk2dUIItem curSelection)
    {
        float camHalfWidth = CameraUtil.GetCameraHalfWidth(MonoSingleton<CameraManager>.Instance.UICamera);
        float itemRectWidth = curSelection.GetComponent<BoxCollider>().size.x;

        if (curSelection.transform.position.x + itemRectWidth > camHalfWidth)
        {
            _draggableElement.ElementOffset += (curSelection.transform.position.x + itemRectWidth - camHalfWidth);
        }
        else if (curSelection.transform.position.x - itemRectWidth < -camHalfWidth)
        {
            _draggableElement.ElementOffset -= ( - camHalfWidth - (curSelection.transform.position.x - itemRectWidth));
        }
    }

    void AlertRedeemWindow()
    {
        // The input is capped at 14 characters, and Redeem receives the text.
        MonoSingleton<AlertManager>.Instance.AlertSingleInput(LocalizedStrings.POPUP_INPUT_REDEEM_CODE, 14,
                                                              LocalizedStrings.OK, LocalizedStrings.CANCEL, Redeem);
    }

    /// <summary>
    /// Checks login first, then connectivity, before calling the server. The reply string counts as
    /// success only if bool.TryParse reads it as true; any other reply shows the invalid-code
    /// alert. Request failures go to AlertNetworkError.
    /// </summary>
    void Redeem(string code)
    {
        if (PlayerPreservation.IsPlayerLoggedIn)
        {
            if (SocialAdapter.IsOnline())
            {
                RedeemStub.Redeem(PlayerPreservation.UserNetworkID, code,
                    res =>
                    {
                        Debug.Log(res);
                        bool redeemSuccessful = false;
                        if (bool.TryParse(res, out redeemSuccessful) && redeemSuccessful)
                        {
                            MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_REDEEM_SUCCESS, LocalizedStrings.OK);
                        }
                        else
                        {
                            MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_INVALID_REDEEM_CODE, LocalizedStrings.OK);
                        }
                    },
                    AlertUtil.AlertNetworkError);
            }
            else
            {
                AlertUtil.AlertNetworkNotAvailable();
            }
        }
        else
        {
            AlertUtil.AlertNotLogin();
        }
    }

    void Update()
    {
        // Each arrow is shown every frame only while the content is not past that side's margin.
        _leftArrow.gameObject.SetActive(!_draggableElement.IsOverLeftMargin());
        _rightArrow.gameObject.SetActive(!_draggableElement.IsOverRightMargin());
    }
}
