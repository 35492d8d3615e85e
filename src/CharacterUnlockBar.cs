/*
 * Clamps progress into 0..1 and applies it as the fill sprite's vertical scale; clearing sets the
 * height to zero.
 */
using UnityEngine;

public class CharacterUnlockBar : MonoBehaviour {
    [SerializeField]
    tk2dSlicedSprite _barFill = null;

    public void SetBarProgress(float progress) {
        progress = Mathf.Clamp01(progress);
        _barFill.scale = new Vector3(1, progress);
    }

    public void ClearBar() {
        _barFill.scale = new Vector2(1, 0);
    }
}
