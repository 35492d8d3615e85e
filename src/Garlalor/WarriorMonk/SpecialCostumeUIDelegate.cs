/*
 * Drives a shop card for a special costume package through three states: not bought, bought but
 * off, and bought and equipped. ConfigureCard hides the card widgets that do not apply and sets
 * the package's name, text, icon and icon placement. UpdateItemCardInfo then picks the button mode
 * and rebinds the click handler for the current state. Buying spends woodenfish or gems, or goes
 * through Iap with the card and package held in fields until the success callback. Every purchase
 * path ends in BuyAndActivatePackage. Activating or deactivating writes the equipped flag, saves,
 * refreshes the costume and reruns UpdateItemCardInfo, so the button toggles.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class SpecialCostumeUIDelegate  : IShopItemUIDelegate
    {
        /// <summary>
        /// Fetched again on every ConfigureCard call. The insufficient-funds alerts use it to open
        /// the gem or coin page.
        /// </summary>
        ShopScreen _shopScreen;

        /// <summary>
        /// Target of the pending real-money purchase, kept because the Iap success callback takes
        /// no arguments. Each new purchase start overwrites both fields.
        /// </summary>
        ShopItemCard _curPurchasedCard;
        SpecialIapPackageConfig _curPurchasedPackage;
        
        public void ConfigureCard(ShopItemCard card, object data)
        {
            _shopScreen = MonoSingleton<Preload>.Instance.ShopScreen;

            SpecialIapPackageConfig package = data as SpecialIapPackageConfig;

            // configure card's front base only
            card.HideHeadIcon();
            card.HideConsumableCount();
            card.HideHotSell();
            card.HideFrontHealthHud();
            card.HideFrontStarRateHud();
            card.HideCurrencyPackage();
            card.ShowBackDescription();
            card.ShowBackIcon();
            card.HideLevelInfo();
            // 暂时隐藏背面按钮，因为按钮设置错误会被认为购买
            card.SetBackCardButtonMode(false, false);

            card.ItemName = package.Name;
            card.Description = package.Description;
            card.IconSpriteName = package.IconSpriteName;
            // Both faces get the same placement: x centred, y from the config, z at -0.1, and one
            // scale value on all three axes.
            card.FrontIcon.transform.localPosition = new Vector3(0, package.YPosition, -0.1f);
            card.FrontIcon.scale = new Vector3(package.Scale, package.Scale, package.Scale);
            card.BackIcon.transform.localPosition = new Vector3(0, package.YPosition, -0.1f);
            card.BackIcon.scale = new Vector3(package.Scale, package.Scale, package.Scale);

            UpdateItemCardInfo(card, package);
        }

        /// <summary>
        /// Not bought: only the woodenfish price button, wired to BuyPackageWithWoodenfish. Bought
        /// and equipped: Deactivate. Bought but not equipped: Activate. Each call assigns the
        /// handler rather than adding one, so calling it again after a state change is what flips
        /// the button.
        /// </summary>
        void UpdateItemCardInfo(ShopItemCard card, SpecialIapPackageConfig package)
        {
            if (PlayerPreservation.IsSpecialIapPurchased(package.Type))
            {
                card.SetOnlyButtonMode();
                if (PlayerPreservation.IsSpecialIapPackageEquipped(package.Type))
                {
                    card.ActivateButtonText = LocalizedStrings.DEACTIVATE;
                    card.OnActiveButtonClicked = () => DeactivatePackage(card, package);
                }
                else
                {
                    card.ActivateButtonText = LocalizedStrings.ACTIVATE;
                    card.OnActiveButtonClicked = () => ActivatePackage(card, package);
                }
            }
            else
            {
                card.SetButtonWithOnlyWoodenfishMode(package.WoodenfishPrice.ToString());
                card.OnBuyButtonClicked = () => BuyPackageWithWoodenfish(card, package);
            }
            
        }

        /// <summary>
        /// Refuses to start while offline or while another Iap transaction is pending, each case
        /// with its own alert. The Iap delegate has a single OnPurchaseSucceeded slot, so this
        /// assignment replaces any handler set before. The purchase uses the shared special costume
        /// product ID, quantity 1 and 0 as the last argument.
        /// </summary>
        void BuyPackageWithRealMoney(ShopItemCard card, SpecialIapPackageConfig package)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                AlertUtil.AlertNetworkNotAvailable();
            }
            else if (Iap.Delegate.IsTransactionPending)
            {
                MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_PENDING, LocalizedStrings.OK);
            }
            else
            {
                _curPurchasedCard = card;
                _curPurchasedPackage = package;

                Iap.Delegate.OnPurchaseSucceeded = OnPurchaseSuccessful;
                Iap.Delegate.StartPurchase(CostumeConfig.SpecialCostumeProductID, 1, 0);
            }
        }

        void BuyPackageWithGem(ShopItemCard card, SpecialIapPackageConfig package)
        {
            // The check is inclusive. With a price of 50 and exactly 50 gems the purchase goes
            // through and leaves 0; with 49 the alert appears and nothing is spent.
            if (PlayerPreservation.CurrentNumOfGem >= package.GemPrice)
            {
                PlayerPreservation.CurrentNumOfGem -= package.GemPrice;
                TalkingDataUtil.ConsumeGem(package.Type.ToString(), 1, package.GemPrice);

                // Saving happens inside BuyAndActivatePackage, after the balance change above.
                BuyAndActivatePackage(card, package);
            }
            else
            {
                MonoSingleton<AlertManager>.Instance.AlertOkCancel(LocalizedStrings.POPUP_NO_ENOUGH_GEM, LocalizedStrings.OK,
                                                                   LocalizedStrings.CANCEL, _shopScreen.Content.ShowGemsPage);
            }
        }

        void BuyPackageWithWoodenfish(ShopItemCard card, SpecialIapPackageConfig package)
        {
            // Same inclusive check as the gem path, against the woodenfish balance. The spend is
            // logged as a coin consumption.
            if (PlayerPreservation.CurrentNumOfWoodenfish >= package.WoodenfishPrice)
            {
                PlayerPreservation.CurrentNumOfWoodenfish -= package.WoodenfishPrice;
                TalkingDataUtil.ConsumeCoin(package.Type.ToString(), 1, package.WoodenfishPrice);

                BuyAndActivatePackage(card, package);
            }
            else
            {
                // ShowCoinsPage is passed as the alert's callback.
                MonoSingleton<AlertManager>.Instance.AlertOkCancel(LocalizedStrings.POPUP_NO_ENOUGH_COINS, LocalizedStrings.OK,
                                                                   LocalizedStrings.CANCEL, _shopScreen.Content.ShowCoinsPage);
            }
        }

        void OnPurchaseSuccessful()
        {
            // Relies on the fields set in BuyPackageWithRealMoney before StartPurchase.
            BuyAndActivatePackage(_curPurchasedCard, _curPurchasedPackage);   
        }

        /// <summary>
        /// The purchased flag is saved on its own before ActivatePackage saves the equipped flag.
        /// </summary>
        void BuyAndActivatePackage(ShopItemCard card, SpecialIapPackageConfig package)
        {
            PlayerPreservation.SetSpecialIapPurchased(package.Type);
            PlayerPreservation.Save();
            ActivatePackage(card, package);
        }

        void ActivatePackage(ShopItemCard card, SpecialIapPackageConfig package)
        {
            PlayerPreservation.SetSpecialIapPackageEquipped(package.Type, true);
            PlayerPreservation.Save();
            MonoSingleton<CharacterManager>.Instance.UpdateWinterCostume();

            UpdateItemCardInfo(card, package);

            // The screen is found by searching under the card's root transform, not taken from
            // _shopScreen.
            ShopScreen shopScreen = card.transform.root.GetComponentInChildren<ShopScreen>();
            shopScreen.ShowEffectWhenBuyItemSuccessfully(true, card.FrontIcon.transform);
        }

        void DeactivatePackage(ShopItemCard card, SpecialIapPackageConfig package)
        {
            PlayerPreservation.SetSpecialIapPackageEquipped(package.Type, false);
            PlayerPreservation.Save();
            MonoSingleton<CharacterManager>.Instance.UpdateWinterCostume();

            UpdateItemCardInfo(card, package);
        }

        /// <summary>
        /// Marks the package bought without equipping it, so the refreshed card shows the Activate
        /// button.
        /// </summary>
        void OnRestoreSuccessful(ShopItemCard card, object config)
        {
            SpecialIapPackageConfig package = config as SpecialIapPackageConfig;
            PlayerPreservation.SetSpecialIapPurchased(package.Type);
            PlayerPreservation.Save();

            UpdateItemCardInfo(card, package);
        }
    }
}
