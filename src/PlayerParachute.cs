/*
 * Enable and Disable only switch this GameObject's active state on or off.
 */
using UnityEngine;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

public class PlayerParachute : MonoBehaviour, IView {
	public void Enable() {
		gameObject.SetActive(true);
	}

	public void Disable() {
		gameObject.SetActive(false);
	}
}
