/*
 * Buffers the jump press for 0.1 s. A jump starts when TryJump finds a fresh press and the touched
 * PlayerCollidable allows jumping, and it sets vertical speed to a value derived from
 * GameConfig.Player_JumpHeight. Enable resets state and subscribes to the input; Disable
 * unsubscribes.
 */
using System;
using UnityEngine;

namespace Garlalor.WarriorMonk
{

	public class PlayerJump
	{
		private static readonly float TimeoutAfterInputFired = 0.1f; // if we don't jump within 0.1s after jump input is fired, jump input is thrown away
		
		private Player _player;
		private float _jumpStartVerticalSpeed;
		private float _lastJumpTriggerTime;

		public System.Action OnJumpStart;

		public bool IsJumping { get; private set; }
		
		public PlayerJump(Player player)
		{
			_player = player;
		}
		
		public void Reset()
		{
			// Recomputed on every Reset, so a changed jump height takes effect on the next Enable.
			_jumpStartVerticalSpeed = GameUtil.CalculateJumpVerticalSpeed(GameConfig.Player_JumpHeight);
			_lastJumpTriggerTime = float.NegativeInfinity;
			IsJumping = false;
		}
		
		public void Enable()
		{
			Reset();

			_player.Input.SubscribeJumpEvent(OnJumpTrigger);
		}
		
		public void Disable()
		{
			_player.Input.UnsubscribeJumpEvent(OnJumpTrigger);
		}

		public void TryJump(PlayerCollidable playerCollidable)
		{
			if (IsJumpInputTriggered() && playerCollidable.CanJump(_player))
			{
				StartJump();
			}
		}

		public void StopJump()
		{
			// Only the flag is cleared; vertical speed is left to the move data.
			IsJumping = false;
		}

		private void OnJumpTrigger()
		{
			_lastJumpTriggerTime = Time.time;
		}
		
		private void StartJump()
		{
			_player.MoveData.VerticalSpeed = _jumpStartVerticalSpeed;

			_lastJumpTriggerTime = float.NegativeInfinity;
			// Clearing the apex flag makes gliding wait until this new jump peaks.
			_player.MoveData.IsInTheAirReachedApex = false;
			IsJumping = true;

			if (OnJumpStart != null)
			{
				OnJumpStart();
			}
		}
		
		private bool IsJumpInputTriggered()
		{
			return Time.time < _lastJumpTriggerTime + TimeoutAfterInputFired;
		}
	}
}
