/*
 * Enable shows the body and moves the player's character under it; Disable hides the body, resets
 * its local position and rotation, and returns the character to the player.
 */
using UnityEngine;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

public class PlayerDeadbody : MonoBehaviour, IView {
	[SerializeField] private Player _player;

	public Player Player { get { return _player; } set { _player = value; } }

	public void Enable() {
		gameObject.SetActive(true);
		if (_player != null) {
			_player.Character.transform.parent = transform;
		}
	}
	
	public void Disable() {
		gameObject.SetActive(false);
		if (_player != null) {
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			_player.Character.ResetParent(_player.transform);
		}
	}
}
