/*
 * Marks its GameObject in Awake so Unity keeps it, with its children, across scene loads; Unity
 * honours this only for root objects.
 */
using UnityEngine;

/// <summary>
/// 挂载的物体在切换场景时不被销毁
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour { 
    // Use this for initialization
    void Awake() {
        GameObject.DontDestroyOnLoad(this.gameObject);
    }
}
