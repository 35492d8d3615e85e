/*
 * Holds the player ready at the start line. Camera and parallax are reset, and movement, input and
 * the CharacterController are disabled. One frame later a job turns the controller back on, starts
 * the ready animation, tries the start dialogue once per instance, and subscribes to jump.
 * Pressing jump then calls StartRun, and OnExit kills the job and removes the jump handler.
 */
using Garlalor.Utils;
using UnityEngine;
using System.Collections;

namespace Garlalor.WarriorMonk
{
    internal class PlayerStandbyState : IState
    {
        private Player _player;
        private ParallaxScroller _parallaxScene;
        private bool _isDialogueAlreadyPopedup;
        private Job _enableRunJob;

        public PlayerStandbyState(Player player)
        { 
            _player = player;
            _parallaxScene = Object.FindObjectOfType(typeof(ParallaxScroller)) as ParallaxScroller;
            if (_parallaxScene == null)
            {
                Debug.Log("cannot find parallax scene");
            }
        }

        #region IState implement

        public void OnEnter()
        {
            _player.PlayerCamera.Scale = 0.8f;
            _player.PlayerCamera.Reset(true);

            // if the Chaser is playing camera intro anim, we shouldn't reset the parallax scene 
            if (!(_player.LastState is PlayerIntroChaserState) &&  _parallaxScene != null && _parallaxScene.gameObject.activeSelf)
            {
                _parallaxScene.Reset();
            }

            _player.MoveData.IsMovingEnabled = false;

            _player.Input.Enabled = false;
            // The run controller is enabled and reset, but with jumping off, so the first press
            // starts the run instead of a jump.
            _player.RunController.enabled = true;
            
            _player.RunController.Reset();
            _player.RunController.IsJumpEnabled = false;

            _player.GetComponent<CharacterController>().enabled = false;

            _enableRunJob = Job.Make(EnableRunNextFrame());
        }

        public void OnExit()
        {
            _enableRunJob.Kill();
            _player.Input.UnsubscribeJumpEvent(OnJumpTrigger);
        }

        public void OnUpdate()
        {
            
        }

        #endregion

        #region private

        private void OnJumpTrigger()
        {
            _player.StartRun();
        }

        /// <summary>
        /// Waits to the end of the frame and rechecks IsStandingBy, so nothing is enabled if the
        /// state was already left.
        /// </summary>
        private IEnumerator EnableRunNextFrame()
        {
            yield return new WaitForEndOfFrame();

            if (_player.IsStandingBy)
            {
                _player.GetComponent<CharacterController>().enabled = true;
                StartRunAnim();
                TryPopupDialogue();
                EnableInput();
            }
        }

        private void EnableInput()
        {
            _player.Input.Enabled = true;
            _player.Input.SubscribeJumpEvent(OnJumpTrigger);
        }

        private void StartRunAnim()
        {
            _player.Anim.ReadyToRun();
            // The character's own setting decides whether the running animation plays while
            // standing by.
            _player.IsWithRunningAnim = _player.Character.IsRunningOnStandby;
        }

        /// <summary>
        /// The flag stays set for the life of this state object, so the dialogue is attempted at
        /// most once, even over many standby entries.
        /// </summary>
        private bool TryPopupDialogue()
        {
            if (!_isDialogueAlreadyPopedup)
            {
                _isDialogueAlreadyPopedup = true;
                return InGameData.CurrentGame.TryPopupDialogue(_player);
            }
            return false;    
        }

        #endregion
    }
}
