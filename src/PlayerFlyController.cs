/*
 * Drives the player while sitting on the lotus. Each frame it sets vertical speed from the held
 * jump input, keeps the player under a height ceiling, moves forward at ground or rage speed
 * through the CharacterController, and passes every collision to the hit object's
 * PlayerCollidable. The ceiling is read from InGameData each time the component is enabled, and
 * the grounded state comes from the previous Move's flags.
 */
using Garlalor.WarriorMonk;
using Garlalor.Utils;
using UnityEngine;

[RequireComponent (typeof(Player))]
[RequireComponent (typeof(CharacterController))]
public class PlayerFlyController : MonoBehaviour {
	
	private CollisionFlags _collisionFlags;
	private CharacterController _characterController;
	private Transform _transform;
	private Player _player;
	private PlayerMoveData _playerMoveData;
	private float _currentMaxHeight;

	private void Awake() {
		_transform = transform;
	}

	private void OnEnable() {
		
		if (_player == null)
		{
			_player = GetComponent<Player>();
		}
		
		if (_characterController == null) {
			_characterController = GetComponent<CharacterController>();
		}

		_playerMoveData = _player.MoveData;
		_currentMaxHeight = InGameData.CurrentMaxHeightOnLotus;

		if(_player.Model.SkyModeSkill.IsActive)
		{
			// With the sky-mode skill active at enable time, the ceiling rises by 200; it is not
			// recomputed while enabled.
			_currentMaxHeight += 200.0f;
		}
	}
	
	private void Update() {
		_player.Anim.SitOnLotus();

		if (_collisionFlags.IsGrounded ()) {
			_playerMoveData.VerticalSpeed = 0;
		}
		else {
			if (_player.Input.IsJumping) {
				// Holding input first drops any downward speed to 0, so the lotus starts rising at
				// once instead of first braking a fall. Rise speed tops out at 15.
				_playerMoveData.VerticalSpeed = Mathf.Max(0, _playerMoveData.VerticalSpeed);
				_playerMoveData.VerticalSpeed += GameConfig.Player_Gravity * Time.deltaTime;
                _playerMoveData.VerticalSpeed = Mathf.Min(_playerMoveData.VerticalSpeed, 15.0f);
			}
			else {
				// On release it sinks at half the gravity rate, falling no faster than 20.
				_playerMoveData.VerticalSpeed -= GameConfig.Player_Gravity * 0.5f * Time.deltaTime;
				_playerMoveData.VerticalSpeed = Mathf.Max(_playerMoveData.VerticalSpeed, -20.0f);
			}
		}

		float verticalMovement = CanMoveVertically () ? (_playerMoveData.VerticalSpeed * Time.deltaTime) : 0;

		float horizontalSpeed = _player.Model.IsWithRageSpeed || _player.Model.SkyModeSkill.IsActive?
									GameConfig.Player_RageModeHorizontalSpeed : 
									_playerMoveData.GetGroundSpeed();

		Vector3 movement = new Vector3(horizontalSpeed * Time.deltaTime, verticalMovement, 0);

		_collisionFlags = _characterController.Move(movement);
	}

	private bool CanMoveVertically() {
		// Falling is always allowed, but rising only below the ceiling. At the ceiling the speed
		// is kept, yet no vertical movement happens.
		return _playerMoveData.VerticalSpeed < 0 || _transform.position.y < _currentMaxHeight;
	}

	private void OnDrawGizmos() {
		// Draws the base ceiling only, without the sky-mode 200.
		Gizmos.DrawLine (new Vector3 (transform.position.x - 5, InGameData.CurrentMaxHeightOnLotus),
		                 new Vector3 (transform.position.x + 5, InGameData.CurrentMaxHeightOnLotus));
	}

	void OnControllerColliderHit(ControllerColliderHit hit) {
		// Unity sends this message to disabled components too, for example when another controller
		// on the same object calls Move. Checking enabled means only the active controller reacts.
		if(enabled)
		{
			var playerCollidable = hit.collider.gameObject.GetComponentAndCreateIfNonExist<PlayerCollidable>();
			playerCollidable.OnPlayerCollideOnFly (_player);
		}
	}
}
