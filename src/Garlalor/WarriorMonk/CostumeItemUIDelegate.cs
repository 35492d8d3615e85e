/*
 * Fills a shop card for a costume, paired with the character that wears it, and drives buying and
 * wearing it. ConfigureCard caches the ShopScreen from the Preload singleton, lays out the card
 * and calls UpdateCostumeItemCardInfo. That method shows a currently-worn text, an activate button
 * or a buy button, depending on stored purchase state. Buying requires the character to be owned,
 * and it uses woodenfish unless the costume allows real money and the player's woodenfish fall
 * short. After a purchase, SetCostumeCardPurchased switches the card to an activate button.
 * Activating then either asks to unlock the character, asks to switch character, or applies the
 * costume.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    /// <summary>
    /// Bundles a costume with its character so one data object can feed a card; ConfigureCard
    /// expects exactly this type.
    /// </summary>
    public class CharacterCostumePair
    {
        public CharacterConfig Character;
        public CostumeConfig Costume;

        public CharacterCostumePair(CharacterConfig character, CostumeConfig costume)
        {
            this.Character = character;
            this.Costume = costume;
        }
    }

    public class CostumeItemUIDelegate : IShopItemUIDelegate
    {
        /// <summary>
        /// Set on each ConfigureCard call and used by every later handler, so the handlers rely on
        /// ConfigureCard having run first.
        /// </summary>
        private ShopScreen _shopScreen;

        public CostumeItemUIDelegate()
        {
        }

        public void ConfigureCard(ShopItemCard card, object data)
        {
			_shopScreen = MonoSingleton<Preload>.Instance.ShopScreen;

            // On a wrong type this logs and returns, but _shopScreen has already been set.
            CharacterCostumePair pair = data as CharacterCostumePair;
            if (pair == null)
            {
                Debug.LogError("Couldn't parse to CharacterCostumePair from data.");
                return;
            }
            CostumeConfig costume = pair.Costume;

            card.ShowHeadIcon();
            card.HideConsumableCount();
            card.HideCurrencyPackage();
            card.HideFrontHealthHud();
            card.HideFrontStarRateHud();
            // Four costume types get the hot-sell badge; all others have it hidden.
            if(IsCostumeHotSell(costume.Type))
            {
                card.ShowHotSell();
            }
            else
            {
                card.HideHotSell();
            }
            card.ShowBackIcon();
            card.ShowBackDescription();
            card.HideLevelInfo();
            card.SetBackCardButtonMode(false, false);

            card.ItemName = LocalizedStrings.Get(costume.Name);
            card.Description = LocalizedStrings.Get(costume.Description);
            card.IconSpriteName = costume.IconSpriteName;
            
            card.FrontIcon.transform.localPosition = new Vector3(0, costume.YPosition, -0.1f);
            card.FrontIcon.scale = new Vector3(costume.Scale, costume.Scale, costume.Scale);

            card.BackIcon.transform.localPosition = new Vector3(0, costume.YPosition, -0.1f);
            card.BackIcon.scale = new Vector3(costume.Scale, costume.Scale, costume.Scale);

            card.HeadIconSpriteName = pair.Character.HeadIconSpriteName;

            UpdateCostumeItemCardInfo(card, pair);
        }

        private bool IsCostumeHotSell(CostumeType type)
        {
            return type == CostumeType.Wubao_Blue ||
                type == CostumeType.Wubao_Yellow ||
                type == CostumeType.Wuzheng_Black ||
                type == CostumeType.Wuzheng_Green;
        }

        private void UpdateCostumeItemCardInfo(ShopItemCard card, CharacterCostumePair pair)
        {
            //If the current costume is purchased, just show active button
            if (PlayerPreservation.IsCostumePurchased(pair.Costume.Type))
            {
                // Compares against the active costume of the currently active character, not of
                // pair.Character. A match shows text only, with no button.
                if (pair.Costume.Type == PlayerPreservation.GetCurrentActiveCostumeType(PlayerPreservation.CurrentActiveCharacterType))
                {
                    card.SetOnlyTextMode(LocalizedStrings.CURRENTLY_COAT);
                }
                else
                {
                    card.SetOnlyButtonMode();
                    card.OnActiveButtonClicked = () =>
                    {
                        ActivateCostume(card, pair);
                    };
                }
            }
            else
            {
                // Real-money costumes show both prices; others show only the woodenfish price.
                if (pair.Costume.BuyWithRealMoney)
                    card.SetButtonWithWoodenfishMode(pair.Costume.RealMoneyPrice.ToString(), pair.Costume.Price.ToString());
                else
                    card.SetButtonWithOnlyWoodenfishMode(pair.Costume.Price.ToString());
                card.OnBuyButtonClicked = () =>
                {
                    // Character ownership is checked at click time, so a character bought after
                    // the card was built is honoured.
                    if (PlayerPreservation.IsCharacterPurchased(pair.Character.Type))
                    {
                        BuyCostume(card, pair);
                    }
                    else
                    {
					    MonoSingleton<AlertManager>.Instance.AlertOkCancel(LocalizedStrings.POPUP_UNLOCK_COAT, LocalizedStrings.OK, LocalizedStrings.CANCEL,
                                      _shopScreen.Content.ShowCharacterPage);
                    }
                };
            }
        }

        private void BuyCostume(ShopItemCard card, CharacterCostumePair pair)
        {
            // Real money is chosen only when it is allowed and the balance is below Price. For
            // example, with Price 500 and 300 woodenfish the purchase goes to real money, while
            // 500 or more tries woodenfish.
            if(pair.Costume.BuyWithRealMoney && PlayerPreservation.CurrentNumOfWoodenfish < pair.Costume.Price)
            {
                BuyCostumeWithRealMoney(card, pair);
            }
            else
            {
                BuyCostumeWithWoodenfish(card, pair);
            }
        }

        private void BuyCostumeWithWoodenfish(ShopItemCard card, CharacterCostumePair pair)
        {
            // On failure the player is offered the coins page instead.
            if (pair.Costume.TryPurchaseWithWoodenfish())
            {
                SetCostumeCardPurchased(card, pair);
            }
            else
            {
				MonoSingleton<AlertManager>.Instance.AlertOkCancel(MonoSingleton<ItemManager>.Instance.GetMessageWhenNoEnoughCoins(), LocalizedStrings.OK, LocalizedStrings.CANCEL,
				      _shopScreen.Content.ShowCoinsPage);
            }
        }

        private void BuyCostumeWithGem(ShopItemCard card, CharacterCostumePair pair)
        {
            if (pair.Costume.TryPurchaseWithGem())
            {
                SetCostumeCardPurchased(card, pair);
            }
            else
            {
				MonoSingleton<AlertManager>.Instance.AlertOkCancel(LocalizedStrings.POPUP_NO_ENOUGH_GEM, LocalizedStrings.OK, LocalizedStrings.CANCEL,
				      _shopScreen.Content.ShowGemsPage);
            }
        }

        #region BuyCostumeWithRealMoney

        /// <summary>
        /// Hold the card and pair for PurchaseSuccessful, which receives no arguments; a newer
        /// purchase replaces them.
        /// </summary>
        private ShopItemCard _curPurchaseCard;
        private CharacterCostumePair _curPurchaseCostume;

        private void BuyCostumeWithRealMoney(ShopItemCard card, CharacterCostumePair pair)
        {
            _curPurchaseCard = card;
            _curPurchaseCostume = pair;

            pair.Costume.PurchaseWithRealMoney(PurchaseSuccessful);
        }

        private void PurchaseSuccessful()
        {
            SetCostumeCardPurchased(_curPurchaseCard, _curPurchaseCostume);
        }

        #endregion

        private void SetCostumePurchased(ShopItemCard card, CharacterCostumePair pair)
        {
            PlayerPreservation.SetCostumePurchased(pair.Costume.Type);
            SetCostumeCardPurchased(card, pair);
        }

        /// <summary>
        /// Writes no purchase state itself. It swaps the card to an activate button, refreshes both
        /// currency counts and plays the success effect.
        /// </summary>
        private void SetCostumeCardPurchased(ShopItemCard card, CharacterCostumePair pair)
        {
            card.SetOnlyButtonMode();
            card.OnActiveButtonClicked = () => { ActivateCostume(card, pair); };

            _shopScreen.UpdateGemCount();
            _shopScreen.UpdateWoodenfishCount();
            _shopScreen.ShowEffectWhenBuyItemSuccessfully(true, card.FrontIcon.transform);
        }

        /// <summary>
        /// There are three outcomes. If the character is not owned, an unlock prompt appears. If
        /// another character is active, a confirm appears that switches character. Otherwise the
        /// costume is applied and the characters page refreshed.
        /// </summary>
        private void ActivateCostume(ShopItemCard card, CharacterCostumePair pair)
        {
            if (!PlayerPreservation.IsCharacterPurchased(pair.Character.Type))
            {
				MonoSingleton<AlertManager>.Instance.AlertOkCancel(LocalizedStrings.POPUP_UNLOCK_COAT, LocalizedStrings.OK, LocalizedStrings.CANCEL,
				      _shopScreen.Content.ShowCharacterPage);
            }
            else if (pair.Character != MonoSingleton<CharacterManager>.Instance.CurrentCharacter)
            {
                // The switch happens only if the player confirms.
                MonoSingleton<AlertManager>.Instance.AlertOkCancel(LocalizedStrings.POPUP_CHANGE_CHARACTER, LocalizedStrings.OK, LocalizedStrings.CANCEL, 
                                                         ()=>{ ChangeCharacter(card, pair); });
            }
            else
            {
                MonoSingleton<CharacterManager>.Instance.SetCharacterCostume(pair.Costume.Type);
                _shopScreen.ShowEffectWhenBuyItemSuccessfully(true, card.FrontIcon.transform);
                _shopScreen.Content.RefreshCharactersPage();
            }
        }

        private void ChangeCharacter(ShopItemCard card, CharacterCostumePair pair)
        {
            // Skips the ownership check because ActivateCostume already made it before offering
            // this switch.
            MonoSingleton<CharacterManager>.Instance.SetCharacter(pair.Character.Type);
            MonoSingleton<CharacterManager>.Instance.SetCharacterCostume(pair.Costume.Type);
            _shopScreen.Content.RefreshCharactersPage();
        }
    }

}
