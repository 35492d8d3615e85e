using UnityEngine;

namespace Garlalor.WarriorMonk {

public class PlayerMoveData {
	float _horizontalSpeedAttenuation = 1f;

	public PlayerMoveData() {}

	public float GroundSpeedVariation { get; set; }
	public float HorizontalSpeed { get; set; }
	public float VerticalSpeed { get; set; }
	// cap between [0, 1]
	public float HorizontalSpeedAttenuation {
		get { return _horizontalSpeedAttenuation; }
		set { _horizontalSpeedAttenuation = Mathf.Clamp01(value); }
	}
	public float LastInTheAirStartTime { get; set; }
	public float LastInTheAirStartHeight { get; set; }
	public float LastStompStartHeight { get; set; }
	public float LastInTheAirApexHeightBeforeLand { get; set; }

	public PlayerCollidable CurrentBelowPlatform { get; set; }
	public float CurrentBelowPlatformAngle { get; set; }
	public bool IsDescending { get; set; }
	public PlayerCollidable LastGroundOffObject { get; set; }
	public PlayerCollidable LastLandObject { get; set; }
	public PlayerCollidable CurrentLandObject { get; set; }
	public float LastLandVerticalSpeed { get; set; }

	// States
	public bool IsInTheAir { get; set; }
	public int CurrentInTheAirFrames { get; set; }
	public bool IsInTheAirReachedApex { get; set; }
	public int CurrentOnGroundFrames { get; set; }

	public bool IsMovingEnabled { get; set; }

	// methods
	public void Reset() {
		IsInTheAir = true;
		CurrentInTheAirFrames = 0;
		LastGroundOffObject = null;
		CurrentLandObject = null;
		CurrentBelowPlatform = null;
		CurrentBelowPlatformAngle = 0f;
		IsDescending = false;
		LastInTheAirApexHeightBeforeLand = 0;
		LastInTheAirStartHeight = 0;
		LastStompStartHeight = 0;
		LastInTheAirStartTime = 0;

		VerticalSpeed = 0;
		HorizontalSpeed = 0;
		HorizontalSpeedAttenuation = 1f;
	}

	public float GetGroundSpeed() {
		return GameConfig.Player_HorizontalSpeedOnGround + GroundSpeedVariation;
	}

	public void ApplyGravity(Player player, bool isGrounded) {
		if (IsReachingApex()) {
			IsInTheAirReachedApex = true;
			LastInTheAirApexHeightBeforeLand = player.transform.position.y;
		}

		if (!isGrounded) {
			VerticalSpeed -= GameConfig.Player_Gravity * Time.deltaTime;
			VerticalSpeed = Mathf.Max(VerticalSpeed, GameConfig.Player_MinVerticalSpeed);
		}
	}

	public void UpdateIfInAir(Player player, bool isGrounded) {
		if (!isGrounded) {
			CurrentOnGroundFrames = 0;
			CurrentInTheAirFrames++;
			// NOTE: release frames needs be >= 2 to make the IsInTheAir normal as the raycast in prev frame will still hit ground and switch to running state, better way is to count ground in terms of in frames
			if (CurrentInTheAirFrames > 2 && !IsInTheAir) {
				IsInTheAirReachedApex = false;
				LastInTheAirStartHeight = player.transform.position.y;
				LastInTheAirStartTime = Time.time;
				IsInTheAir = true;
				LastGroundOffObject = CurrentLandObject;
				CurrentLandObject = null;
				LastLandObject = null;
				if (LastGroundOffObject != null) {
					LastGroundOffObject.OnPlayerLeave(player);
				}
			}
		} else {
			CurrentInTheAirFrames = 0;
			CurrentOnGroundFrames++;
		}
	}

	// NOTE: Player.Update -> PlayerMoveData.OnGround -> View.OnPlayerLand -> ... -> PlayerMoveData.OnGround, need to be careful of the state switching, as the player's state is not updated after landing, let's put the state switching logic inside data instead of view
	public void OnGround(Player player, PlayerCollidable playerCollidable) {
		CurrentLandObject = playerCollidable;

		if (IsInTheAir) {
			IsInTheAir = false;
			LastLandVerticalSpeed = VerticalSpeed;
			VerticalSpeed = 0;
		}

		if (LastLandObject != null) {
			// NOTE: use the current player height as the calculation base
			LastInTheAirApexHeightBeforeLand = player.transform.position.y;
			LastLandVerticalSpeed = 0;
		}

		if (CurrentLandObject != LastLandObject) {
			CurrentLandObject.OnPlayerLand(player);
		} else {
			CurrentLandObject.OnPlayerStay(player);
		}
		LastLandObject = CurrentLandObject;
	}

	public bool IsReachingApex() {
		return IsInTheAir && !IsInTheAirReachedApex && VerticalSpeed <= 0;
	}
}

}
