/*
 * Panel comparing a character's current stats with those after one more level, with an upgrade
 * button. In popup mode it shows the current character, centred over a mask or cloud backdrop.
 * Otherwise it is docked to the screen's bottom-right corner for the character selected in the
 * stand-by window. Show sets the mode and activates the object, whose OnEnable fills the texts and
 * subscribes the back and upgrade buttons. An upgrade tries wooden fish first, then real money,
 * and refreshes this pane and, outside popup mode, the stand-by window.
 */
using UnityEngine;
using Garlalor.WarriorMonk;
using Garlalor.Utils;
using System;

public class UpgradeDetailsPane : MonoBehaviour 
{

	[SerializeField]
	private StandByWindow _standByWindow;
	
	[SerializeField]
	private LevelHud _starRateHudBefore;
	[SerializeField]
	private LevelHud _healthHudBefore;
	[SerializeField]
	private TextMesh _additionalWoodenFishBefore;
	[SerializeField]
	private TextMesh _skySkilBefore;
	[SerializeField]
	private TextMesh _skySkillAfter;
	[SerializeField]
	private TextMesh _specialSkillBefore;
	[SerializeField]
	private TextMesh _specialSkillAfter;
	[SerializeField]
	GameObject _specialSkillGroupBefore;
	[SerializeField]
	GameObject _specialSkillGroupAfter;
	[SerializeField]
	TextMesh _pandaSpecialSkillBefore;
	[SerializeField]
	TextMesh _pandaSpecialSkillAfter;
	[SerializeField]
	GameObject _pandaSpecialSkillGroupBefore;
	[SerializeField]
	GameObject _pandaSpecialSkillGroupAfter;
	[SerializeField]
	private LevelHud _starRateHudAfter;
	[SerializeField]
	private LevelHud _healthHudAfter;
	[SerializeField]
	private TextMesh _additionalWoodenFishAfter;
	[SerializeField]
	private tk2dUIItem _backButton;
	[SerializeField]
	private UpgradeButton _upgradeButton;
	[SerializeField]
	private tk2dSlicedSprite _background;
	[SerializeField]
	private GameObject _maxLevelScroll;
	[SerializeField]
	private GameObject _upgradeContentAfter;
	[SerializeField]
	private GameObject _grayMask;
	[SerializeField]
	private GameObject _colliderCover;
	[SerializeField]
	private GameObject _cloudBackground;
	private bool _isPopupMode;
	private Action _onHide;

	public void Show(bool popupMode,bool isCloudShow, Action onHide)
	{
		_onHide = onHide;
		// The mode is stored before activation because OnEnable reads it to pick the character; if
		// the object is already active, OnEnable doesn't run again.
		_isPopupMode = popupMode;
		gameObject.SetActive(true);
		_grayMask.SetActive(popupMode&&!isCloudShow);
		_cloudBackground.SetActive(popupMode&&isCloudShow);
		_colliderCover.SetActive(popupMode);
		
		foreach(Transform t in  this.gameObject.GetComponentsInChildren<Transform>(true))
		{
			// Every descendant, inactive ones included, goes to the Popup layer in popup mode and
			// to the tkUI layer otherwise.
			t.gameObject.layer = !_isPopupMode?UnityLayers.GetLayer(UnityLayer.tkUI):UnityLayers.GetLayer(UnityLayer.Popup);
		}

		float halfScreenWidth = CameraUtil.GetCameraHalfWidth(CameraManager.Instance.UICamera);
		float halfScreenHeight = CameraUtil.GetCameraHalfHeight(CameraManager.Instance.UICamera);

		// Docked mode puts the right and bottom edges on the screen edges; background width in
		// world units is dimensions times texel size times scale. E.g. half screen width 5 and 200
		// × 0.01 × 1 = 2 gives x = 5 − 1 = 4.
		transform.SetPositionX(!_isPopupMode? (halfScreenWidth - 0.5f * _background.dimensions.x *
		                                             _background.CurrentSprite.texelSize.x * _background.scale.x):0);
		transform.SetPositionY(!_isPopupMode? (0.5f * _background.dimensions.y * _background.CurrentSprite.texelSize.y * _background.scale.y - 
		                                            halfScreenHeight): 0);
	}

	public void UpdateCurrentLevellInfo()
	{
		CharacterConfig targetCharacter = _isPopupMode? CharacterManager.Instance.CurrentCharacter : _standByWindow.CurrentCharacter.Data;
		// Health is shown out of 4, and levels are shown one-based out of MaxLevel + 1.
		_healthHudBefore.SetLevel(targetCharacter.CurrentFullHealth, 4);
		_starRateHudBefore.SetLevel(targetCharacter.CurrentLevel + 1,targetCharacter.MaxLevel + 1);
		_additionalWoodenFishBefore.text = LocalizedStrings.ADDITIONAL_WOODENFISH_PERCENTAGE + (targetCharacter.CurrentAdditonalCoinPercentage*100).ToString()  + "%" ;
		_skySkilBefore.text = string.Format(LocalizedStrings.SKYSKILL,targetCharacter.CurrentSkySkillValue);
		_specialSkillBefore.text = string.Format(CharacterDelegateFactory.Get(targetCharacter.Type).GetCharacterDescriptionTitle(),targetCharacter.CurrentSpecialSkillValue);
		_healthHudAfter.SetLevel(targetCharacter.NextFullHealth, 4);
		// Capped so a character at max shows the same star count after as before, e.g. max 4 and
		// level 4 give min(5, 6) = 5.
		_starRateHudAfter.SetLevel(Mathf.Min( targetCharacter.MaxLevel + 1 , targetCharacter.CurrentLevel + 2), targetCharacter.MaxLevel + 1);
		_additionalWoodenFishAfter.text = LocalizedStrings.ADDITIONAL_WOODENFISH_PERCENTAGE + (targetCharacter.NextAdditionalCoinPercentage*100).ToString()  + "%" ;
		_skySkillAfter.text = string.Format(LocalizedStrings.SKYSKILL,targetCharacter.CurrentSkySkillValue + targetCharacter.SkySkillAddedValue);
		_specialSkillAfter.text = string.Format(CharacterDelegateFactory.Get(targetCharacter.Type).GetCharacterDescriptionTitle(),targetCharacter.CurrentSpecialSkillValue + targetCharacter.SpecialSkillAddedValue);
		if(targetCharacter.Type == CharacterType.Panda)
		{
			// One level below max, the after column names the walk-on-water skill; at max, the
			// before column does.
			if(targetCharacter.MaxLevel - targetCharacter.CurrentLevel == 1)
			{
				_pandaSpecialSkillAfter.text = LocalizedStrings.PANDA_WALKONWATER;
			}
			else if(targetCharacter.IsMaxLevel)
			{
				_pandaSpecialSkillBefore.text = LocalizedStrings.PANDA_WALKONWATER;
			}
		}
		// At max level the upgrade button and the after column hide and the max-level scroll
		// shows.
		_upgradeButton.gameObject.SetActive(!targetCharacter.IsMaxLevel);
		_upgradeButton.UpdateUpgradeButtonInfo(false,true,targetCharacter);
		_pandaSpecialSkillGroupBefore.SetActive(targetCharacter.Type == CharacterType.Panda);
		_pandaSpecialSkillGroupAfter.SetActive(targetCharacter.Type == CharacterType.Panda);
		_specialSkillGroupBefore.SetActive(!string.IsNullOrEmpty(CharacterDelegateFactory.Get(targetCharacter.Type).GetCharacterDescriptionTitle()));
		_specialSkillGroupAfter.SetActive(!string.IsNullOrEmpty(CharacterDelegateFactory.Get(targetCharacter.Type).GetCharacterDescriptionTitle()));
		_maxLevelScroll.SetActive(targetCharacter.IsMaxLevel);
		_upgradeContentAfter.SetActive(!targetCharacter.IsMaxLevel);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		if(_onHide!=null)
			_onHide();
	}

	void OnEnable()
	{
		UpdateCurrentLevellInfo();
		_backButton.OnClick += Hide;
		_upgradeButton.OnUpgradeButtonClicked += OnUpgardeButtonClicked;
	}

	void OnDisable()
	{
		_backButton.OnClick -= Hide;
		_upgradeButton.OnUpgradeButtonClicked -= OnUpgardeButtonClicked;
	}

	void OnUpgardeButtonClicked()
	{
		CharacterConfig targetCharacter = _isPopupMode? CharacterManager.Instance.CurrentCharacter : _standByWindow.CurrentCharacter.Data;
		// Wooden fish is tried first; if that fails, the real-money path runs and refreshes only
		// through its success callback.
		if(targetCharacter.TryUpgradeToNextLevelWithWoodenfish(null))
		{
			OnUpgradeSucceeded();
			if(!_isPopupMode)
			{
				_standByWindow.UpdateWoodenFishCount();
			}
		}
		else
		{
			targetCharacter.UpgradeToNextLevelWithRealMoney(OnUpgradeSucceeded);
		}
	}

	void OnUpgradeSucceeded()
	{
		UpdateCurrentLevellInfo();
		if(!_isPopupMode)
		{
			// Outside popup mode the stand-by window gets the new max-level state and redraws its
			// character info.
			_standByWindow.IsMaxLevel = _standByWindow.CurrentCharacter.Data.IsMaxLevel;
			_standByWindow.UpdateCharacterInfo();
		}
	}

}
