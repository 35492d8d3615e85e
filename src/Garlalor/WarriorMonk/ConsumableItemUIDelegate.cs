/*
 * Fills a shop card for a consumable item and wires its buy button to a purchase flow.
 * ConfigureCard casts the data, picks which card parts show, copies name, text and icon layout,
 * then hands off to UpdateConsumableInfo, which chooses the button mode and click handler from the
 * stored count. A click either tries woodenfish first and falls back to real money, or goes
 * straight to real money. On success, OnPurchaseConsumableSucceeded re-runs UpdateConsumableInfo
 * and refreshes the ShopScreen found under the card's root transform. The real-money path parks
 * the card and item in fields so that its argument-less success callback can reach them.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    internal class ConsumableItemUIDelegate : IShopItemUIDelegate
    {
        public void ConfigureCard(ShopItemCard card, object data)
        {
            // A wrong data type leaves the card untouched apart from the logged error; nothing
            // below runs.
            ConsumableItemConfig consumable = data as ConsumableItemConfig;
            if (consumable == null)
            {
                Debug.LogError("Couldn't parse to consumable from data.");
                return;
            }   

            card.HideHeadIcon();
            card.HideConsumableCount();
            card.HideHotSell();
            card.HideCurrencyPackage();
            card.HideFrontHealthHud();
            card.HideFrontStarRateHud();
            card.ShowBackIcon();
            card.ShowBackDescription();
            card.HideLevelInfo();
            card.SetBackCardButtonMode(false, false);

            card.ItemName = LocalizedStrings.Get(consumable.Name);
            card.Description = LocalizedStrings.Get(consumable.Description);
            card.IconSpriteName = consumable.IconSpriteName;
            
            // Both icons get the same Y offset, uniform scale and a z of -0.1, so the front and
            // back faces line up.
            card.FrontIcon.transform.localPosition = new Vector3(0, consumable.YPosition, -0.1f);
            card.FrontIcon.scale = new Vector3(consumable.Scale, consumable.Scale, consumable.Scale);

            card.BackIcon.transform.localPosition = new Vector3(0, consumable.YPosition, -0.1f);
            card.BackIcon.scale = new Vector3(consumable.Scale, consumable.Scale, consumable.Scale);

            // Single-purchase items never show a count.
            if (!consumable.CanOnlyBuyOnce)
            {
                card.ShowConsumableCount();
            }

            UpdateConsumableInfo(card, consumable);
        }

        private void UpdateConsumableInfo(ShopItemCard card, ConsumableItemConfig consumable)
        {
            card.ConsumableCount = PlayerPreservation.GetConsumableCount(consumable.Type);

            // The card offers real money only when the item is single-purchase, or when it is not
            // LifeCharge and the player already holds at least one. For example, a count of 0 of
            // any type, or any count of LifeCharge, also offers woodenfish.
            if ((consumable.CanOnlyBuyOnce) ||
                (consumable.Type != ConsumableType.LifeCharge && PlayerPreservation.GetConsumableCount(consumable.Type) > 0))
            {
                card.SetButtonWithOnlyRealMoneyMode(consumable.RealMoneyPrice.ToString());
                card.OnBuyButtonClicked = () => { BuyConsumableWithRealMoney(card, consumable); };
            }
            else
            {
                // Both prices are shown; the woodenfish price comes from GetDynamicPrice rather
                // than a fixed field.
                card.SetButtonWithWoodenfishMode(consumable.RealMoneyPrice.ToString(), consumable.GetDynamicPrice().ToString());
                card.OnBuyButtonClicked = () => { BuyConsumable(card, consumable); };
            }
        }

        private void BuyConsumable(ShopItemCard card, ConsumableItemConfig consumable)
        {
            // A failed woodenfish purchase shows no alert; it moves straight to the real-money
            // flow.
            if (consumable.TryPurchaseWithWoodenfish())
            {
                OnPurchaseConsumableSucceeded(card, consumable);
            }
            else
            {
                BuyConsumableWithRealMoney(card, consumable);
            }
        }

        private void BuyConsumableWithGem(ShopItemCard card, ConsumableItemConfig consumable)
        {
            if (consumable.TryPurchaseWithGem())
            {
                OnPurchaseConsumableSucceeded(card, consumable);
            }
            else
            {
                ShopScreen shopScreen = card.transform.root.GetComponentInChildren<ShopScreen>();
                MonoSingleton<AlertManager>.Instance.AlertOkCancel(LocalizedStrings.POPUP_NO_ENOUGH_GEM, LocalizedStrings.OK, LocalizedStrings.CANCEL,
        				      shopScreen.Content.ShowGemsPage);
            }
        }

        #region BuyConsumableWithRealMoney

        /// <summary>
        /// Set just before a real-money purchase starts and read by its callback; a newer purchase
        /// overwrites them.
        /// </summary>
        private ShopItemCard _curPurchaseCard;
        private ConsumableItemConfig _curPurchaseConsumable;

        private void BuyConsumableWithRealMoney(ShopItemCard card, ConsumableItemConfig consumable)
        {
            _curPurchaseCard = card;
            _curPurchaseConsumable = consumable;

            consumable.PurchaseWithRealMoney(OnPurchaseSuccessfulWithRealMoney);
        }

        private void OnPurchaseSuccessfulWithRealMoney()
        {
            OnPurchaseConsumableSucceeded(_curPurchaseCard, _curPurchaseConsumable);
        }

        #endregion

        private void OnPurchaseConsumableSucceeded(ShopItemCard card, ConsumableItemConfig consumable)
        {
            // Re-runs the button choice against the new stored count. For example, buying the
            // first non-LifeCharge item flips the card to real money only.
            UpdateConsumableInfo(card, consumable);

            ShopScreen shopScreen = card.transform.root.GetComponentInChildren<ShopScreen>();
            shopScreen.UpdateGemCount();
            shopScreen.UpdateWoodenfishCount();
            shopScreen.ShowEffectWhenBuyItemSuccessfully(true, card.FrontIcon.transform);

            shopScreen.Content.RefreshConsumablePage();
            // Only PermanentLife also updates the draggable element.
            if (consumable.Type == ConsumableType.PermanentLife)
            {
                shopScreen.Content.UpdateDraggableElement();
            }
        }

    }
}
