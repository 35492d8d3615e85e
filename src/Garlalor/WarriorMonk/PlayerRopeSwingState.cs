/*
 * Holds the player on a swing rope: vertical speed is zeroed, the fly and run controllers are
 * disabled, and landing audio and effects are stopped. A jump press while a rope is current leaves
 * the rope and starts a jump. Leaving the state always calls Leave on the static current rope.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    internal class PlayerRopeSwingState : Garlalor.Utils.IState
    {
        private Player _player;

        public PlayerRopeSwingState(Player player)
        {
            _player = player;
        }

        public void OnEnter()
        {
            _player.MoveData.VerticalSpeed = 0;

            _player.FlyController.enabled = false;
            _player.RunController.enabled = false;
            _player.Audios.StopFootstepAudio();
            _player.Effects.StopAllLandEffect();

            _player.GetView<PlayerBlinkEffect>().Enable();

            _player.Input.SubscribeJumpEvent(OnJumpTrigger);
        }

        public void OnExit()
        {
            SwingRope.CurrentSwingRope.Leave();
            _player.GetView<PlayerBlinkEffect>().Disable();

            _player.Input.UnsubscribeJumpEvent(OnJumpTrigger);
        }

        public void OnUpdate()
        {

        }

        /// <summary>
        /// The rope is released before the jump so that the run controller takes over from a free
        /// player.
        /// </summary>
        private void OnJumpTrigger()
        {
            if (SwingRope.CurrentSwingRope != null)
            {
                _player.LeaveRope();

                _player.RunController.Jump(true);
            }
        }
    }
}
