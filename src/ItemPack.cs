/*
 * An in-app item pack bought with real money whose success hands out the bundled rewards.
 */
using Garlalor.WarriorMonk;
using System;
using UnityEngine;

[Serializable]
public class ItemPack
{
    public ItemPackType Type;
    public string IconSpriteName;
    public string ID;
    public string Name;
    public RewardPack Pack;
    public float RealMoneyPrice;
    public string Description;

    private Action _onPurchaseSucceeded;

    /// <summary>
    /// The callback is stored even when the purchase can't start; Purchase is set as the shared IAP
    /// success handler, with ID as the product name.
    /// </summary>
    public void PurchaseWithRealMoney(Action onPurchaseSucceeded)
    {
        _onPurchaseSucceeded = onPurchaseSucceeded;

        if(Iap.Delegate.CheckIfCanPurchaseNow())
        {
            Iap.Delegate.OnPurchaseSucceeded = new IapDelegate.VoidCallback(Purchase);
            Iap.Delegate.StartPurchase(ID, 1, 0);
        }
    }

    /// <summary>
    /// Grants the pack's rewards before running the caller's callback.
    /// </summary>
    private void Purchase()
    {
        Pack.RewardPlayer();

        if(_onPurchaseSucceeded != null)
        {
            _onPurchaseSucceeded();
        }
    }
}
