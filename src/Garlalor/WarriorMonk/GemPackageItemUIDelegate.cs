/*
 * Implements the shop card delegate interface with a ConfigureCard that leaves the card and the
 * data unchanged.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class GemPackageItemUIDelegate : IShopItemUIDelegate
    {
        private ShopScreen _shopScreen;
        private GemPackageConfig _curPurchaseGemPackage;

        public GemPackageItemUIDelegate()
        {
        }
		
		public void ConfigureCard(ShopItemCard card, object data)
        {
		}
    }

}
