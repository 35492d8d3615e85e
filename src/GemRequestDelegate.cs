/*
 * Incoming gem request: adds the message's Quantity to the saved gem count and saves. It then
 * reports the same amount to TalkingDataUtil as rewarded virtual currency under a fixed source
 * label. It reports true for NeedPlayerToHandle.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class GemRequestDelegate : IRequestDelegate
{
    #region Constructor
    public GemRequestDelegate()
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
        PlayerPreservation.CurrentNumOfGem += message.Quantity;
        PlayerPreservation.Save();

        // TalkingData - Reward VirtualCurrency
        TalkingDataUtil.RewardVirtualCurrency(message.Quantity, "系统奖励");
    }
    #endregion
}
