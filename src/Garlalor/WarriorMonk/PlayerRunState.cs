/*
 * Starts normal running: the controller, input, run controller and movement are enabled, and the
 * consumable and gift UI is shown. Footsteps play only when a land object is underneath. Jumping
 * is enabled after 0.1 seconds. On a run with zero distance so far this round, the Buddha palm
 * buttons are shown for 3 seconds. OnExit kills both jobs and hides that group if it was shown.
 */
using Garlalor.Utils;
using UnityEngine;
using System.Collections;

namespace Garlalor.WarriorMonk
{
    internal class PlayerRunState : IState
    {
        private Player _player;
        private Job _enableInputJob;
        private Job _hideBuddhaPalmButtonGroupJob;

        public PlayerRunState(Player player)
        {
            _player = player;
        }

        #region IState implement

        public void OnEnter()
        {
            _player.GetComponent<CharacterController>().enabled = true;
            _player.Input.Enabled = true;
            _player.RunController.enabled = true;

            _player.MoveData.IsMovingEnabled = true;

            // enable blink effect
            _player.GetView<PlayerBlinkEffect>().Enable();

            _player.InGameUI.TryShowConsumableButtonGroup();
            _player.InGameUI.TryShowGiftBagButton();

            _player.InGameUI.TryActivateConsumableButtons();

            // only play footstep if standing on a land object
            if (_player.MoveData.CurrentLandObject != null)
            {
                // The sound effect and pitch come from the surface under the player, so different
                // land objects give different footsteps.
                _player.Audios.PlayFootstep(_player.MoveData.CurrentLandObject.GetFootstepSfx(_player), 
                    _player.MoveData.CurrentLandObject.GetFootstepSfxPitch(_player));
            }

            _player.IsWithRunningAnim = true;

            // cannot jump the instant you land because it might be your landing or falling down
            _enableInputJob = Job.Make(DelayedEnableJump());

            // Zero distance means the round has just started, so the button group is offered once
            // at the start.
            if (_player.Model.DistanceThisRound == 0)
            {
                _player.InGameUI.TryShowBuddhaPalmButtonGroup();
                _hideBuddhaPalmButtonGroupJob = Job.Make(HideBuddhaPalmButtonGroup());
            }
        }

        public void OnExit()
        {
            _enableInputJob.Kill();

            // The job exists only if the group was shown, and the group is hidden immediately in
            // case the 3-second timer had not yet hidden it.
            if (_hideBuddhaPalmButtonGroupJob != null)
            {
                if (_player.InGameUI != null)
                {
                    _player.InGameUI.HideBuddhaPalmGroup();
                }
                _hideBuddhaPalmButtonGroupJob.Kill();
            }

            _player.GetView<PlayerBlinkEffect>().Disable();
        }

        public void OnUpdate()
        {

        }

        #endregion

        #region private

        /// <summary>
        /// After the delay, the jump is enabled only if the player is still running, so a state
        /// that was left quickly does not turn jumping on.
        /// </summary>
        private IEnumerator DelayedEnableJump()
        {
            yield return new WaitForSeconds(0.1f);

            if(_player.IsRunning)
            {
                _player.RunController.IsJumpEnabled = true;
            }
        }

        private IEnumerator HideBuddhaPalmButtonGroup()
        {
            yield return new WaitForSeconds(3.0f);
            _player.InGameUI.HideBuddhaPalmGroup();
        }

        #endregion
    }
}
