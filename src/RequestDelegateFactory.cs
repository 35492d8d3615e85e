/*
 * Maps a RequestType to its handler. Life, Gem, Coin and Pack each get their own delegate, and
 * every other value, including Message, gets NullableRequestDelegate, so the result is never null.
 */
using UnityEngine;

public static class RequestDelegateFactory
{
    #region Public Static Methods
    public static IRequestDelegate Create(RequestType type)
    {
        switch (type)
        {
            case RequestType.Life:
                return new LifeRequestDelegate();
            case RequestType.Gem:
                return new GemRequestDelegate();
            case RequestType.Coin:
                return new CoinRequestDelegate();
            case RequestType.Pack:
                return new PackRequestDelegate();
            default:
                return new NullableRequestDelegate();
        }
    }
    #endregion
}
