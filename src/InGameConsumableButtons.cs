/*
 * Runs the in-game panel of consumable buttons. It shows the stored count for three consumables
 * and subscribes click handlers while the panel is enabled. A click either spends a stored
 * consumable or starts a purchase. A purchase stops time, asks for confirmation through the alert
 * manager, and records the chosen type in _currentPurchasedConsumable. It then hands the in-app
 * purchase delegate callbacks that restart time and apply the item. ShowAndDeactivateButtons
 * disables and tints the buttons, and TryActivateButtons enables them according to the player's
 * active state.
 */
using System;
using UnityEngine;
using Garlalor.WarriorMonk;

public class InGameConsumableButtons : MonoBehaviour
{
	[SerializeField] private tk2dUIItem _goldenBellMantleButton;
	[SerializeField] private TextMesh _goldenBellMantleCount;
    [SerializeField] private tk2dUIItem _walkOnWaterButton;
	[SerializeField] private TextMesh _walkOnWaterCount;
	[SerializeField] private tk2dUIItem _rushButton;
	[SerializeField] private TextMesh _rushCount;
	[SerializeField] private GameObject _buddhaPalmGroup;
	[SerializeField] private tk2dUIItem _doubleBuddhaPalmButton;
	[SerializeField] private tk2dUIToggleButton _lockButton;
	[SerializeField] private tk2dSlicedSprite _backgroundWithLock;
	[SerializeField] private tk2dSlicedSprite _backgroundWithoutLock;
	[SerializeField] private tk2dSprite _hand;
	[SerializeField] private GameObject _handInBuddhaPalmGroup;
	[SerializeField] private Color _buttonLockedColor;
	[SerializeField] private Color _backgroundLockedColor;
	[SerializeField] private Color _backgroundUnlockColor;
	[SerializeField] private Player _player;
	[SerializeField] private InGame _ingame;
	[SerializeField] private Vector3 _handPointToRushButtonPosition;
	[SerializeField] private Vector3 _handPointToLockButtonPosition;
	[SerializeField] private GiftBagButton _giftBagButton;

	public bool IsRushButtonVisible
	{
		set
		{
			_rushButton.gameObject.SetActive (value);
			// The hint hand is shown only while the rush button is visible and rush has never been
			// pressed; OnClickRushButton sets that flag.
			_hand.gameObject.SetActive (!PlayerPreservation.IsRushEverTried && value);
		}
	}

	public bool IsBuddhaPalmGroupVisible
	{
		set
		{
			_buddhaPalmGroup.SetActive (value);
			// The double button is switched on whatever the value is. The hand is placed 0.9 units
			// right of that button, and its z is lowered by 1 from its current z on every call.
			_doubleBuddhaPalmButton.gameObject.SetActive (true);
			_handInBuddhaPalmGroup.transform.position = new Vector3 (_doubleBuddhaPalmButton.transform.position.x + 0.9f, _handInBuddhaPalmGroup.transform.position.y, _handInBuddhaPalmGroup.transform.position.z - 1f);
		}
	}

	public bool IsGiftBagButtonVisible
	{
		set
		{
			_giftBagButton.gameObject.SetActive (value);
		}
	}

	public void UpdateWalkOnWaterCount ()
	{
		_walkOnWaterCount.text = PlayerPreservation.GetConsumableCount (ConsumableType.WalkOnWater).ToString ();
	}

	public void UpdateGoldenBellMantleCount ()
	{
		_goldenBellMantleCount.text = PlayerPreservation.GetConsumableCount (ConsumableType.GoldenBellMantle).ToString ();
	}

	public void UpdateRushCount ()
	{
		_rushCount.text = PlayerPreservation.GetConsumableCount (ConsumableType.Rush).ToString ();
	}

	/// <summary>
	/// Activates the panel, tints the three buttons with the locked colour and disables their
	/// input; TryActivateButtons later restores them to white.
	/// </summary>
	public void ShowAndDeactivateButtons ()
	{
		gameObject.SetActive (true);
		_goldenBellMantleButton.GetComponent<tk2dSprite> ().color = _buttonLockedColor;
		_walkOnWaterButton.GetComponent<tk2dSprite> ().color = _buttonLockedColor;
		_rushButton.GetComponent<tk2dSprite> ().color = _buttonLockedColor;
		DeactivateButtons();
	} 

	public void TryActivateButtons ()
	{
		// Input follows the player's active state, but the colours turn white even when the player
		// is inactive, so buttons can look usable while disabled.
		_goldenBellMantleButton.enabled = _player.IsInActiveState;
		_rushButton.enabled = _player.IsInActiveState;
		_walkOnWaterButton.enabled = _player.IsInActiveState;
		_goldenBellMantleButton.GetComponent<tk2dSprite> ().color = Color.white;
		_walkOnWaterButton.GetComponent<tk2dSprite> ().color =Color.white;
		_rushButton.GetComponent<tk2dSprite> ().color = Color.white;
	}

	public void ShowHand ()
	{
		_hand.gameObject.SetActive (true);
	}

	public void HideHand ()
	{
		_hand.gameObject.SetActive (false);
	}

	/// <summary>
	/// Each enable resets the lock UI to the unlocked background, points the hand at the rush
	/// button, subscribes the click handlers and reloads the three counts from storage. OnDisable
	/// removes the same handlers, so enable and disable cycles do not stack subscriptions.
	/// </summary>
	private void OnEnable ()
	{
		_lockButton.gameObject.SetActive (false);
		_backgroundWithLock.gameObject.SetActive (false);
		_backgroundWithoutLock.gameObject.SetActive (true);
		_hand.transform.localPosition = _handPointToRushButtonPosition; 
		_goldenBellMantleButton.OnClick += OnClickGoldenBellMantleButton;
        _walkOnWaterButton.OnClick += OnClickWalkOnWaterButton;
		_rushButton.OnClick += OnClickRushButton;
		_doubleBuddhaPalmButton.OnClick += OnClickDoubleBuddhaPalmButton;

		_giftBagButton.HideHalo ();
		_giftBagButton.HideName ();
		_giftBagButton.UIItem.OnClick += OnGiftBagButtonClicked;


		UpdateGoldenBellMantleCount ();
		UpdateWalkOnWaterCount ();
		UpdateRushCount ();
	}

	private void OnDisable ()
	{
		_lockButton.OnToggle -= OnToggleLockButton; 
		_goldenBellMantleButton.OnClick -= OnClickGoldenBellMantleButton;
		_walkOnWaterButton.OnClick -= OnClickWalkOnWaterButton;
		_rushButton.OnClick -= OnClickRushButton;
		_doubleBuddhaPalmButton.OnClick -= OnClickDoubleBuddhaPalmButton;
		_giftBagButton.UIItem.OnClick -= OnGiftBagButtonClicked;
	}

	private void Destroy ()
	{
		_giftBagButton.UIItem.OnClick -= OnGiftBagButtonClicked;
	}

	private void DeactivateButtons ()
	{ 
        _goldenBellMantleButton.enabled = false;
        _rushButton.enabled = false;
        _walkOnWaterButton.enabled = false;
	}

	/// <summary>
	/// When the lock is on, the buttons are tinted and disabled. When it is off, they turn white
	/// and are enabled only if the player is active. The lock state is also written to
	/// Settings.AllowToUseConsumableInGame.
	/// </summary>
	private void OnToggleLockButton (tk2dUIToggleButton lockButton)
	{
		HideHand (); 
		_backgroundWithLock.color = lockButton.IsOn ? _backgroundLockedColor : _backgroundUnlockColor; 
		_goldenBellMantleButton.GetComponent<tk2dSprite> ().color = lockButton.IsOn ? _buttonLockedColor : Color.white; 
		_walkOnWaterButton.GetComponent<tk2dSprite> ().color = lockButton.IsOn ? _buttonLockedColor : Color.white;
		_rushButton.GetComponent<tk2dSprite> ().color = lockButton.IsOn ? _buttonLockedColor : Color.white; 
        _goldenBellMantleButton.enabled = !lockButton.IsOn && _player.IsInActiveState;
        _rushButton.enabled = !lockButton.IsOn && _player.IsInActiveState;
        _walkOnWaterButton.enabled = !lockButton.IsOn && _player.IsInActiveState;
		Settings.AllowToUseConsumableInGame = !lockButton.IsOn; 
	}

	private void OnClickGoldenBellMantleButton ()
	{	
		PurchaseConsumable (ConsumableType.GoldenBellMantle);
	}

	private void OnClickSimpleBuddhaPalmButton ()
	{

		// Starts the effect when at least one unit is stored; with zero it offers a purchase
		// instead.
		int count = PlayerPreservation.GetConsumableCount (ConsumableType.BuddhaPalmSimple);

		Debug.Log (count.ToString ());
		if (count > 0) {
			_player.StartSimpleBuddhaPalm ();
		} else {
			PurchaseConsumable (ConsumableType.BuddhaPalmSimple);
		}
	}

	private void OnClickDoubleBuddhaPalmButton ()
	{

		int count = PlayerPreservation.GetConsumableCount (ConsumableType.BuddhaPalmDouble);

		if (count > 0) {
			_player.StartDoubleBuddhaPalm ();
		} else {
			PurchaseConsumable (ConsumableType.BuddhaPalmDouble);
		}
	}

	private void OnClickRushButton ()
	{
		// The flag is set before the count is checked, so even a tap that leads to a purchase
		// prompt counts as having tried rush.
		PlayerPreservation.IsRushEverTried = true;
		int count = PlayerPreservation.GetConsumableCount (ConsumableType.Rush);
		if (count > 0) {
			// Example: with 3 stored and no rush running, storage drops to 2, the label shows 2,
			// and the rush starts from the player's x with 500. If a rush is already running, the
			// tap does nothing and the count is kept.
			if (!_player.Model.IsRushing) {
				PlayerPreservation.MinusConsumableCount (ConsumableType.Rush);
				_rushCount.text = (count - 1).ToString ();
				_player.StartRush (_player.transform.position.x, 500.0f);
				_player.Audios.PlayItemPickup ();
			}
		} else {
			PurchaseConsumable (ConsumableType.Rush); 
		}
	}

	private void OnGiftBagButtonClicked ()
	{
		FreezeGame ();
		// Closing the pane restarts time. The success callback is reassigned on every click and
		// replaces the earlier one. It hides the pane and the gift button, then reloads all three
		// counts.
		_ingame.GiftBagPane.Show (true, false, () => {
			UnfreezeGame ();
		});

		_ingame.GiftBagPane.GiftBagPurchaseSucceeded = () => {
			_ingame.GiftBagPane.gameObject.SetActive (false);
			IsGiftBagButtonVisible = false;
			UpdateGoldenBellMantleCount ();
			UpdateRushCount ();
			UpdateWalkOnWaterCount ();
			UnfreezeGame ();
		};
	}

	private void OnClickWalkOnWaterButton ()
	{
		PurchaseConsumable (ConsumableType.WalkOnWater);
	}

	private void PurchaseConsumable (ConsumableType type)
	{
		FreezeGame ();
		// Time stops before the dialog appears, and Cancel restarts it. OK stores the type,
		// because the purchase callbacks take no arguments. It then replaces the delegate's
		// callbacks and starts a purchase of one unit, using the enum name as the product id.
		MonoSingleton<AlertManager>.Instance.AlertOkCancel (string.Format (
			"要购买一个{0}吗？",
			LocalizedStrings.Get (MonoSingleton<ItemManager>.Instance.GetConsumableConfig (type).Name)
		), LocalizedStrings.OK, LocalizedStrings.CANCEL, () => {
			_currentPurchasedConsumable = type;
			Iap.Delegate.OnPurchaseSucceeded = PurchaseSuccessful;
			Iap.Delegate.OnPurchaseFailed = PurchaseFailed;
			Iap.Delegate.StartPurchase (type.ToString (), 1, 0);
		}, UnfreezeGame);
	}

	private void PurchaseSuccessful ()
	{
		UnfreezeGame ();
		// Walk-on-water and golden bell add one stored unit and refresh their label, and golden
		// bell also sets the player's flag. Rush and the two Buddha palm types go straight to
		// their Trigger methods, which subtract a stored unit and start the effect; no unit is
		// added here for them.
		switch (_currentPurchasedConsumable) {
		case ConsumableType.WalkOnWater:
			PlayerPreservation.PlusConsumableCount (ConsumableType.WalkOnWater);
			UpdateWalkOnWaterCount ();
			break;
		case ConsumableType.Rush:
			TriggerRush ();
			break;
		case ConsumableType.GoldenBellMantle:
			PlayerPreservation.PlusConsumableCount (ConsumableType.GoldenBellMantle);
			UpdateGoldenBellMantleCount ();
			_player.Model.IsWithGoldenBellMantle = true;
			break;
		case ConsumableType.BuddhaPalmSimple:
			TriggerBuddhaPalmSimple ();
			break;
		case ConsumableType.BuddhaPalmDouble:
			TriggerBuddhaPalmDouble ();
			break;

		default:
			break;
		}
	}

	private void PurchaseFailed ()
    {
		UnfreezeGame ();
    }

	private void FreezeGame ()
	{
		Time.timeScale = 0.0f;
	}

	private void UnfreezeGame ()
	{
		// While InGame reports a pause, the time scale stays at 0 after a dialog or purchase ends.
		if (!_ingame.IsPaused) {
			Time.timeScale = 1.0f;
		}
	}

	private void TriggerGoldenBellMantle ()
	{
		_player.Model.IsWithGoldenBellMantle = true;
	}
	
	private void TriggerRush ()
	{
		// A rush bought during a running rush is not started and nothing is subtracted. After
		// subtracting, the label is re-read from storage rather than computed.
		if (!_player.Model.IsRushing) {
			PlayerPreservation.MinusConsumableCount (ConsumableType.Rush);
			_rushCount.text = PlayerPreservation.GetConsumableCount (ConsumableType.Rush).ToString ();
			_player.StartRush (_player.transform.position.x, 500.0f);
			_player.Audios.PlayItemPickup ();
		}
	}

	private void TriggerBuddhaPalmSimple ()
	{
		PlayerPreservation.MinusConsumableCount (ConsumableType.BuddhaPalmSimple);
		_player.StartSimpleBuddhaPalm ();
	}

	private void TriggerBuddhaPalmDouble ()
	{
		PlayerPreservation.MinusConsumableCount (ConsumableType.BuddhaPalmDouble);
		_player.StartDoubleBuddhaPalm ();
	}

	/// <summary>
	/// Set when OK is pressed in PurchaseConsumable and read by PurchaseSuccessful; it holds only
	/// the latest choice, so a second confirmation overwrites the first.
	/// </summary>
	private ConsumableType _currentPurchasedConsumable;
}
