/*
 * Incoming life request: passes ConsumableType.LifeCharge to
 * PlayerPreservation.PlusConsumableCount and ignores Quantity. Unlike the coin and gem handlers,
 * it does not call Save itself.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class LifeRequestDelegate : IRequestDelegate
{
    #region Constructor
    public LifeRequestDelegate()
    {

    }
    #endregion

    #region Public Properties
    public bool NeedPlayerToHandle
    {
        get
        {
            return true;
        }
    }
    #endregion

    #region Public Methods
    public void HandleRequest(RequestMessage data)
    {
        PlayerPreservation.PlusConsumableCount(ConsumableType.LifeCharge);
    }
    #endregion
}
