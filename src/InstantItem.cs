/*
 * An in-app product bought by ID with real money, sortable by Priority.
 */
using System;
using UnityEngine;

[Serializable]
public class InstantItem : IComparable<InstantItem>
{
    public string ID;

    public string Name;

    public float RealMoneyPrice;

    public string Description;

    public int Priority;

    /// <summary>
    /// The caller's callback is set directly as the shared IAP success handler, replacing any
    /// earlier one; nothing happens when a purchase can't start now.
    /// </summary>
    public void PurchaseWithRealMoney(IapDelegate.VoidCallback onPurchaseSucceeded)
    {
        if(Iap.Delegate.CheckIfCanPurchaseNow())
        {
            Iap.Delegate.OnPurchaseSucceeded = onPurchaseSucceeded;
            Iap.Delegate.StartPurchase(ID, 1, 0);
        }
    }

    #region IComparable<InstantItem> Members

    /// <summary>
    /// Ascending Priority; a null other throws.
    /// </summary>
    public int CompareTo(InstantItem other)
    {
        return Priority.CompareTo(other.Priority);
    }

    #endregion
}
