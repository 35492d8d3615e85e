/*
 * Drives a two-sided shop card, with a front face and a back face. A delegate fills the card
 * through Configure, using the public setters and the Show/Hide methods to choose which panes are
 * visible, and then Data records the item. The flip and back buttons rotate the _cards root
 * between Y angles 0 and 180, and _isFrontCardShow tracks which face is showing. The front-face
 * mode methods decide which of the buy button, the activate button or the selection text is
 * visible. Start wires each button to a private handler, OnDestroy removes those handlers, and
 * each handler forwards the click to a public Action only if one is assigned.
 */
using System;
using Garlalor.UI;
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using LocalizedText;
using UnityEngine;

public class ShopItemCard : MonoBehaviour
{
  /// <summary>
  /// These are assigned by the owner of the card. Each handler checks for null before invoking, so
  /// if one is left unset its button click does nothing.
  /// </summary>
  public Action OnActiveButtonClicked;
  public Action OnUpgardeButtonClicked;
  public Action OnBuyButtonClicked;
  public Action OnFullUpgradeButtonClicked;

  /// <summary>
  /// FlipCard and ResetRotation rotate this transform. ResetRotation treats a Y angle of 0 as the
  /// front face showing.
  /// </summary>
  [SerializeField]
  private GameObject _cards;
  [SerializeField]
  private tk2dUIItem _flipButton;
  [SerializeField]
  private tk2dUIItem _backButton;

  [SerializeField]
  private TextMesh _frontName;
  [SerializeField]
  private TextMesh _backName;

  [SerializeField]
  private tk2dSprite _frontIcon;
  [SerializeField]
  private tk2dSprite _backIcon;

  [SerializeField]
  private UpgradeButton _upgradeButton;
  [SerializeField]
  private tk2dUIItem _fullUpgradeButton;
  [SerializeField]
  private tk2dUIItem _buyButton;
  [SerializeField]
  private tk2dUIItem _activateButton;

  [SerializeField]
  private LevelHud _backStarRateHud;
  [SerializeField]
  private LevelHud _frontStarRateHud;

  [SerializeField]
  private GameObject _headIconPane;
  [SerializeField]
  private tk2dSprite _headIcon;

  [SerializeField]
  private GameObject _consumablePane;

  [SerializeField]
  private GameObject _currencyPackage;

  [SerializeField]
  private TextMesh _backDescription;
  [SerializeField]
  private TextMesh _consumableCountText;

  [SerializeField]
  private TextMesh _selectionInfo;
  [SerializeField]
  private TextMesh _realMoneyToBuy;
  [SerializeField]
  private TextMesh _woodenFishToBuy;

  [SerializeField]
  private TextMesh _unlockItemToBuy;

  [SerializeField]
  private LevelHud _frontHealthHud;
  [SerializeField]
  private LevelHud _backHealthHud;

  [SerializeField]
  private tk2dSprite _woodenFishIcon;

  [SerializeField]
  private tk2dSprite _gemIcon;

  [SerializeField]
  private TextMesh _currencyPackageCount;

  [SerializeField]
  private TextMesh _activateButtonText;

  [SerializeField]
  private TextMesh _additionalWoodenFish;
  [SerializeField]
  private GameObject _additionWoodenFishGroup;

  [SerializeField]
  private TextMesh _gourdTime;
  [SerializeField]
  private GameObject _gourdTimeGroup;

  [SerializeField]
  private TextMesh _specialSkillTime;
  [SerializeField]
  private GameObject _specialSkillTimeGroup;

  [SerializeField]
  private TextMesh _pandaSpecialSkill;
  [SerializeField]
  private GameObject _pandaSpecialSkillGroup;

  [SerializeField]
  private TextMesh _firstLevel;
  [SerializeField]
  private GameObject _firstLevelGroup;

  [SerializeField]
  private TextMesh _secondLevel;
  [SerializeField]
  private GameObject _secondLevelGroup;

  [SerializeField]
  private TextMesh _thirdLevel;
  [SerializeField]
  private GameObject _thirdLevelGroup;

  [SerializeField]
  private TextMesh _forthLevel;
  [SerializeField]
  private GameObject _forthLevelGroup;

  [SerializeField]
  private GameObject _levelInfo;

  [SerializeField]
  private tk2dSprite _unlockItemIcon;

  [SerializeField]
  private GameObject _orText;

  [SerializeField]
  private GameObject _hotSell;

  /// <summary>
  /// These expose the inner components so a configuring delegate can change them directly.
  /// </summary>
  public UpgradeButton UpgradeButton { get { return _upgradeButton; } }
  public tk2dSprite FrontIcon { get { return _frontIcon; } }
  public tk2dSprite BackIcon { get { return _backIcon; } }

  public string ActivateButtonText
  {
    set
    {
      _activateButtonText.text = value;
    }
  }

  /// <summary>
  /// This is set only after ConfigureCard returns. While the delegate is running, it still holds
  /// the previous item, or null on first use.
  /// </summary>
  public object Data { get; private set; }

  public string Description
  {
    set
    {
      // The text is wrapped by SetTextWithWordWrap with 19.0f. The gourd and special-skill texts
      // pass 18.0f and the powerup level texts pass 14.0f, so the wrap value differs per pane.
      _backDescription.SetTextWithWordWrap(value, 19.0f);
    }
  }

  public string HeadIconSpriteName
  {
    set
    {
      // A null or empty name is ignored and the current sprite stays. A reused card therefore
      // keeps its old head icon unless the pane is hidden.
      if (!String.IsNullOrEmpty(value))
      {
        _headIcon.SetSprite(ItemManager.Instance.IconSpriteCollection, value);
      }
    }
  }

  public int ConsumableCount
  {
    set
    {
      _consumableCountText.text = value.ToString();
    }
  }

  /// <summary>
  /// This defaults to false until ResetRotation sets it. If FlipCard runs first, it sets Y to 0 and
  /// the flag to true, so that first flip does not visibly turn the card.
  /// </summary>
  private bool _isFrontCardShow;

  public string ItemName
  {
    get
    {
      // The getter reads only the front text. The setter keeps both faces equal, so the two always
      // match.
      return _frontName.text;
    }
    set
    {
      _frontName.text = value;
      _backName.text = value;
    }
  }

  public string IconSpriteName
  {
    set
    {
      if (!String.IsNullOrEmpty(value))
      {
        // Both faces get the same sprite from the shared icon collection. An empty name leaves
        // both unchanged.
        _frontIcon.SetSprite(ItemManager.Instance.IconSpriteCollection, value);
        _backIcon.SetSprite(ItemManager.Instance.IconSpriteCollection, value);
      }
    }
  }

  public Transform LevelInfoPane
  {
    get
    {
      return _levelInfo.transform;
    }
  }

  /// <summary>
  /// The delegate runs before Data is assigned, so ConfigureCard cannot read the new item from
  /// Data.
  /// </summary>
  public void Configure(IShopItemUIDelegate uiDelegate, object data)
  {
    uiDelegate.ConfigureCard(this, data);

    Data = data;
  }

  public void ShowHeadIcon()
  {
    _headIconPane.gameObject.SetActive(true);
  }

  public void HideHeadIcon()
  {
    _headIconPane.gameObject.SetActive(false);
  }

  public void ShowConsumableCount()
  {
    // The pane and the count text are toggled together, so showing one without the other needs
    // direct access.
    _consumablePane.SetActive(true);
    _consumableCountText.gameObject.SetActive(true);
  }

  public void HideConsumableCount()
  {
    _consumablePane.SetActive(false);
    _consumableCountText.gameObject.SetActive(false);
  }

  public void ShowWoodenfishPackage(int WoodenfishCount)
  {
    // The wooden-fish and gem package methods share one count text and swap which icon is visible.
    // The last one called decides the icon.
    _currencyPackage.SetActive(true);
    _woodenFishIcon.gameObject.SetActive(true);
    _gemIcon.gameObject.SetActive(false);

    _currencyPackageCount.text = WoodenfishCount.ToString();
  }

  public void ShowGemPackage(int GemCount)
  {
    _currencyPackage.SetActive(true);
    _woodenFishIcon.gameObject.SetActive(false);
    _gemIcon.gameObject.SetActive(true);

    _currencyPackageCount.text = GemCount.ToString();
  }

  public void HideCurrencyPackage()
  {
    _currencyPackage.SetActive(false);
  }

  public void ResetRotation()
  {
    _isFrontCardShow = true;
    // This clears the flag and the angle together, so the next FlipCard turns the card to Y 180,
    // which is the back.
    _cards.transform.eulerAngles = new Vector3(0, 0, 0);
  }

  public void ShowFrontHealthHud()
  {
    _frontHealthHud.gameObject.SetActive(true);
  }

  public void HideFrontHealthHud()
  {
    _frontHealthHud.gameObject.SetActive(false);
  }

  public void ShowFrontStarRateHud()
  {
    _frontStarRateHud.gameObject.SetActive(true);
  }

  public void HideFrontStarRateHud()
  {
    _frontStarRateHud.gameObject.SetActive(false);
  }

  public void ShowBackDescription()
  {
    _backDescription.gameObject.SetActive(true);
  }

  public void HideBackDescription()
  {
    _backDescription.gameObject.SetActive(false);
  }

  public void ShowBackIcon()
  {
    _backIcon.gameObject.SetActive(true);
  }

  public void HideBackIcon()
  {
    _backIcon.gameObject.SetActive(false);
  }

  public void ShowBackStarRateHud()
  {
    _backStarRateHud.gameObject.SetActive(true);
  }

  public void HideBackStarRateHud()
  {
    _backStarRateHud.gameObject.SetActive(false);
  }

  public void ShowBackHealthHud()
  {
    _backHealthHud.gameObject.SetActive(true);
  }

  public void HideBackHealthHud()
  {
    _backHealthHud.gameObject.SetActive(false);
  }

  public void ShowBackAdditionalWoodenfish()
  {
    _additionWoodenFishGroup.SetActive(true);
  }

  public void HideBackAdditionalWoodenfish()
  {
    _additionWoodenFishGroup.SetActive(false);
  }

  public void ShowBackPandaSpecialSkill()
  {
    _pandaSpecialSkillGroup.SetActive(true);
  }

  public void HideBackPandaSpecialSkill()
  {
    _pandaSpecialSkillGroup.SetActive(false);
  }

  public void ShowBackGourdTime()
  {
    _gourdTimeGroup.SetActive(true);
  }

  public void HideBackGourdTime()
  {
    _gourdTimeGroup.SetActive(false);
  }

  public void ShowBackSpeicialTime()
  {
    _specialSkillTimeGroup.SetActive(true);
  }

  public void HideBackSpecialTime()
  {
    _specialSkillTimeGroup.SetActive(false);
  }

  public void ShowLevelInfo()
  {
    _levelInfo.SetActive(true);
  }

  public void HideLevelInfo()
  {
    _levelInfo.SetActive(false);
  }

  public void ShowFirstLevel()
  {
    _firstLevelGroup.SetActive(true);
  }

  public void HideFirstLevel()
  {
    _firstLevelGroup.SetActive(false);
  }

  public void ShowSecondLevel()
  {
    _secondLevelGroup.SetActive(true);
  }

  public void HideSecondLevel()
  {
    _secondLevelGroup.SetActive(false);
  }

  public void ShowThirdLevel()
  {
    _thirdLevelGroup.SetActive(true);
  }

  public void HideThirdLevel()
  {
    _thirdLevelGroup.SetActive(false);
  }

  public void ShowForthLevel()
  {
    _forthLevelGroup.SetActive(true);
  }

  public void HideForthLevel()
  {
    _forthLevelGroup.SetActive(false);
  }

  public void ShowHotSell()
  {
    _hotSell.SetActive(true);
  }

  public void HideHotSell()
  {
    _hotSell.SetActive(false);
  }

  public void SetBackCardButtonMode(bool canFullUpgrade, bool canUpgrade)
  {
    // The upgrade button is placed from the full-upgrade button's world Y. With a full-upgrade Y
    // of 2.0, it goes to 0.3 when full upgrade is shown and to 1.3 when it is not. The position is
    // set even when canUpgrade is false.
    _fullUpgradeButton.gameObject.SetActive(canFullUpgrade);
    _upgradeButton.gameObject.SetActive(canUpgrade);
    _upgradeButton.transform.SetPositionY(canFullUpgrade ? _fullUpgradeButton.transform.position.y - 1.7f : _fullUpgradeButton.transform.position.y - 0.7f);
  }

  public void SetFrontCardNoButtonMode()
  {
    // This hides all three front controls, leaving no buy, activate or text element visible.
    _buyButton.gameObject.SetActive(false);
    _activateButton.gameObject.SetActive(false);
    _selectionInfo.gameObject.SetActive(false);
  }

  public void SetButtonWithWoodenfishMode(string realMoney, string woodenfishCount)
  {
    // Each buy mode hides the activate button and the selection text, then chooses which price
    // texts show. The realMoney value gets a fixed suffix character, so "6" becomes "6" plus that
    // character.
    _buyButton.gameObject.SetActive(true);
    _activateButton.gameObject.SetActive(false);
    _selectionInfo.gameObject.SetActive(false);
    _realMoneyToBuy.gameObject.SetActive(true);
    _woodenFishToBuy.gameObject.SetActive(true);
    _unlockItemToBuy.gameObject.SetActive(false);

    _realMoneyToBuy.text = realMoney + "元";
    _woodenFishToBuy.text = woodenfishCount;
  }

  public void SetButtonWithUnlockItemMode(string realMoney, string unlockItemCount, string unlockSpriceName)
  {
    _buyButton.gameObject.SetActive(true);
    _activateButton.gameObject.SetActive(false);
    _selectionInfo.gameObject.SetActive(false);
    _realMoneyToBuy.gameObject.SetActive(true);
    _woodenFishToBuy.gameObject.SetActive(false);
    _unlockItemToBuy.gameObject.SetActive(true);

    _realMoneyToBuy.text = realMoney + "元";
    _unlockItemToBuy.text = unlockItemCount;

    // This overload sets the sprite by name only, so the name must exist in the collection the
    // sprite already uses.
    _unlockItemIcon.SetSprite(unlockSpriceName);
  }

  public void SetButtonWithOnlyRealMoneyMode(string realMoney)
  {
    _buyButton.gameObject.SetActive(true);
    _activateButton.gameObject.SetActive(false);
    _selectionInfo.gameObject.SetActive(false);
    _realMoneyToBuy.gameObject.SetActive(true);
    _woodenFishToBuy.gameObject.SetActive(false);
    _unlockItemToBuy.gameObject.SetActive(false);

    _realMoneyToBuy.text = realMoney + "元";
  }

  public void SetButtonWithOnlyWoodenfishMode(string woodenfishCount)
  {
    _buyButton.gameObject.SetActive(true);
    _activateButton.gameObject.SetActive(false);
    _selectionInfo.gameObject.SetActive(false);
    _realMoneyToBuy.gameObject.SetActive(false);
    _woodenFishToBuy.gameObject.SetActive(true);
    _unlockItemToBuy.gameObject.SetActive(false);
    // Only this buy mode touches _orText, hiding it because just one price shows.
    _orText.SetActive(false);

    _woodenFishToBuy.text = woodenfishCount;
  }

  public void SetOnlyTextMode(string text)
  {
    // The buttons are replaced by _selectionInfo showing the given text.
    _buyButton.gameObject.SetActive(false);
    _activateButton.gameObject.SetActive(false);
    _selectionInfo.gameObject.SetActive(true);

    _selectionInfo.text = text;
  }

  /// <summary>
  /// Only the activate button shows. Its label is set separately through ActivateButtonText.
  /// </summary>
  public void SetOnlyButtonMode()
  {
    _buyButton.gameObject.SetActive(false);
    _activateButton.gameObject.SetActive(true);
    _selectionInfo.gameObject.SetActive(false);
  }

  public void UpdateCharacterLevelInfo(CharacterConfig character)
  {
    // The zero-based level and maximum are both shifted by one for the star display. With
    // CurrentLevel 2 and MaxLevel 4, it shows 3 of 5.
    _backStarRateHud.SetLevel(character.CurrentLevel + 1, character.MaxLevel + 1);
    _frontStarRateHud.SetLevel(character.CurrentLevel + 1, character.MaxLevel + 1);
    // The health HUDs use a fixed maximum of 4, whatever the character's level.
    _frontHealthHud.SetLevel(character.CurrentFullHealth, 4);
    _backHealthHud.SetLevel(character.CurrentFullHealth, 4);
    // The fraction is scaled to a percentage, so 0.5 shows as "50%" after the localized label.
    _additionalWoodenFish.text = LocalizedStrings.ADDITIONAL_WOODENFISH_PERCENTAGE + (character.CurrentAdditonalCoinPercentage * 100.0f).ToString() + "%";
    _gourdTime.SetTextWithWordWrap(string.Format(LocalizedStrings.SKYSKILL, character.CurrentSkySkillValue), 18.0f);
    // The format string comes from the per-type delegate that CharacterDelegateFactory returns.
    // Its placeholder is filled with CurrentSpecialSkillValue.
    _specialSkillTime.SetTextWithWordWrap(string.Format(CharacterDelegateFactory.Get(character.Type).GetCharacterDescriptionTitle(), character.CurrentSpecialSkillValue), 18.0f);

    // The panda pane shows only for Panda. Its text is replaced only at max level, and below that
    // it keeps its current content.
    if (character.Type == CharacterType.Panda)
    {
      ShowBackPandaSpecialSkill();

      if (character.IsMaxLevel)
      {
        _pandaSpecialSkill.text = LocalizedStrings.PANDA_WALKONWATER;
      }
    }
    else
    {
      HideBackPandaSpecialSkill();
    }
  }

  public void UpdatePowerupLevelInfo(PowerupItemConfig powerup)
  {
    // The powerup level is read from PlayerPreservation on every call, not from the config. It is
    // then shifted by one like the character stars.
    _backStarRateHud.SetLevel(PlayerPreservation.GetPowerupLevel(powerup.Type) + 1, powerup.NumOfLevels + 1);
    _frontStarRateHud.SetLevel(PlayerPreservation.GetPowerupLevel(powerup.Type) + 1, powerup.NumOfLevels + 1);
    // Descriptions for indices 0 through 3 are always fetched, one for each of the four fixed
    // level rows.
    _firstLevel.SetTextWithWordWrap(powerup.GetLevelDescription(0), 14.0f);
    _secondLevel.SetTextWithWordWrap(powerup.GetLevelDescription(1), 14.0f);
    _thirdLevel.SetTextWithWordWrap(powerup.GetLevelDescription(2), 14.0f);
    _forthLevel.SetTextWithWordWrap(powerup.GetLevelDescription(3), 14.0f);
  }

  private void FlipCard()
  {
    // The target angle is picked from the flag before toggling it. From the front (true) this sets
    // 180, and from the back it sets 0.
    _cards.transform.eulerAngles = new Vector3(0, _isFrontCardShow ? 180 : 0, 0);
    _isFrontCardShow = !_isFrontCardShow;
  }

  private void FullUpgradeItem()
  {
    if (OnFullUpgradeButtonClicked != null)
    {
      OnFullUpgradeButtonClicked();
    }
  }

  /// <summary>
  /// Unlike the other handlers this one is public, so code can trigger the upgrade callback without
  /// a click. It has the same null check.
  /// </summary>
  public void UpgradeItemLevel()
  {
    if (OnUpgardeButtonClicked != null)
    {
      OnUpgardeButtonClicked();
    }
  }

  private void ActiveItem()
  {
    if (OnActiveButtonClicked != null)
    {
      OnActiveButtonClicked();
    }
  }

  private void BuyItem()
  {
    if (OnBuyButtonClicked != null)
    {
      OnBuyButtonClicked();
    }
  }

  void Start()
  {
    // The flip and back buttons both call FlipCard, so either one toggles the face. Every
    // subscription here is removed in OnDestroy, and adding one here without removing it there
    // leaves it attached to the button.
    _flipButton.OnClick += FlipCard;
    _backButton.OnClick += FlipCard;
    _upgradeButton.OnUpgradeButtonClicked += UpgradeItemLevel;
    _activateButton.OnClick += ActiveItem;
    _buyButton.OnClick += BuyItem;
    _fullUpgradeButton.OnClick += FullUpgradeItem;
  }

  void OnDestroy()
  {
    _flipButton.OnClick -= FlipCard;
    _backButton.OnClick -= FlipCard;
    _upgradeButton.OnUpgradeButtonClicked -= UpgradeItemLevel;
    _activateButton.OnClick -= ActiveItem;
    _buyButton.OnClick -= BuyItem;
    _fullUpgradeButton.OnClick -= FullUpgradeItem;
  }
}
