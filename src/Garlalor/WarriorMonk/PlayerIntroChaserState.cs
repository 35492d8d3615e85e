/*
 * Plays the chase intro before standby. The player is frozen, with movement, input and
 * CharacterController all off. The chaser's cooldown is held with an infinite duration, and a job
 * moves the camera back 30 units and slides it forward to its start. When the slide ends, camera
 * tracing resumes and the player is sent to standby. The standby state checks whether it came from
 * this state so that it does not reset the parallax scene again.
 */
using Garlalor.Utils;
using UnityEngine;
using System.Collections;

namespace Garlalor.WarriorMonk
{
    internal class PlayerIntroChaserState : IState
    {
        private Player _player;
        private Job _cameraAnimJob;
        private ParallaxScroller _parallaxScene;

        public PlayerIntroChaserState(Player player)
        {
            _player = player;
            _parallaxScene = Object.FindObjectOfType(typeof(ParallaxScroller)) as ParallaxScroller;
        }

        #region IState implement

        public void OnEnter()
        {
            _player.PlayerCamera.Scale = 0.8f;
            _player.PlayerCamera.Reset(true);
            _player.PlayerCamera.RunCamera.IsTracing = false;
            if (_parallaxScene != null && _parallaxScene.gameObject.activeSelf)
            {
                _parallaxScene.Reset();
            }

            _player.MoveData.IsMovingEnabled = false;

            _player.Input.Enabled = false;
            _player.GetComponent<CharacterController>().enabled = false;

            _player.IsWithRunningAnim = _player.Character.IsRunningOnStandby;
            _player.Anim.ReadyToRun();

            _player.Audios.PlayKylin();

            _cameraAnimJob = Job.Make(PlayCameraAnim());
            // An infinite cooldown keeps the chaser waiting for the whole intro. OnExit ends it
            // with StopCooldown.
            _player.Chaser.StartCooldown(float.PositiveInfinity);
        }

        public void OnExit()
        {
            if (_player.Chaser != null)
            {
                _player.Chaser.StopCooldown();

                _cameraAnimJob.Kill();
            }
        }

        public void OnUpdate()
        {

        }

        #endregion

        /// <summary>
        /// The camera is placed 30 units to the left and at height 6.4, holds for 1 second, then
        /// moves right at 20 units per second. It covers the 30 units in about 1.5 seconds and is
        /// then snapped exactly to the saved X so it does not overshoot. Only after that does
        /// tracing resume and StandBy get called.
        /// </summary>
        private IEnumerator PlayCameraAnim()
        {
            float oriPositionX = _player.PlayerCamera.transform.position.x;
            _player.PlayerCamera.transform.SetPositionX(oriPositionX - 30.0f);
            _player.PlayerCamera.transform.SetPositionY(6.4f);

            yield return new WaitForSeconds(1.0f);

            while(_player.PlayerCamera.transform.position.x < oriPositionX)
            {
                if (_player.PlayerCamera == null)
                {
                    yield break;
                }
                _player.PlayerCamera.transform.SetPositionX(_player.PlayerCamera.transform.position.x + Time.deltaTime * 20.0f);
                yield return new WaitForEndOfFrame();
            }
            
            _player.PlayerCamera.transform.SetPositionX(oriPositionX);
            _player.PlayerCamera.RunCamera.IsTracing = true;
            _player.StandBy();
        }
    }
}
