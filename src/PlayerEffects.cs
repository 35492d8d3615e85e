/*
 * Drives the player's visual effects by polling the player model every frame in Update, turning
 * effect objects on or off and pulsing their scale and colour. The land effects switch between a
 * shadow and a water splash, which never show together. The Buddha palm plays a particle burst
 * followed by a delayed glow and a camera shake. Enable and Disable only toggle this object.
 */
using UnityEngine;
using System.Collections.Generic;
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using System.Collections;
using Garlalor.Utils.Animation;

public class PlayerEffects : MonoBehaviour, IView {
	[SerializeField] private ParticleSystem	_buddhaPalm;
	[SerializeField] private GameObject		_buddhaPalmGlowPrefab;
	[SerializeField] private GameObject		_bubbleEffect;
	[SerializeField] private ParticleSystem	_waterSplatterEffect;
	[SerializeField] private ParticleSystem	_stompEffect;
	[SerializeField] private tk2dSprite		_shadow;
	[SerializeField] private tk2dSprite		_goldenBellMantle;
	[SerializeField] private GameObject		_rageEffect;
	[SerializeField] private GameObject		_specialProtectionEffect;
	[SerializeField] private GameObject		_absorbEffect;
	[SerializeField] private Color			_goldenMantleSrcColor;
	[SerializeField] private Color			_goldenMantleDestColor;
	[SerializeField] private Player			_player;

	public void Enable() {
		gameObject.SetActive(true);
	}

	public void Disable() {
		gameObject.SetActive(false);
	}

	public void StartBuddhaPalm(Player player) {
		_buddhaPalm.gameObject.SetActive(true);
		_buddhaPalm.Play();
		// After 0.6 seconds, the glow prefab is spawned at the player's position at that moment
		// and the camera shakes.
		StartCoroutine(DelayedShowBuddhaGlowPrefab(0.6f, player));
	}

	public void StopBuddhaPalm() {
		_buddhaPalm.Stop();
		// Clear removes particles still alive after Stop, so nothing lingers when the effect is
		// shown again.
		_buddhaPalm.Clear();
		_buddhaPalm.gameObject.SetActive(false);
	}
    
    public void StartNormalLandEffect(bool showShadow) {
        StopWaterLandEffect();
        _shadow.gameObject.SetActive(showShadow);
    }

    public void StartWaterLandEffect() {
        StopNormalLandEffect();
        _shadow.gameObject.SetActive(false);

        // Skips the restart while the splash is already playing, so repeated calls don't reset it.
        if (!_waterSplatterEffect.isPlaying) {
            _waterSplatterEffect.gameObject.SetActive(true);
            _waterSplatterEffect.Play();
        }
    }

	public void StopAllLandEffect() {
		_shadow.gameObject.SetActive(false);
		StopNormalLandEffect();
		StopWaterLandEffect();
	}
    
    private void StopNormalLandEffect() {
    }

    private void StopWaterLandEffect() {
	    _waterSplatterEffect.gameObject.SetActive(false);
    }

    private IEnumerator DelayedShowBuddhaGlowPrefab(float time, Player player) {
        yield return new WaitForSeconds(time);
        Instantiate(_buddhaPalmGlowPrefab, player.transform.position, Quaternion.identity);
        player.PlayerCamera.Shake();
    }

    private void Update() {
		UpdateRageEffect();
		UpdateSpecialProtectionEffect();
		// The mantle shows only for a living player with one-off protection and no special
		// protection, which has its own effect.
		_goldenBellMantle.gameObject.SetActive(!_player.Model.IsDead && _player.Model.IsWithOneOffProtection && !_player.Model.IsWithSpecialProtection);
		if(_player.Model.IsWithOneOffProtection) {
			_goldenBellMantle.transform.localPosition = _player.Character.GoldenBellMantleAttachPosition;
            // PingPong(Time.time * 0.5, 1) rises from 0 to 1 over 2 seconds and falls back over 2,
            // so the scale swings between 1 and 1.2 and the colour between the two set colours
            // every 4 seconds.
            _goldenBellMantle.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 1.2f, Mathf.PingPong(Time.time * 0.5f, 1f));
            _goldenBellMantle.color = Color.Lerp(_goldenMantleSrcColor, _goldenMantleDestColor, Mathf.PingPong(Time.time * 0.5f, 1f));
		}
		
		_absorbEffect.gameObject.SetActive(_player.Model.CoinMagnetSkill.IsActive || _player.Character.Delegate.IsAbsorbingSkillActive);
		_bubbleEffect.SetActive(_player.Model.CanWalkOnWater);
		_stompEffect.gameObject.SetActive(_player.RunController.IsStomping);
	}
	
	private void UpdateRageEffect() {
		_rageEffect.SetActive(!_player.Model.IsDead && _player.Model.IsWithRageSpeed);
		// In rage mode without rage speed, the whole views container pulses between scale 1 and
		// 1.5; PingPong(Time.time * 3, 1) completes a cycle every 2/3 second, shaped by a sine
		// ease-out.
		if(_player.Model.IsInRageMode && !_player.Model.IsWithRageSpeed) {
			float scaleCoeficient = Easings.GetEasingFunction(AnimEaseType.SineEaseOut)(
	            0.0f, 1.0f, Mathf.PingPong(Time.time * 3.0f, 1.0f));
	        _player.ViewsContainer.localScale = Vector3.Lerp(Vector3.one * 1.0f, Vector3.one * 1.5f, scaleCoeficient);		
		}
	}
	
	private void UpdateSpecialProtectionEffect() {
		_specialProtectionEffect.SetActive(!_player.Model.IsDead && _player.Model.IsWithSpecialProtection);
		if(_player.Model.IsWithSpecialProtection) {
	        float scaleCoeficient = Easings.GetEasingFunction(AnimEaseType.SineEaseOut)(
	            0.0f, 1.0f, Mathf.PingPong(Time.time * 3.0f, 1.0f));
	        // This is the same pulse as the rage scale, applied to the protection effect only.
	        _specialProtectionEffect.transform.localScale = Vector3.Lerp(Vector3.one * 1.0f, Vector3.one * 1.5f, scaleCoeficient);
		}
    }
}
