/*
 * Moves the player riding the rocket. Each frame it applies gravity and air tracking through
 * PlayerMoveData, moves forward at a fixed 60 along with the current vertical speed, then lets a
 * glide start if its conditions hold. Jumps start only from collisions while grounded: jump and
 * glide are stopped, MoveData.OnGround runs, and a buffered jump press can fire. Glide and jump
 * listen to input while the component is enabled, and unsubscribe when it is disabled or
 * destroyed.
 */
using Garlalor.WarriorMonk;
using Garlalor.Utils;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(Player))]
public class PlayerRideRocketController : MonoBehaviour {

    private CollisionFlags _collisionFlags;
	private CharacterController _characterController;
	private Player _player;
	private PlayerMoveData _playerMoveData;
    private PlayerKinematic _playerKinematic;
    
    private void OnEnable() {
        // Relies on _playerKinematic cached in Awake, which Unity runs before the first OnEnable.
        _playerKinematic.Glide.Enable();
        _playerKinematic.Jump.Enable();
    }

    private void OnDisable() {
        UnsubscribeEvent();
    }

    private void OnDestroy()
    {
        UnsubscribeEvent();
    }

    private void UnsubscribeEvent()
    {
        _playerKinematic.Glide.Disable();
        _playerKinematic.Jump.Disable();
    }

	private void Awake() {
		if (_player == null)
		{
			_player = GetComponent<Player>();
		}

        if (_characterController == null) {
			_characterController = GetComponent<CharacterController>();
		}

        _playerMoveData = _player.MoveData;
        _playerKinematic = _player.Kinematic;
    }
	
	private void Update() {
        // These flags come from the previous frame's Move.
        bool isGrounded = _collisionFlags.IsGrounded();

        _playerMoveData.ApplyGravity(_player, isGrounded);
        _playerMoveData.UpdateIfInAir(_player, isGrounded);

        if (_characterController.enabled)
        {
            _playerMoveData.HorizontalSpeed = 60;
            _player.Anim.RideOnRocket();
            Vector3 movement = new Vector3(_playerMoveData.HorizontalSpeed * Time.deltaTime, _playerMoveData.VerticalSpeed * Time.deltaTime, 0f);
            _collisionFlags = _characterController.Move(movement);

            _playerKinematic.Glide.TryGlide();
        }
    }

    void OnControllerColliderHit(ControllerColliderHit hit) {
		if(enabled)
		{
			var playerCollidable = hit.collider.gameObject.GetComponentAndCreateIfNonExist<PlayerCollidable>();

            // This message arrives during Move, and _collisionFlags is assigned only after Move
            // returns, so the grounded test uses the prior frame's result.
            if (_collisionFlags.IsGrounded())
            {
                _playerKinematic.Jump.StopJump();
                _playerKinematic.Glide.StopGlide();

                _player.MoveData.OnGround(_player, playerCollidable);

                // Runs after OnGround, so a jump pressed up to 0.1 s before touchdown fires on
                // contact.
                _playerKinematic.Jump.TryJump(playerCollidable);
            }
		}
	}
}
