/*
 * Coin sizes a level can place: small, medium or big.
 */
using UnityEngine;

public enum CoinType
{
    Small,
    Medium,
    Big
}
