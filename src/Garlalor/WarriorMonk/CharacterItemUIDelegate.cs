/*
 * Fills a shop card from a character config and wires its buttons to unlock, upgrade and activate
 * actions. ConfigureCard sets the fixed visibility of the card's sections and places the icon. It
 * then hands off to UpdateCharacterItemCardInfo, which picks the purchased or locked layout from
 * saved purchase state. Every successful purchase, upgrade or activation path calls
 * UpdateCharacterItemCardInfo again, so the same card is rebuilt in place. Real-money purchases
 * keep the card and character in fields because their success callback takes no arguments.
 */
using System;

namespace Garlalor.WarriorMonk {

    class CharacterItemUIDelegate : IShopItemUIDelegate {

        ShopScreen _shopScreen;
        ShopItemCard _curPurchaseCard;    // Use this instead of passing the reference to OnPurchaseSuccessful
        /// <summary>
        /// Set together with _curPurchaseCard; each new real-money purchase overwrites both.
        /// </summary>
        CharacterConfig _curPurchaseCharacter;

        public void ConfigureCard(ShopItemCard card, object data) {
            // Later button callbacks use _shopScreen, so it is fetched again on every
            // ConfigureCard call.
            _shopScreen = MonoSingleton<Preload>.Instance.ShopScreen;

            CharacterConfig character = data as CharacterConfig;
            // Data that is not a CharacterConfig only logs an error and leaves the card unchanged.
            if (character == null) {
                UnityEngine.Debug.LogError("Couldn't parse to character from data.");
                return;
            }

            card.HideHeadIcon();
            card.HideConsumableCount();
            card.HideHotSell();
            card.HideCurrencyPackage();

            card.ShowFrontHealthHud();
            card.ShowFrontStarRateHud();

            card.ShowBackStarRateHud();
            card.HideBackIcon();
            card.ShowBackHealthHud();
            card.ShowBackAdditionalWoodenfish();
            card.ShowBackGourdTime();
            card.ShowBackSpeicialTime();
            card.ShowBackPandaSpecialSkill();

            card.HideFirstLevel();
            card.HideSecondLevel();
            card.HideThirdLevel();
            card.HideForthLevel();

            card.ItemName = character.Name;
            card.IconSpriteName = character.IconSpriteName;
            // The icon's y offset and its uniform scale both come from the character config, and z
            // is fixed at -0.1.
            card.FrontIcon.transform.localPosition = new UnityEngine.Vector3(0 ,character.YPosition,-0.1f);

            card.FrontIcon.scale = new UnityEngine.Vector3(character.Scale, character.Scale, character.Scale);
            UpdateCharacterItemCardInfo(card, character);
        }

        void UpdateCharacterItemCardInfo(ShopItemCard card, CharacterConfig character) {
            card.UpdateCharacterLevelInfo(character);

            // Purchased characters get upgrade buttons plus either the current-character label or
            // an activate button; locked ones get the description and a buy button.
            if (PlayerPreservation.IsCharacterPurchased(character.Type)) {

                // Only this character type hides the back special-time row once it is purchased.
                if (character.Type == CharacterType.Wuzheng) {
                    card.HideBackSpecialTime();
                }

                card.HideBackDescription();
                // Both flags are true below max level and both are false at max level.
                card.SetBackCardButtonMode(!character.IsMaxLevel, !character.IsMaxLevel);
                card.UpgradeButton.UpdateUpgradeButtonInfo(false, true, character);
                // The lambdas capture this card and character, and each assignment replaces
                // whatever handler the card held before.
                card.OnUpgardeButtonClicked = () => UpgradeCharacter(card, character);
                card.OnFullUpgradeButtonClicked = () => FullUpgradeCharacter(card, character);

                if (character.Type == PlayerPreservation.CurrentActiveCharacterType) {
                    card.SetOnlyTextMode(LocalizedStrings.CURRENTLY_CHARACTER);
                }
                else {
                    card.SetOnlyButtonMode();
                    card.OnActiveButtonClicked = () => ActivateCharacter(card, character);
                }
            } else {
                card.ShowBackDescription();
                card.Description = character.Description;
                card.SetBackCardButtonMode(false, false);

                // Consumable unlock items show only the required count. Otherwise the label shows
                // progress, e.g. 3 items owned of 10 needed gives "3/10", next to the unlock
                // item's sprite.
                if (character.IsItemToUnlockConsumable) {
                    card.SetButtonWithWoodenfishMode(character.Price, character.NumOfItemsToUnlock.ToString());
                } else {
                    card.SetButtonWithUnlockItemMode(character.Price, CharacterDelegateFactory.Get(character.Type).CurrentNumOfItemsToUnlockCharacter.ToString() + "/" + character.NumOfItemsToUnlock.ToString(), character.ItemSpriteNameToUnlock);
                }

                card.OnBuyButtonClicked = () => {
                    // Tries to unlock with items first; if that returns false, it falls back to a
                    // real-money purchase.
                    if (character.TryPurchaseWithItem(null)) {
                        ActivateAndUpdateCard(card, character);
                    } else {
                        BuyCharacterWithRealMoney(card, character);
                    }
                };
            }
        }

        void FullUpgradeCharacter(ShopItemCard card, CharacterConfig character) {
            character.FullUpgradeWithRealMoney(() => OnUpgradeSucceeded(card, character));
        }

        void UpgradeCharacter(ShopItemCard card, CharacterConfig character) {
            // Tries woodenfish first and falls back to real money; both routes end in
            // OnUpgradeSucceeded.
            if (character.TryUpgradeToNextLevelWithWoodenfish(null)) {
                OnUpgradeSucceeded(card, character);
            } else {
                character.UpgradeToNextLevelWithRealMoney(() => OnUpgradeSucceeded(card, character));
            }
        }

        void OnUpgradeSucceeded(ShopItemCard card, CharacterConfig character) {
            // Rebuilds the card for the new level, refreshes the woodenfish counter and plays the
            // success effect on the icon.
            UpdateCharacterItemCardInfo(card, character);
            _shopScreen.UpdateWoodenfishCount();
            _shopScreen.ShowEffectWhenBuyItemSuccessfully(true, card.FrontIcon.transform);
        }

        void BuyCharacterWithGem(ShopItemCard card, CharacterConfig character) {
            // With enough gems, it deducts them, records and saves the purchase, and then
            // activates the character. With too few gems, an alert opens the gems page when OK is
            // pressed.
            if (PlayerPreservation.CurrentNumOfGem >= character.NumofGemNeedToUnlock) {
                PlayerPreservation.CurrentNumOfGem -= character.NumofGemNeedToUnlock;
                PlayerPreservation.SetCharacterPurchased(character.Type);
                PlayerPreservation.Save();
                TalkingDataUtil.ConsumeGem(character.Name, 1, character.NumofGemNeedToUnlock);
                _shopScreen.UpdateGemCount();
                ActivateAndUpdateCard(card, character);
            } else {
                MonoSingleton<AlertManager>.Instance.AlertOkCancel(LocalizedStrings.POPUP_NO_ENOUGH_GEM, LocalizedStrings.OK, LocalizedStrings.CANCEL, _shopScreen.Content.ShowGemsPage);
            }
        }

        void BuyCharacterWithRealMoney(ShopItemCard card, CharacterConfig character) {
            _curPurchaseCard = card;
            _curPurchaseCharacter = character;
            character.PurchaseWithRealMoney(OnPurchaseSuccessful);
        }

        /// <summary>
        /// Acts on the card and character stored by the most recent BuyCharacterWithRealMoney call.
        /// </summary>
        void OnPurchaseSuccessful() {
            ActivateAndUpdateCard(_curPurchaseCard, _curPurchaseCharacter);
        }

        void ActivateAndUpdateCard(ShopItemCard card, CharacterConfig character) {
            // Activation runs before the rebuild, so the rebuilt card sees this character as
            // active and shows the current-character label.
            ActivateCharacter(card, character);
            UpdateCharacterItemCardInfo(card, character);
        }

        void ActivateCharacter(ShopItemCard card, CharacterConfig character) {
            MonoSingleton<CharacterManager>.Instance.SetCharacter(character.Type);
            // Applies the costume saved for the current active character type, then runs the
            // winter costume update.
            MonoSingleton<CharacterManager>.Instance.SetCharacterCostume(PlayerPreservation.GetCurrentActiveCostumeType(PlayerPreservation.CurrentActiveCharacterType));
            MonoSingleton<CharacterManager>.Instance.UpdateWinterCostume();
            // Refreshes the characters page so the other cards reflect the change of active
            // character.
            _shopScreen.Content.RefreshCharactersPage();
            _shopScreen.ShowEffectWhenBuyItemSuccessfully(true, card.FrontIcon.transform);
        }
    }
}
