/*
 * Incoming coin request: adds the message's Quantity to the saved woodenfish count, which is the
 * same balance that CoinRewardItem credits, and then saves. It reports true for
 * NeedPlayerToHandle.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class CoinRequestDelegate : IRequestDelegate
{
    #region Constructor
    public CoinRequestDelegate()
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
    public void HandleRequest(RequestMessage message)
    {
        PlayerPreservation.CurrentNumOfWoodenfish += message.Quantity;
        PlayerPreservation.Save();
    }
    #endregion
}
