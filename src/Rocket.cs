/*
 * Switches the rocket's fire sprite between a normal preset and a blue nitrogen preset of colour,
 * scale and local position.
 */
using UnityEngine;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

public class Rocket : MonoBehaviour, IView {
	[SerializeField] private Color				_blueColor;
	[SerializeField] private tk2dSprite			_fire;
	[SerializeField] private Vector3			_normalFireScale;
	[SerializeField] private Vector3			_nitrogenFireScale;
	[SerializeField] private Vector3			_normalFireLocalPosition;
	[SerializeField] private Vector3			_nitrogenFireLocalPosition;

	public void Enable() {
		gameObject.SetActive(true);
        // Enabling always returns the fire to the normal preset, so nitrogen mode from an earlier
        // use doesn't carry over.
        SetToNormalMode();
	}

	public void Disable() {
		gameObject.SetActive(false);
	}
	
	public void SetToNitrogenMode() {
		_fire.color = _blueColor;
        _fire.scale = _nitrogenFireScale;
        _fire.transform.localPosition = _nitrogenFireLocalPosition;
	}
	
	public void SetToNormalMode() {
        _fire.color = Color.white;
        _fire.scale = _normalFireScale;
        _fire.transform.localPosition = _normalFireLocalPosition;
	}
}
