/*
 * Describes a consumable shop item and carries out its purchase with woodenfish, gems or an in-app
 * purchase. Every purchase route stores the caller's callback first, and a successful purchase
 * ends in the private Purchase, which adds one to the owned count, saves, then invokes the
 * callback. Availability depends on counts of items already owned.
 */
using System;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    [Serializable]
    public class ConsumableItemConfig : IComparable<ConsumableItemConfig>
    {
        public string Name;
        public ConsumableType Type;
        public string Description;
        public string IconSpriteName;

        public int Price;
        public int RealMoneyPrice;
        public float ItemValue;
        public bool BuyWithGem;
        public bool CanOnlyBuyOnce;
        public int Priority;

        public float YPosition;
        public float Scale;

        /// <summary>
        /// Shared by all purchase routes; each call replaces it, even a purchase that then fails.
        /// </summary>
        private Action _onPurchaseSucceeded;

        public string GetPriceString()
        {
            // Formats the integer price with a yuan sign and two zero decimals, so 6 gives ￥6.00.
            return string.Format("￥{0}.00", RealMoneyPrice);
        }

        /// <summary>
        /// Every case, listed or not, currently returns the configured Price.
        /// </summary>
        public int GetDynamicPrice()
        {
            switch(Type)
            {
                case ConsumableType.WalkOnWater:
                case ConsumableType.GoldenBellMantle:
                case ConsumableType.Rush:
                default: // 默认返回Price，真正的价格
                    return Price;
            }
        }

        /// <summary>
        /// A buy-once item is offered only while none is owned, and LifeCharge is withdrawn once a
        /// PermanentLife is owned.
        /// </summary>
        public bool IsAvailable()
        {
            if(CanOnlyBuyOnce)
            {
                return PlayerPreservation.GetConsumableCount(Type) == 0;
            }
            else if(Type == ConsumableType.LifeCharge)
            {
                // 如果玩家已经购买过永久生命，则购买生命充电失效
                return PlayerPreservation.GetConsumableCount(ConsumableType.PermanentLife) == 0;
            }
            else
            {
                return true;
            }
        }

        #region IComparable<ConsumableItemConfig> Members

        /// <summary>
        /// Sorting gives ascending Priority, lower numbers first; a null other throws.
        /// </summary>
        public int CompareTo(ConsumableItemConfig other)
        {
            return Priority.CompareTo(other.Priority);
        }

        #endregion

        /// <summary>
        /// Example: with 120 woodenfish and a price of 100, 20 remain and this returns true; with a
        /// price of 150 nothing changes and it returns false. The currency is taken before Purchase
        /// saves.
        /// </summary>
        public bool TryPurchaseWithWoodenfish(Action onPurchaseSucceeded = null)
        {
            _onPurchaseSucceeded = onPurchaseSucceeded;

            int dynamicPrice = GetDynamicPrice();
            if(PlayerPreservation.CurrentNumOfWoodenfish >= dynamicPrice)
            {
                PlayerPreservation.CurrentNumOfWoodenfish -= dynamicPrice;
                Purchase();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool TryPurchaseWithGem(Action onPurchaseSucceeded = null)
        {
            _onPurchaseSucceeded = onPurchaseSucceeded;

            int dynamicPrice = GetDynamicPrice();
            if(PlayerPreservation.CurrentNumOfGem >= dynamicPrice)
            {
                PlayerPreservation.CurrentNumOfGem -= dynamicPrice;
                Purchase();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets Purchase as the one success handler on the shared Iap.Delegate, replacing any
        /// earlier one, and uses Type.ToString() as the product name; nothing happens when a
        /// purchase can't start now.
        /// </summary>
        public void PurchaseWithRealMoney(Action onPurchaseSucceeded)
        {
            _onPurchaseSucceeded = onPurchaseSucceeded;

            if(Iap.Delegate.CheckIfCanPurchaseNow())
            {
                Iap.Delegate.OnPurchaseSucceeded = new IapDelegate.VoidCallback(Purchase);
                Iap.Delegate.StartPurchase(Type.ToString(), 1, 0);
            }
        }

        private void Purchase()
        {
            PlayerPreservation.PlusConsumableCount(Type);
            PlayerPreservation.Save();

            if(_onPurchaseSucceeded != null)
            {
                _onPurchaseSucceeded();
            }
        }
    }
}
