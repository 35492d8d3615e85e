/*
 * Drives a shop card that sells a woodenfish bundle for real money. ConfigureCard caches the shop
 * screen once and fills the card from a WoodenfishPackageConfig; while the bundle has never been
 * bought, it appends a first-time bonus line to the description. A buy click checks network and
 * pending-transaction state, keeps the card and package in fields, and starts an Iap purchase. Its
 * success callback, PurchaseSuccessful, credits the bundle plus any first-time bonus, records the
 * purchase, saves and refreshes the shop's woodenfish count. A gem-to-woodenfish exchange path
 * updates both balances and both displayed counts.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class WoodenfishPackageItemUIDelegate : IShopItemUIDelegate
    {
        ShopScreen _shopScreen;

        ShopItemCard _curPurchaseCard;
        WoodenfishPackageConfig _curPurchasePackage;

        public void ConfigureCard(ShopItemCard card, object data)
        {
            if (_shopScreen == null)
            {
                _shopScreen = MonoSingleton<Preload>.Instance.ShopScreen;
            }

            WoodenfishPackageConfig package = data as WoodenfishPackageConfig;
            // Any other data type logs an error and leaves the card unchanged.
            if (package == null)
            {
                Debug.LogError("Couldn't parse to CoinsPackageConfig from data.");
                return;
            }

            // configure card's front base only
            card.HideHeadIcon();
            card.HideConsumableCount();
            card.HideHotSell();
            card.HideFrontHealthHud();
            card.HideFrontStarRateHud();
            card.ShowWoodenfishPackage(package.WoodenfishCount);
            card.ShowBackDescription();
            card.ShowBackIcon();
            card.HideLevelInfo();
            // 暂时隐藏背面按钮，因为按钮设置错误会被认为购买
            card.SetBackCardButtonMode(false, false);

            card.ItemName = LocalizedStrings.Get(package.Name);
            card.Description = LocalizedStrings.Get(package.Description);
            card.IconSpriteName = package.IconSpriteName;
            card.FrontIcon.transform.localPosition = new Vector3(0, package.YPosition, -0.1f);
            card.FrontIcon.scale = new Vector3(package.Scale, package.Scale, package.Scale);
            card.BackIcon.transform.localPosition = new Vector3(0, package.YPosition, -0.1f);
            card.BackIcon.scale = new Vector3(package.Scale, package.Scale, package.Scale);

            if (!PlayerPreservation.IsWoodenfishPackageEverPurchased(package.Type))
            {
                // The bonus text is appended to the plain description set above.
                // PurchaseSuccessful resets it to the plain text once a first purchase completes.
                card.Description = LocalizedStrings.Get(package.Description) + string.Format(LocalizedStrings.WOODENFISH_BONUS, package.FirstTimeBonusWoodenfishCount);
            }

            card.SetButtonWithOnlyRealMoneyMode(package.RealMoneyPrice.ToString());
            card.OnBuyButtonClicked = () => BuyWoodenfishPackageWithRealMoney(card, package);
        }

        void BuyWoodenfishPackageWithGem(ShopItemCard card, WoodenfishPackageConfig package)
        {
            // Inclusive check on package.Price: with 40 gems and a price of 40 the exchange
            // succeeds and leaves 0 gems.
            if (PlayerPreservation.CurrentNumOfGem >= package.Price)
            {
                PlayerPreservation.CurrentNumOfWoodenfish += package.WoodenfishCount;
                PlayerPreservation.CurrentNumOfGem -= package.Price;
                PlayerPreservation.Save();
                TalkingDataUtil.ConsumeGem(package.Type.ToString(), 1, package.Price);

                _shopScreen.UpdateGemCount();
                _shopScreen.UpdateWoodenfishCount();
                _shopScreen.ShowEffectWhenBuyItemSuccessfully(true, card.FrontIcon.transform);
            }
            else
            {
                MonoSingleton<AlertManager>.Instance.AlertOkCancel(LocalizedStrings.POPUP_NO_ENOUGH_GEM, LocalizedStrings.OK, LocalizedStrings.CANCEL,
                                                                   _shopScreen.Content.ShowGemsPage);
            }
        }

        void BuyWoodenfishPackageWithRealMoney(ShopItemCard card, WoodenfishPackageConfig package)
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
                _curPurchaseCard = card;
                _curPurchasePackage = package;

                Iap.Delegate.OnPurchaseSucceeded = PurchaseSuccessful;
                // The product ID is the package type's name, and the woodenfish count is passed as
                // the last argument.
                Iap.Delegate.StartPurchase(_curPurchasePackage.Type.ToString(), 1, package.WoodenfishCount);
            }
        }

        /// <summary>
        /// Depends on a buy click having set _curPurchaseCard and _curPurchasePackage, and on
        /// ConfigureCard having set _shopScreen.
        /// </summary>
        public void PurchaseSuccessful()
        {
            PlayerPreservation.CurrentNumOfWoodenfish += _curPurchasePackage.WoodenfishCount;
            // Example: a bundle of 100 with a first-time bonus of 20 adds 120 on the first
            // purchase and 100 afterwards. This check runs before PurchaseWoodenfishPackage
            // records the type further down.
            if (!PlayerPreservation.IsWoodenfishPackageEverPurchased(_curPurchasePackage.Type))
            {
                PlayerPreservation.CurrentNumOfWoodenfish += _curPurchasePackage.FirstTimeBonusWoodenfishCount;
                MonoSingleton<AlertManager>.Instance.AlertOk(string.Format("师兄，您第一次充值此木鱼包，获得额外赠送{0}个木鱼", 
                    _curPurchasePackage.FirstTimeBonusWoodenfishCount), LocalizedStrings.OK);

                _curPurchaseCard.Description = LocalizedStrings.Get(_curPurchasePackage.Description);
            }

            PlayerPreservation.PurchaseWoodenfishPackage(_curPurchasePackage.Type);
            PlayerPreservation.Save();

            _shopScreen.UpdateWoodenfishCount();
            _shopScreen.ShowEffectWhenBuyItemSuccessfully(true, _curPurchaseCard.FrontIcon.transform);
        }
    }
}
