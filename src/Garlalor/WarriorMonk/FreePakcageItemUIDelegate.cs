/*
 * Fills a shop card for a free woodenfish package earned by following or sharing, and grants its
 * coins on click. ConfigureCard lays out the card, picks Share or Follow as the button text from
 * NeedToShare and binds Purchase to the activate button. Purchase stops with a network alert when
 * offline, and otherwise opens the follow page or a share for the two package types. It then marks
 * the package claimed, adds CoinsCount to the woodenfish balance, refreshes the ShopScreen, saves
 * and reports the reward.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class FreePakcageItemUIDelegate : IShopItemUIDelegate
    {
        public FreePakcageItemUIDelegate()
        {
        }

        public void ConfigureCard(ShopItemCard card, object data)
        {
            FreeCoinsPackageConfig package = data as FreeCoinsPackageConfig;
            if (package == null)
            {
                Debug.LogError("Couldn't parse to FreeCoinsPackageConfig from data.");
                return;
            } 

            card.HideHeadIcon();
            card.HideConsumableCount();
            card.HideHotSell();
            card.HideFrontHealthHud();
            card.HideFrontStarRateHud();
            // Shows the coin amount on the front, where the consumable, costume and powerup cards
            // hide the currency package.
            card.ShowWoodenfishPackage(package.CoinsCount);
            card.ShowBackDescription();
            card.ShowBackIcon();
            card.HideLevelInfo();
            card.SetBackCardButtonMode(false, false);
            card.ItemName = package.Name;
            card.ActivateButtonText = package.NeedToShare ? LocalizedStrings.SHARE : LocalizedStrings.FOLLOW;
            // Description is a format string whose first slot gets a fixed currency label.
            card.Description = string.Format(package.Description, "木鱼");
            card.IconSpriteName = package.IconSpriteName;

            card.FrontIcon.transform.localPosition = new Vector3(0, package.YPosition, -0.1f);
            card.FrontIcon.scale = new Vector3(package.Scale, package.Scale, package.Scale);

            card.BackIcon.transform.localPosition = new Vector3(0, package.YPosition, -0.1f);
            card.BackIcon.scale = new Vector3(package.Scale, package.Scale, package.Scale);

            card.SetOnlyButtonMode();
            card.OnActiveButtonClicked = () =>{
                Purchase(card, package);
            };
        }

        private void Purchase(ShopItemCard card, FreeCoinsPackageConfig package)
        {
            // Offline clicks grant nothing.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                AlertUtil.AlertNetworkNotAvailable();
                return;
            }

            // Any other package type skips both actions but is still granted below.
            switch (package.Type)
            {
                case FreeCoinsPackageType.Weibo_Follow:
                    string url = "http://social.example/u/follow";
                    Application.OpenURL(url);
                    break;
                case FreeCoinsPackageType.Weixin_Share:
                    MonoSingleton<ShareManager>.Instance.ShareToWeixin(LocalizedStrings.GAME_SHARE_TO_TIMELINE_TEXT);
                    break;
            }

            // Coins are granted right after the action is launched, without waiting for it to
            // finish.
            PlayerPreservation.SetFreeCoinsPackagePurchased(package.Type);

            ShopScreen shopScreen = card.transform.root.GetComponentInChildren<ShopScreen>();
            PlayerPreservation.CurrentNumOfWoodenfish += package.CoinsCount;
            shopScreen.UpdateWoodenfishCount();
            shopScreen.Content.RefreshCoinsPage();
            shopScreen.ShowEffectWhenBuyItemSuccessfully(true, card.FrontIcon.transform);

            // Save follows both the claim flag and the balance change.
            PlayerPreservation.Save();
            TalkingDataUtil.RewardVirtualCurrency(package.CoinsCount, package.Type.ToString());
            shopScreen.Content.UpdateDraggableElement();
        }
    }

}
