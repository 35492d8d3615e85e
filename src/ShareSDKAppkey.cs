using UnityEngine;

#if UNITY_IPHONE && !UNITY_EDITOR
#endif

public enum ShareSDKAppkey {
    KeyNormal,
    KeyMiGame
}
