/*
 * Android billing channels a purchase can go through, with None as the zero value meaning no
 * channel.
 */
using UnityEngine;

public enum AndroidPaymentChannel
{
	None,
    RockPay,                // 乐视 2D
    ChinaMobile,            // 中国移动 mm.10086.cn 2D
    ChinaMobileMM,          // 中国移动 mm.10086.cn MM
    MiGame,                 // 小米计费
    EGame,                  // 中国电信
    Unicom,					// 中国联通
}
