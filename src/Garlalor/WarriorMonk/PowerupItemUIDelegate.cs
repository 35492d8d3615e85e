/*
 * Fills a shop card for an upgradable powerup and upgrades it with woodenfish. ConfigureCard shows
 * the star rating and four level rows, hides the other back-face parts, sets name and icon, then
 * calls UpdatePowerupLevelInfo. That method reads the stored level, enables the upgrade button
 * only below the maximum and binds UpgradePowerup. UpgradePowerup re-reads the level and charges
 * the next level's price if the player can afford it. It then stores and saves the new level and
 * redraws through UpdatePowerupLevelInfo.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    internal class PowerupItemUIDelegate : IShopItemUIDelegate
    {
        public PowerupItemUIDelegate()
        {
        }

        public void ConfigureCard(ShopItemCard card, object data)
        {
            PowerupItemConfig powerup = data as PowerupItemConfig;
            if (powerup == null)
            {
                Debug.LogError("Couldn't parse to powerup from data.");
                return;
            }

            card.HideHeadIcon();
            card.HideConsumableCount();
            card.HideHotSell();
            card.HideCurrencyPackage();
            card.HideFrontHealthHud();
            card.ShowFrontStarRateHud();
            // The front face gets no button; upgrading happens from the back face.
            card.SetFrontCardNoButtonMode();
            card.ShowBackStarRateHud();
            card.HideBackIcon();
            card.HideBackDescription();
            card.HideBackHealthHud();
            card.HideBackAdditionalWoodenfish();
            card.HideBackGourdTime();
            card.HideBackSpecialTime();
            card.HideBackPandaSpecialSkill();
            card.ShowFirstLevel();
            card.ShowSecondLevel();
            card.ShowThirdLevel();
            card.ShowForthLevel();

            card.ItemName = LocalizedStrings.Get(powerup.Name);
            
            card.IconSpriteName = powerup.IconSpriteName;

            card.FrontIcon.transform.localPosition = new Vector3(0, powerup.YPosition, -0.1f);
            card.FrontIcon.scale = new Vector3(powerup.Scale, powerup.Scale, powerup.Scale);

            UpdatePowerupLevelInfo(card, powerup);
        }

        private void UpdatePowerupLevelInfo(ShopItemCard card, PowerupItemConfig powerup)
        {
            int level = PlayerPreservation.GetPowerupLevel(powerup.Type);
            // The second flag turns the upgrade button on while the level is below the maximum,
            // and off once ReachMaxLevel returns true.
            card.SetBackCardButtonMode(false, !powerup.ReachMaxLevel(level));

            card.UpdatePowerupLevelInfo(powerup);
            card.UpgradeButton.UpdateUpgradeButtonInfo(powerup);
            card.OnUpgardeButtonClicked = () => { UpgradePowerup(card, powerup); };
        }

        private void UpgradePowerup(ShopItemCard card, PowerupItemConfig powerup)
        {
            ShopScreen shopScreen = card.transform.root.GetComponentInChildren<ShopScreen>();
            int currentLevel = PlayerPreservation.GetPowerupLevel(powerup.Type);
            // At the maximum level a click does nothing, not even an alert.
            if (!powerup.ReachMaxLevel(currentLevel))
            {
                int price = powerup.GetLevelPrice(currentLevel + 1);   //当前等级不为0而是实际的显示等级
                // A price equal to the balance is enough; for example, 200 woodenfish buys a 200
                // upgrade and leaves 0.
                if (PlayerPreservation.CurrentNumOfWoodenfish >= price)
                {
                    PlayerPreservation.CurrentNumOfWoodenfish -= price;
                    TalkingDataUtil.ConsumeCoin(powerup.Type.ToString(), 1, price);

                    // The level is written after the charge, and both are saved by the single Save
                    // call.
                    PlayerPreservation.SetPowerupLevel(powerup.Type, currentLevel + 1);
                    PlayerPreservation.Save();

                    UpdatePowerupLevelInfo(card, powerup);
                    shopScreen.UpdateWoodenfishCount();
                    shopScreen.ShowEffectWhenBuyItemSuccessfully(true, card.LevelInfoPane);
                }
                else
                {
                    // A short balance changes nothing and offers the coins page.
                    MonoSingleton<AlertManager>.Instance.AlertOkCancel(MonoSingleton<ItemManager>.Instance.GetMessageWhenNoEnoughCoins(),
                        LocalizedStrings.OK, LocalizedStrings.CANCEL, shopScreen.Content.ShowCoinsPage);
                }
            }
        }
    }

}
