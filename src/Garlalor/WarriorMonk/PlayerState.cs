/*
 * Two player states for the Garlalor.Utils.IState machine, dead and flying; OnEnter and OnExit
 * switch controllers, UI, blink effect and props, and the dead state's OnUpdate moves the body
 * each frame.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk {

class PlayerDeadState : Garlalor.Utils.IState {
	Player _player;
	float _drownedWaterHeight;
	bool _isFloatingOnWater;

	public PlayerDeadState(Player player) { _player = player; }

	public bool IsDrowned { get; private set; }
	/// <summary>
	/// Stores the water surface height that OnUpdate uses to stop the sinking body.
	/// </summary>
	public void SetDrowned(float waterHeight) {
		_drownedWaterHeight = waterHeight;
		IsDrowned = true;
		_player.Anim.Drowned();
	}

	public void OnEnter() {
		_player.Effects.StopAllLandEffect();
		_player.InGameUI.HideBuddhaPalmGroup();
		_player.InGameUI.HideConsumableButtonGroup();
		_player.InGameUI.HideGiftBagButton();
		_player.InGameUI.HideCongratulation();
		_player.RunController.enabled = false;
		_player.FlyController.enabled = false;
		_player.GetView<PlayerBlinkEffect>().Enable();
		_isFloatingOnWater = false;

		_player.Audios.StopFootstepAudio();

		// Animation choice: drowned, then falling if no collider lies within 15 units below,
		// otherwise an ordinary death.
		if (IsDrowned) {
			_player.Anim.Drowned();
		} else if (!GameUtil.RaycastDownToAnyCollider(_player, 15f, 1f)) {
			_player.Anim.DieInAir();
		} else {
			_player.Anim.Die();
		}

		_player.PlayerCamera.IsTracing = false;
	}

	public void OnExit() {
		_player.GetView<PlayerBlinkEffect>().Disable();
		// Clearing the flag keeps the next death from being treated as drowning.
		IsDrowned = false;
	}

	public void OnUpdate() {
		// Until a platform is within touch distance, the body falls at 10 units per second.
		if (!TouchingAnyBelowPlatform()) {
			if (IsDrowned && !_isFloatingOnWater) {
				// A drowned body sinks to 3 units below the surface, then eases toward 1 unit
				// below it.
				if (_player.transform.position.y < _drownedWaterHeight - 3) { // NOTE: use 3f to offset view height
					_isFloatingOnWater = true;
				}
			}
			if (!_isFloatingOnWater) {
				_player.transform.position += Vector3.down * Time.deltaTime * 10f;
			} else {
				// Lerp by deltaTime × 5 closes part of the remaining gap each frame, so the
				// float-up slows as it nears its target.
				_player.transform.position = Vector3.Lerp(_player.transform.position, new Vector3(_player.transform.position.x, _drownedWaterHeight - 1f, _player.transform.position.z), Time.deltaTime * 5f);
			}
		}
	}

	public bool TouchingAnyBelowPlatform() {
		return GameUtil.RaycastDownToAnyCollider(_player, Player.DistanceToPlatformToCountAsTouch, 0.5f);
	}
}

class PlayerFlyState : Garlalor.Utils.IState {
	Player _player;

	public PlayerFlyState(Player player) { _player = player; }

	public void OnEnter() {
        _player.Effects.StopAllLandEffect();
		_player.PlayerCamera.AnimToScale(1f, 0.5f);
		_player.RunController.enabled = false;
		_player.FlyController.enabled = true;
		// Sky mode shows the gourd and hides the consumable buttons; any other flight shows the
		// lotus.
		if (_player.Model.SkyModeSkill.IsActive) {
			_player.Gourd.SetActive(true);
			_player.Gourd.GetComponent<Animation>().Play();
			_player.InGameUI.HideConsumableButtonGroup();
		} else {
			_player.Lotus.SetActive(true);
		}
        _player.GetView<PlayerBlinkEffect>().Enable();
		_player.Audios.PlayLotus();
	}

	public void OnExit() {
		// Both props are hidden, since either may have been shown on entry.
		_player.FlyController.enabled = false;
		_player.Lotus.SetActive(false);
		_player.Gourd.SetActive(false);
		_player.InGameUI.TryShowConsumableButtonGroup();
		_player.InGameUI.TryActivateConsumableButtons();
		_player.GetView<PlayerBlinkEffect>().Disable();
		_player.Audios.StopItemAudio();
	}

	public void OnUpdate() {}
}

}
