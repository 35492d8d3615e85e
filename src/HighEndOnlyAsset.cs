/*
 * Deactivates its own game object at Awake unless PlatformSetting reports a high-end platform.
 */
using UnityEngine;

public class HighEndOnlyAsset : MonoBehaviour 
{
    public void Awake()
    {
        if (!PlatformSetting.IsHighEnd)
        {
            gameObject.SetActive(false);
        }
    }
}
