/*
 * Moves the player each frame through a CharacterController: gravity, air and ground tracking,
 * slowdown, camera scale, then a move that snaps onto the platform below and handles landing.
 * Input events only stamp times into the _last*TriggerTime fields. Update accepts a stamp while it
 * is newer than 0.15 seconds, or 0.08 for stomp, so a press shortly before landing or apex still
 * counts. Each action consumes its stamp by setting it to negative infinity. ApplyGravity and
 * UpdateIfInAir read the collision flags left by the previous frame's Move, so the order in Update
 * matters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(Player))]
public class PlayerRunController : MonoBehaviour {

    // Jump, gravity, knockback
    private float _jumpStartVerticalSpeed;
    private bool _isKnockingBack = false;
	private float _knockBackSpeed;

    private bool _isSlowingDown = false;

    /// <summary>
    /// Windows in seconds during which a buffered press still counts.
    /// </summary>
    static readonly float TimeoutAfterInputFired = 0.15f;
    static readonly float TimeoutAfterStompFired = 0.08f;
    /// <summary>
    /// Negative infinity means no pending press, because Time.time is never below negative infinity
    /// plus a window.
    /// </summary>
    private float _lastJumpTriggerTime = float.NegativeInfinity;
    private float _lastGlideTriggerTime = float.NegativeInfinity;
    private float _lastStompTriggerTime = float.NegativeInfinity;

    public bool IsJumping { get; private set; }
    public bool IsGliding { get; private set; }
    public bool IsStomping { get; set; }

    public bool IsJumpEnabled { get; set; }
    public bool IsGlideEnabled { get; set; }
    public bool IsStompEnabled { get; set; }

    /// <summary>
    /// Neither read nor written by the code here.
    /// </summary>
    bool _isInputEnabled;

	private CollisionFlags _collisionFlags;
    private CharacterController _characterController;
    private Player _player;
    private PlayerMoveData _playerMoveData;

    private bool _touchingAnyBelowPlatform = false;

    /// <summary>
    /// Length of the downward cast used to find the platform below.
    /// </summary>
    private readonly static float MinDistanceToDetectBelowPlatform = 6f;
    /// <summary>
    /// Current landing threshold from MovePlayer, kept in a field so the gizmo can draw it.
    /// </summary>
    private float _checkDistance;

    public void Reset() {
        // Recomputes the take-off speed from the configured jump height and drops all buffered
        // presses.
        _jumpStartVerticalSpeed = GameUtil.CalculateJumpVerticalSpeed(GameConfig.Player_JumpHeight);
        _isKnockingBack = false;
        _lastJumpTriggerTime = float.NegativeInfinity;
        _lastGlideTriggerTime = float.NegativeInfinity;
        _lastStompTriggerTime = float.NegativeInfinity;
    }

    public void Jump(bool useDefaultAnim=false) {
        JumpWithVerticalSpeed(_jumpStartVerticalSpeed, useDefaultAnim);
    }

    public void JumpWithVerticalSpeed(float speed, bool useDefaultAnim=false) {
        // Consumes the buffered jump and clears apex and knockback state, so a jump also ends an
        // active Knockback coroutine.
        _playerMoveData.VerticalSpeed = speed;
        _lastJumpTriggerTime = float.NegativeInfinity;
        _isKnockingBack = false;
        _playerMoveData.IsInTheAirReachedApex = false;

        IsJumping = true;

        _player.Effects.StopAllLandEffect();

        if (!_isKnockingBack) {
            _player.Anim.Jump(useDefaultAnim);
        }
        _player.Audios.PlayJump();
        _player.Statistics.OnPlayerAction(PlayerActionType.Jump);

        if (_player.Kinematic.Jump.OnJumpStart != null) {
            _player.Kinematic.Jump.OnJumpStart();
        }
    }

	/// <summary>
	/// Used as the glide-end input handler, on landing, on stomp input and when disabled; the
	/// parachute is disabled only when the character has one.
	/// </summary>
	public void StopGlide() {
        _lastGlideTriggerTime = float.NegativeInfinity;
        IsGliding = false;
        if (_player != null && _player.Character != null && _player.Character.HasParachute) {
            _player.Parachute.Disable();
        }
    }

    void OnEnable() {
        // Reset runs before subscribing so no stale buffered press fires right after enabling.
        Reset();
        SubscribeInputEvents();
    }

    void OnDisable() {
        StopGlide();
        IsStomping = false;
        UnsubscribeInputEvents();
    }

    void OnDestroy() {
        UnsubscribeInputEvents();
    }

    void SubscribeInputEvents() {
        // StopGlide is passed directly as the glide-end handler, so releasing ends the glide at
        // once rather than being buffered.
        _player.Input.SubscribeJumpEvent(OnJumpInputTrigger);
        _player.Input.SubscribeGlideEvent(OnGlideStartInputTrigger, StopGlide);
        _player.Input.SubscribeStompEvent(OnStompInputTrigger);
    }

    void UnsubscribeInputEvents() {
        _player.Input.UnsubscribeJumpEvent(OnJumpInputTrigger);
        _player.Input.UnsubscribeGlideEvent(OnGlideStartInputTrigger, StopGlide);
        _player.Input.UnsubscribeStompEvent(OnStompInputTrigger);
    }

    void Awake() {
        IsJumpEnabled = true;
        IsGlideEnabled = true;
        IsStompEnabled = true;
        if (_player == null) {
            // The cached player must exist before OnEnable, which runs after Awake and subscribes
            // through _player.Input.
            _player = GetComponent<Player>();    
        }
        if (_characterController == null) {
            _characterController = GetComponent<CharacterController>();
        }
        _playerMoveData = _player.MoveData;
    }
    
    void OnJumpInputTrigger() {
        // Jump presses are ignored while gliding.
        if (IsJumpEnabled && !IsGliding) {
            _lastJumpTriggerTime = Time.time;
        }
    }

    void OnGlideStartInputTrigger() {
        if (IsGlideEnabled) {
            _lastGlideTriggerTime = Time.time;
        }
    }

    void OnStompInputTrigger() {
        if (IsStompEnabled) {
            // A stomp press ends any glide at once, before the stomp itself is checked in
            // UpdateIfInAir.
            StopGlide();
            _lastStompTriggerTime = Time.time;    
        }
    }

    void Update() {
        ApplyGravity();

        UpdateIfInAir();

        TrySlowDownPlayer();

        var horizontalSpeed = _playerMoveData.IsMovingEnabled ? _playerMoveData.HorizontalSpeed : 0;
        // Clamps the speed ratio to 0.8..1; for example speed 12 over a ground speed of 15 gives
        // 0.8, and 20 over 15 gives 1.
        float cameraXScale = Mathf.Clamp(horizontalSpeed / (GameConfig.Player_HorizontalSpeedOnGround + _playerMoveData.GroundSpeedVariation), 0.8f, 1f);

        if (_isKnockingBack) {
            // Knockback zooms to 80% of that scale with a short 0.3 duration; normal running eases
            // over 5.
            _player.PlayerCamera.AnimToScale(0.8f * cameraXScale, 0.3f);
            if (InGameData.CurrentGame.HasChaser) {
                _player.PlayerCamera.RunCamera.EaseWindowXToCenter(8);
            }
        } else {
            _player.PlayerCamera.AnimToScale(cameraXScale, 5);
            if (InGameData.CurrentGame.HasChaser) {
                _player.PlayerCamera.RunCamera.EaseWindowXToLeft(0.5f);
            }
        }

        if (_characterController.enabled) {
            // During knockback the horizontal speed is replaced by _knockBackSpeed.
            var speed = _isKnockingBack ? _knockBackSpeed : horizontalSpeed;
            var movement = new Vector3(speed * Time.deltaTime, _playerMoveData.VerticalSpeed * Time.deltaTime, 0);
            MovePlayer(movement);
        }

        UpdatePlayerInTheAirAnim();
    }

    void MovePlayer(Vector3 movement) {        
        Collider belowCollider;
        float distance = 0;

        // Casts down up to 6 units; on a hit, distance holds the gap to the platform below.
        bool hasHit = GameUtil.TryCastDownToAnyCollider(_player, MinDistanceToDetectBelowPlatform, out belowCollider, ref distance);
        if (hasHit) {
            _playerMoveData.CurrentBelowPlatform = belowCollider.gameObject.GetComponentAndCreateIfNonExist<PlayerCollidable>();
            // DeltaAngle maps the platform's z rotation into -180..180, so a slope below -2
            // degrees counts as descending.
            _playerMoveData.CurrentBelowPlatformAngle = Mathf.DeltaAngle(0f, _playerMoveData.CurrentBelowPlatform.transform.eulerAngles.z);
            _playerMoveData.IsDescending = _playerMoveData.CurrentBelowPlatformAngle < -2;

            bool playerCanSnap = _playerMoveData.CurrentBelowPlatform.CanSnapPlayer(_player);

            if (playerCanSnap) {
                // The threshold grows with slope when snapping is allowed: base times (1 + min(3,
                // floor(|angle|/10) * 2)); 5 degrees gives 1x, 15 gives 3x and 25 gives 4x.
                _checkDistance = Player.DistanceToPlatformToCountAsTouch * (1 + Mathf.Min(3, Mathf.Floor(Mathf.Abs(_playerMoveData.CurrentBelowPlatformAngle) / 10) * 2));
            } else {
                _checkDistance = Player.DistanceToPlatformToCountAsTouch;
            }

            // Only counts as touching while not moving up, so a jump's first frames are not
            // treated as a landing.
            _touchingAnyBelowPlatform = distance <= _checkDistance && _playerMoveData.VerticalSpeed <= 0f;
            if (_touchingAnyBelowPlatform) {
                if (playerCanSnap) { 
                    // This is used to 'snap' the character to the ground.
                    // This is to ensure the character won't be falling through the terrain when it walks "down" a slope.
                    // It is not applied when jumping though.
                    _player.transform.SetPositionY(_player.transform.position.y - distance);
                }
                OnTouchingAnyBelowPlatform();
            }
        } else {
            _touchingAnyBelowPlatform = false;
            _player.MoveData.CurrentBelowPlatform = null;
        }
        // Moves after any snap, and saves the flags that the next frame's gravity and air checks
        // read.
        _collisionFlags = _characterController.Move(movement);
    }

    /// <summary>
    /// Landing ends the jump and glide, sets run speed, and then lets a buffered jump fire unless
    /// slowing down or the platform forbids jumping.
    /// </summary>
    void OnTouchingAnyBelowPlatform() {
        IsJumping = false;
        StopGlide();
        SetRunSpeedAndAnim(_player.MoveData.CurrentBelowPlatform);
        OnGround(_player.MoveData.CurrentBelowPlatform);
        if (IsJumpInputTriggered() && !IsStomping && !_isSlowingDown && _player.MoveData.CurrentBelowPlatform.CanJump(_player)) {
            Jump();
        }
    }

    void UpdatePlayerInTheAirAnim() {
        // A roll that carries into the air is switched back to running.
        if (_playerMoveData.IsInTheAir && _player.Anim.IsRolling) {
            _player.Anim.Run();
        }

        // Glide, stomp and fall poses are chosen only during a jump; the fall pose needs the apex
        // passed and no platform below.
        if (!IsJumping || _player.IsStandingBy) {
            return;
        }
        if (IsGliding) {
            _player.Anim.Glide();
        } else if (IsStomping) {
            _player.Anim.Stomp();			
        } else if (_playerMoveData.IsInTheAir && _playerMoveData.IsInTheAirReachedApex && _player.MoveData.CurrentBelowPlatform == null) {
            _player.Anim.FallDown();
        }
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (enabled) {			
            var component = hit.collider.GetComponent<LevelComponentConfig>();
            var platform = hit.collider.gameObject.GetComponentAndCreateIfNonExist<PlayerCollidable>();

			// Bumps count only when the flags report a bump and the hit normal's x is below -0.8,
			// a surface facing mostly toward negative x.
			if (_collisionFlags.IsBumping()) {
				if (hit.normal.x < -0.8f) {
					OnPlayerBumpIntoLevelComponent(component);
                    platform.OnPlayerBump(_player, hit.normal);
                }
            }
        }
    }

    void OnGround(PlayerCollidable playerCollidable) {
        _playerMoveData.CurrentLandObject = playerCollidable;
        // On the first grounded frame after being airborne, vertical speed is kept in
        // LastLandVerticalSpeed, zeroed, and a footstep plays if running.
        if (_playerMoveData.IsInTheAir) {
            _playerMoveData.IsInTheAir = false;           
            _playerMoveData.LastLandVerticalSpeed = _playerMoveData.VerticalSpeed;
            _playerMoveData.VerticalSpeed = 0;

            if (_player.IsWithRunningAnim) {
                _player.Audios.PlayFootstep(playerCollidable.GetFootstepSfx(_player), playerCollidable.GetFootstepSfxPitch(_player));
            }
        }

        // Holds only while already standing, since OnLeaveGround clears LastLandObject; each frame
        // on the ground records the current height and a zero landing speed.
        if (_playerMoveData.LastLandObject != null) {
            _playerMoveData.LastInTheAirApexHeightBeforeLand = this.transform.position.y;
            _playerMoveData.LastLandVerticalSpeed = 0;
        }

        // OnLeaveGround clears LastLandObject, so every new landing fires OnPlayerLand once and
        // later frames on the same object fire OnPlayerStay.
        if (_playerMoveData.CurrentLandObject != _playerMoveData.LastLandObject) {
            playerCollidable.OnPlayerLand(_player);
        } else {
            playerCollidable.OnPlayerStay(_player);
        }
        _playerMoveData.LastLandObject = playerCollidable;

        // Landing from a stomp plays a quick roll, and the stomp ends on any ground contact.
        if (IsStomping) {
            _player.Anim.QuickRoll();
        }
        IsStomping = false;
    }

    void SetRunSpeedAndAnim(PlayerCollidable playerCollidable) {
        // Speed stays as it is while a slowdown or roll runs, so TrySlowDownPlayer owns it until
        // done.
        if (_isSlowingDown || _player.Anim.IsRolling) {
            return;
        }

        if (_player.Model.IsWithRageSpeed || _player.Model.SkyModeSkill.IsActive) {
            _playerMoveData.HorizontalSpeed = GameConfig.Player_RageModeHorizontalSpeed;
        } else {
            // Arriving faster than ground speed starts a rolling slowdown instead of cutting the
            // speed at once.
            if (_playerMoveData.HorizontalSpeed > _playerMoveData.GetGroundSpeed()) {
                _isSlowingDown = true;
                _player.Anim.RollOnGround();
                return;
            }
            // Normal ground speed is the platform's base speed plus the variation, scaled by the
            // attenuation factor.
            _playerMoveData.HorizontalSpeed = (playerCollidable.GetHorizontalBaseSpeed() + _playerMoveData.GroundSpeedVariation) * _playerMoveData.HorizontalSpeedAttenuation;
        }
            
        if (!_isKnockingBack && !_player.IsStandingBy) {
            playerCollidable.PlayRunAnimation(_player);
        }
    }

    void UpdateIfInAir() {        
        if (!_collisionFlags.IsGrounded()) {
            _playerMoveData.CurrentOnGroundFrames = 0;
            _playerMoveData.CurrentInTheAirFrames++;
            // Leaving ground needs more than 2 ungrounded frames in a row, so one or two frames
            // off uneven ground do not count as a take-off.
            if (_playerMoveData.CurrentInTheAirFrames > 2 && !_playerMoveData.IsInTheAir) {
                OnLeaveGround();
            }
            // Gliding needs a buffered glide press, the apex passed, no platform contact and more
            // than 3 airborne frames.
            if (IsGlideInputTriggered() && CanGlide() && _playerMoveData.CurrentInTheAirFrames > 3) {
				StartGlide();
            }
        } else {			
            _playerMoveData.CurrentInTheAirFrames = 0;
            _playerMoveData.CurrentOnGroundFrames++;
        }

        // A buffered stomp is checked every frame, whether grounded or not.
        if (IsStompInputTriggered()) {
            CheckIfCanStomp();    
        }
    }

    void TrySlowDownPlayer() {
        if (_isSlowingDown) {
            // Drops by 50 units per second until at or below ground speed; going from 30 to 20
            // takes 0.2 seconds.
            _player.MoveData.HorizontalSpeed -=  50f * Time.deltaTime; 
            if (_playerMoveData.HorizontalSpeed <= _playerMoveData.GetGroundSpeed()) {
                _isSlowingDown = false;
            }
        }        
    }

    void OnLeaveGround() {
        _playerMoveData.IsInTheAirReachedApex = false;
        _playerMoveData.LastInTheAirStartHeight = this.transform.position.y;
        _playerMoveData.LastInTheAirStartTime = Time.time;
        _playerMoveData.IsInTheAir = true;
        // The object left behind moves to LastGroundOffObject and gets OnPlayerLeave.
        _playerMoveData.LastGroundOffObject = _playerMoveData.CurrentLandObject;
        _playerMoveData.CurrentLandObject = null;
        _playerMoveData.LastLandObject = null;

        if (_playerMoveData.LastGroundOffObject != null) {
            _playerMoveData.LastGroundOffObject.OnPlayerLeave(_player);
        }
    }

    void CheckIfCanStomp() {
        // Accepts hits whose height is within 1 unit of the previously accepted hit, moves each
        // accepted object to the ignore-raycast layer, then stomps; stompable hits bypass
        // CanStomp.
        RaycastHit[] hits = GameUtil.CapsuleCastLowerRightToAnyStompable(_player, 6);
        if (hits.Length > 0) {
            bool isFirst = false;
            float lastHeight = 0;
            foreach (var hit in hits) {
                if (isFirst && !(Mathf.Abs(hit.point.y - lastHeight) < 1)) {
                    continue;
                }
                hit.transform.gameObject.layer = UnityLayers.IgnoreRaycastLayer;
                isFirst = true;
                lastHeight = hit.point.y;
            }

            Stomp();
        } else if (CanStomp()) {
            Stomp();    
        }
    }

	void OnPlayerBumpIntoLevelComponent(LevelComponentConfig component) {
        // In rage mode a bump turns into a jump when grounded; otherwise a new knockback starts
        // only when none runs and vertical speed is below 10.
        if (_player.Model.IsInRageMode) {
            if (!_player.MoveData.IsInTheAir) {
                Jump();
            }
        } else if (!_isKnockingBack && _player.MoveData.VerticalSpeed < 10) {
            StartCoroutine(Knockback());
        }
    }

	void OnDrawGizmos() {
        var c = GetComponent<CharacterController>();
        // Draws the capsule's two end spheres and a black line below it, as long as the current
        // landing threshold.
        float height = c.height - (c.radius * 2);
        Vector3 point0 = c.transform.position + c.center + Vector3.up * -height * 0.5f;
        Vector3 point1 = point0 + Vector3.up * height;
        Gizmos.DrawWireSphere(point0, c.radius);
        Gizmos.DrawWireSphere(point1, c.radius);

        Gizmos.color = Color.black;
        Gizmos.DrawLine(point0 + Vector3.down * c.radius, point0 + Vector3.down * c.radius + Vector3.down * _checkDistance);
    }

    IEnumerator Knockback() {
        _isKnockingBack = true;
        _knockBackSpeed = GameConfig.Player_KnockbackSpeed;
        _player.Anim.Knockback();
        _player.Audios.PlayKnockback();
        // Eases the speed up by 5 per second while below -3 and not cancelled; starting from -10
        // it takes 1.4 seconds.
        while (_isKnockingBack && _knockBackSpeed < -3) {
            _knockBackSpeed += Time.deltaTime * 5;
            yield return new WaitForEndOfFrame();
        }
        _isKnockingBack = false;
    }

    void Stomp() {
        // Sets the fall speed to the floor that gravity clamps to and consumes the buffered stomp
        // and jump.
        _player.MoveData.VerticalSpeed = GameConfig.Player_MinVerticalSpeed;
        _playerMoveData.LastStompStartHeight = this.transform.position.y;
        _lastStompTriggerTime = float.NegativeInfinity;
        _lastJumpTriggerTime = float.NegativeInfinity;
        _player.Anim.Stomp();
        _player.Audios.PlayAction();
        IsStomping = true;
        _player.Statistics.OnPlayerAction(PlayerActionType.Stomp);

        if (_player.Kinematic.Stomp.OnStompStart != null) {
            _player.Kinematic.Stomp.OnStompStart();
        }
    }

    void StartGlide() {
        // Gravity is skipped while gliding, so this speed of -5 stays fixed; effects and
        // statistics run only on the first call of a glide.
        _player.MoveData.VerticalSpeed = -5;
        _lastGlideTriggerTime = float.NegativeInfinity;
        if (!IsGliding) {
            _player.Anim.Glide();
            _player.Audios.PlayGlide();
            if (_player.Character.HasParachute) {
                _player.Parachute.Enable();
            }
            IsGliding = true;
            _player.Statistics.OnPlayerAction(PlayerActionType.Glide);
        }
    }

    void ApplyGravity() {
        // The apex is marked on the first airborne frame with vertical speed at or below zero,
        // recording the height there.
        if (IsReachingApex()) {
            _playerMoveData.IsInTheAirReachedApex = true;
            _playerMoveData.LastInTheAirApexHeightBeforeLand = this.transform.position.y;
        }

        // Gravity applies only when the last Move was not grounded and no glide runs, and is
        // clamped to the minimum vertical speed.
        if (!_collisionFlags.IsGrounded() && !IsGliding) {
            _playerMoveData.VerticalSpeed -= GameConfig.Player_Gravity * Time.deltaTime;
            _playerMoveData.VerticalSpeed = Mathf.Max(_playerMoveData.VerticalSpeed, GameConfig.Player_MinVerticalSpeed);
        }
    }

    bool IsReachingApex() {
        return _playerMoveData.IsInTheAir && 
            !_playerMoveData.IsInTheAirReachedApex && 
            _playerMoveData.VerticalSpeed <= 0;
    }

    private bool IsJumpInputTriggered() {
        // A jump pressed at 10.00 counts while Time.time is below 10.15.
        return Time.time < _lastJumpTriggerTime + TimeoutAfterInputFired;
    }

    private bool IsGlideInputTriggered() {
        return Time.time < _lastGlideTriggerTime + TimeoutAfterInputFired;
    }

    private bool IsStompInputTriggered() {
        return Time.time < _lastStompTriggerTime + TimeoutAfterStompFired;
    }

    bool CanStomp() {
        // Stomping from a plain fall needs the apex passed or a height more than 3.5 units above
        // take-off.
        return _playerMoveData.IsInTheAir && 
            (_playerMoveData.IsInTheAirReachedApex || 
                this.transform.position.y - _player.MoveData.LastInTheAirStartHeight > 3.5f); 
    }

    bool CanGlide() {
        return _playerMoveData.IsInTheAirReachedApex && !_touchingAnyBelowPlatform;
    }

    bool CanTriggerGlide() {
        return _playerMoveData.IsInTheAirReachedApex || this.transform.position.y - _player.MoveData.LastInTheAirStartHeight > 2;
    }
}
