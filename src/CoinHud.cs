/*
 * Shows the coin count on this GameObject's TextMesh as a localized prefix followed by the number,
 * once Awake has found the TextMesh.
 */
using Garlalor.WarriorMonk;
using UnityEngine;

public class CoinHud : MonoBehaviour {
    #region Public API
    public void SetCoinCount(int count) {
        _textMesh.text = LocalizedStrings.CURRENT_COINSCOUNT + count;
    }
    #endregion

    #region Private members
    private TextMesh _textMesh;
    #endregion

    #region Unity3D
    void Awake() {
        _textMesh = GetComponent<TextMesh>();
    }
    #endregion
}
