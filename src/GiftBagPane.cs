/*
 * Pane that offers the small or big item pack for real money, either as a popup over a gray mask
 * or embedded in the screen. Show stores the pack choice and hide callback before activating the
 * object, because OnEnable reads the choice to set icons, names, info and price. Clicking buy
 * purchases the chosen pack, and success is reported through GiftBagPurchaseSucceeded.
 */
using UnityEngine;
using Garlalor.WarriorMonk;
using Garlalor.Utils;
using System;

public class GiftBagPane : MonoBehaviour
{
	/// <summary>
	/// Raised after PurchaseWithRealMoney reports success; the pane does not close itself on a
	/// purchase.
	/// </summary>
	public Action GiftBagPurchaseSucceeded;

	[SerializeField]
	private StandByWindow _standByWindow;

	[SerializeField]
	private HomeScreen _homescreen;

	[SerializeField]
	private tk2dUIItem _buyButton;

	[SerializeField]
	private GameObject _smallGiftBagIcon;

	[SerializeField]
	private GameObject _bigGiftBagIcon;

	[SerializeField]
	private GameObject _smallGiftBagName;

	[SerializeField]
	private GameObject _bigGiftBagName;

	[SerializeField]
	private GameObject _giftBagInfo;

	[SerializeField]
	private GameObject _smallGiftBagInfo;

	[SerializeField]
	private TextMesh _giftBagPrice;

	[SerializeField]
	private tk2dUIItem _closeButton;

	[SerializeField]
	private tk2dSlicedSprite _background;

	[SerializeField]
	private GameObject _grayMask;

	[SerializeField]
	private GameObject _colliderCover;

	private bool _isItemPackSmall;
	private Action _onHide;
	private Vector3 _buyButtonScale;

	public void Show(bool popupMode, bool itemPackSmall, Action onHide = null)
	{
		_onHide = onHide;
		_isItemPackSmall = itemPackSmall;
		gameObject.SetActive(true);
		// In popup mode the gray mask and collider cover are shown as well.
		_grayMask.SetActive(popupMode);
		_colliderCover.SetActive(popupMode);
		
		// Passing true includes inactive children, so every descendant is moved to the Popup or
		// tkUI layer.
		Transform[] transList = gameObject.GetComponentsInChildren<Transform>(true);
		foreach (Transform trans in transList)
		{
			trans.gameObject.layer = popupMode ? UnityLayers.GetLayer(UnityLayer.Popup) : UnityLayers.GetLayer(UnityLayer.tkUI);
		}

		float cameraHalfWidth = CameraUtil.GetCameraHalfWidth(MonoSingleton<CameraManager>.Instance.UICamera);
		float cameraHalfHeight = CameraUtil.GetCameraHalfHeight(MonoSingleton<CameraManager>.Instance.UICamera);

		// With the stand-by window active, the pane goes to the bottom-right corner: x is the
		// camera half width minus half the background's world width (dimensions times texel size
		// times scale). For a half width of 5 and a background 4 units wide, x is 3, so the right
		// edge meets the camera edge. Otherwise the pane is centered at 0.
		transform.SetPositionX(_standByWindow.gameObject.activeSelf ? cameraHalfWidth -0.5f * _background.dimensions.x * _background.CurrentSprite.texelSize.x * _background.scale.x : 0f);
		transform.SetPositionY(_standByWindow.gameObject.activeSelf ? 0.5f * _background.dimensions.y * _background.CurrentSprite.texelSize.y * _background.scale.y - cameraHalfHeight : 0f);
	}
	
	private void OnEnable()
	{
		UpdateGiftBagPane();
		_closeButton.OnClick += OnCloseButtonClicked;
		_buyButton.OnClick += OnBuyButtonClicked;
		// The scale is saved before the pulse tween starts, so OnDisable can stop the tween and
		// restore it.
		_buyButtonScale = _buyButton.transform.localScale;
		Go.to(_buyButton.transform, 0.8f, new GoTweenConfig().scale(1.1f).setIterations(-1, GoLoopType.PingPong));
	}

	private void OnDisable()
	{
		_closeButton.OnClick -= OnCloseButtonClicked;
		_buyButton.OnClick -= OnBuyButtonClicked;
		Go.killAllTweensWithTarget(_buyButton.transform);
		_buyButton.transform.localScale = _buyButtonScale;
	}

	private void OnCloseButtonClicked()
	{
		// The pane is hidden before _onHide runs.
		gameObject.SetActive(false);
		if (_onHide != null)
		{
			_onHide();
		}
	}

	private void OnBuyButtonClicked()
	{
		ItemPack itemPack = _isItemPackSmall ? MonoSingleton<ItemManager>.Instance.GetItemPack(ItemPackType.ItemPackSmall) : MonoSingleton<ItemManager>.Instance.GetItemPack(ItemPackType.ItemPackBig);
		itemPack.PurchaseWithRealMoney(OnGiftBagPurchaseSucceeded);
	}

	private void OnGiftBagPurchaseSucceeded()
	{
		if (GiftBagPurchaseSucceeded!= null)
		{
			GiftBagPurchaseSucceeded();
		}
	}

	private void UpdateGiftBagPane()
	{
		_smallGiftBagIcon.SetActive(_isItemPackSmall);
		_bigGiftBagIcon.SetActive(!_isItemPackSmall);
		_smallGiftBagName.SetActive(_isItemPackSmall);
		_bigGiftBagName.SetActive(!_isItemPackSmall);
		// The price is the chosen pack's RealMoneyPrice followed by a fixed currency suffix.
		_giftBagPrice.text = _isItemPackSmall ? MonoSingleton<ItemManager>.Instance.GetItemPack(ItemPackType.ItemPackSmall).RealMoneyPrice.ToString() + "元" : MonoSingleton<ItemManager>.Instance.GetItemPack(ItemPackType.ItemPackBig).RealMoneyPrice.ToString() + "元";
		_giftBagInfo.SetActive(!_isItemPackSmall);
		_smallGiftBagInfo.SetActive(_isItemPackSmall);
	}
}
