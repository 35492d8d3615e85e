/*
 * Incoming pack request: Subdata names a reward pack, which is looked up in RewardPacksConfig;
 * when found, the pack grants its own contents. Empty or unknown names are ignored without error.
 */
using UnityEngine;

public class PackRequestDelegate : IRequestDelegate
{
    #region Constructor
    public PackRequestDelegate()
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
        RewardPack rewardPack;
        // The IsNullOrEmpty test runs first, so TryGetPack never receives a null or empty id.
        if (!string.IsNullOrEmpty(message.Subdata) && RewardPacksConfig.Instance.TryGetPack(message.Subdata, out rewardPack))
        {
            rewardPack.RewardPlayer();
        }
    }
    #endregion
}
