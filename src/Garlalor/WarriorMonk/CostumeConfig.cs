/*
 * Describes a costume and buys it with woodenfish, gems or an in-app purchase. Every successful
 * route ends in Purchase, which marks the costume owned, saves, then runs the stored callback.
 * Unlike consumables, the costume price is always the fixed Price.
 */
using System;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    [Serializable]
    public class CostumeConfig
    {
        public CostumeType Type;
        public string Name;
        public string Description;
        public string MaterialName;
        public string IconSpriteName;
        public int Price;
        public bool BuyWithGem;
        public bool BuyWithRealMoney;
        public int RealMoneyPrice;

        public float YPosition;
        public float Scale;

        public static readonly string NormalCostumeProductID = "cn.quaratro.costume.normal";
        public static readonly string SpecialCostumeProductID = "cn.quaratro.costume.special";

        private Action _onPurchaseSucceeded;

        /// <summary>
        /// Example: with 80 woodenfish and a Price of 50, 30 remain and the costume is marked
        /// purchased; with 40, it returns false and nothing changes.
        /// </summary>
        public bool TryPurchaseWithWoodenfish(Action onPurchaseSucceeded = null)
        {
            _onPurchaseSucceeded = onPurchaseSucceeded;

            if(PlayerPreservation.CurrentNumOfWoodenfish >= Price)
            {
                PlayerPreservation.CurrentNumOfWoodenfish -= Price;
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

            if(PlayerPreservation.CurrentNumOfGem >= Price)
            {
                PlayerPreservation.CurrentNumOfGem -= Price;
                Purchase();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Does nothing unless BuyWithRealMoney is set; only then is the callback stored and
        /// Purchase set as the shared IAP success handler, using Type.ToString() as the product
        /// name.
        /// </summary>
        public void PurchaseWithRealMoney(Action onPurchaseSucceeded)
        {
            if(BuyWithRealMoney)
            {
                _onPurchaseSucceeded = onPurchaseSucceeded;

                if(Iap.Delegate.CheckIfCanPurchaseNow())
                {
                    Iap.Delegate.OnPurchaseSucceeded = new IapDelegate.VoidCallback(Purchase);
                    Iap.Delegate.StartPurchase(Type.ToString(), 1, 0);
                }
            }
        }

        private void Purchase()
        {
            PlayerPreservation.SetCostumePurchased(Type);
            PlayerPreservation.Save();

            if(_onPurchaseSucceeded != null)
            {
                _onPurchaseSucceeded();
            }
        }
    }
}
