/*
 * Ends a level in victory: input is disabled and any glide is stopped at once. After 0.8 seconds,
 * the player is frozen, landing effects and footsteps stop, and the Yeah animation plays with a
 * laugh. Because that job is not kept, _isActive is what stops the delayed part if the state is
 * left first. A separate coroutine scripts a kung fu routine with timed sound cues.
 */
using Garlalor.Utils;
using UnityEngine;
using System.Collections;

namespace Garlalor.WarriorMonk
{
    internal class PlayerWinState : IState
    {
        private Player _player;
        private bool _isActive;

        public PlayerWinState(Player player)
        {
            _player = player;
        }

        #region IState implement

        public void OnEnter()
        {
            _player.Input.Enabled = false;
            _player.RunController.StopGlide();
            _isActive = true;
            Job.Make(DelayedPlayWinAnim(0.8f));
        }

        public void OnExit()
        {
            _isActive = false;
        }

        public void OnUpdate()
        {

        }

        #endregion

        #region private

        private IEnumerator DelayedPlayWinAnim(float time)
        {
            yield return new WaitForSeconds(time);

            // If the state was left during the 0.8-second wait, this stops the win pose from
            // playing over whatever state came next.
            if (!_isActive)
                yield break;

            _player.GetComponent<CharacterController>().enabled = false;
            _player.MoveData.IsMovingEnabled = false;
            _player.IsWithRunningAnim = false;

            _player.Effects.StopAllLandEffect();
            _player.Audios.StopFootstepAudio();

            _player.Anim.Yeah();
            _player.Audios.PlayHehe();
        }

        /// <summary>
        /// The waits add up to 9 seconds: 5 seconds of single cues, a burst of 10 cues 0.1 seconds
        /// apart, then 3 more seconds. PlayAction is called 16 times in all, and the routine ends
        /// with the laugh.
        /// </summary>
        private IEnumerator StartKongfu()
        {
            _player.Anim.Kongfu();
            _player.Audios.PlayHi();
            yield return new WaitForSeconds(1f);
            _player.Audios.PlayAction();
            yield return new WaitForSeconds(0.5f);
            _player.Audios.PlayAction();
            yield return new WaitForSeconds(1f);
            _player.Audios.PlayAction();
            yield return new WaitForSeconds(0.5f);
            _player.Audios.PlayAction();
            yield return new WaitForSeconds(1f);
            _player.Audios.PlayAction();
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < 10; i++) 
            {
                _player.Audios.PlayAction();
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1f);
            _player.Audios.PlayAction();
            yield return new WaitForSeconds(2f);
            _player.Audios.PlayHehe();
        }

        #endregion
    }
}
