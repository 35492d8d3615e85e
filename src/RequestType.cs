/*
 * Kinds of request message. Pack is pinned at 100, apart from values 0 to 3.
 */
using UnityEngine;

public enum RequestType
{
    Message = 0,        // 单纯的通知型
    Life,				// +/- 生命
    Gem,                // +/- 钻石
    Coin,               // +/- 金币
    Pack = 100,         // 礼包
}
