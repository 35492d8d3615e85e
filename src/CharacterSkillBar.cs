/*
 * Shows a character or powerup icon beside a fill bar whose vertical scale tracks progress.
 * StartGlow hands a ping-pong color animation, built in Awake, to the shared AnimManager.
 * TriggerSpecialEffect spawns an effect under a set parent, but only while the bar is active.
 */
using Garlalor.Utils.Animation;
using Garlalor.WarriorMonk;
using UnityEngine;

public class CharacterSkillBar : MonoBehaviour {

    #region Unity Components
    [SerializeField]
    private tk2dSprite _characterIcon;
    [SerializeField]
    private tk2dSprite _powerupIcon;
    [SerializeField]
    private tk2dSlicedSprite _barFill;
    [SerializeField]
    private GameObject _specialEffectPrefab;
    [SerializeField]
    private Transform _specialEffectParent;
    #endregion

    #region Private Member
    private ColorAnim _colorAnim;
    #endregion

    #region PublicMethod
    public void SetCharacterMode(CharacterConfig character) {
        _characterIcon.SetSprite(character.HeadIconSpriteName);
        _characterIcon.gameObject.SetActive(true);
        _powerupIcon.gameObject.SetActive(false);
    }

    public void SetPowerupMode(string powerupIconName) {
        _powerupIcon.SetSprite(powerupIconName);
        _characterIcon.gameObject.SetActive(false);
        _powerupIcon.gameObject.SetActive(true);
    }

    public void StartGlow() {
        AutoMonoSingleton<AnimManager>.Instance.StartAnim(_colorAnim, _barFill);
    }

    public void SetBarProgress(float progress) {
        // Progress outside 0..1 is clamped, e.g. 1.4 fills the bar and -0.2 empties it.
        progress = Mathf.Clamp01(progress);
        _barFill.scale = new Vector3(1f, progress);
    }

    public void FillBarFull() {
        _barFill.scale = Vector2.one;
    }

    public void ClearBar() {
        _barFill.scale = new Vector2(1f, 0);
    }
    #endregion

    #region Private Methods & Unity3D
    private void Awake() {
        // Fades between the bar's color at Awake and transparent white every 0.3 seconds, writing
        // each step back to the bar.
        _colorAnim = new ColorAnim(_barFill.color, new Color(1f, 1f, 1f, 0), 0.3f, AnimEaseType.Linear, AnimLoopType.PingPong);
        _colorAnim.OnUpdate = (color) => {
            _barFill.color = color;
        };
    }

    public void TriggerSpecialEffect() {
        if (gameObject.activeSelf) {
            // The effect is set to the UI layer and parented before localPosition is zeroed, so it
            // sits at the parent's origin.
            GameObject effect = Instantiate(_specialEffectPrefab, Vector3.zero, Quaternion.Euler(new Vector3(270, 0, 0))) as GameObject;
            effect.layer = UnityLayers.GetLayer(UnityLayer.tkUI);
            effect.transform.parent = _specialEffectParent;
            effect.transform.localPosition = Vector3.zero;
        }
    }
    #endregion
}
