/*
 * Runs a forward rush on its own: the run controller is disabled and this state moves the
 * transform each frame. The player goes on the GhostPlayer layer and the consumable UI is hidden.
 * If the Buddha palm consumable triggered it, an animation and effect play first, and the rush
 * starts 1.5 seconds later from zero speed. Otherwise it starts at once at the current speed. The
 * rush speeds up to 100, starts slowing 20 units before the rush distance ends, and hands back to
 * running at ground speed. OnExit restores the layer, the UI and the chaser, and stops any active
 * rush skill.
 */
using UnityEngine;
using System.Collections;
using Garlalor.Utils;

namespace Garlalor.WarriorMonk
{
    class PlayerRushState : IState
    {
        private Player _player;
        private PlayerEffects _playerEffects;

        private static readonly float MaxConsumableRushHorizontalSpeed = 100f;

        /// <summary>
        /// Set by the caller before entering. It chooses between the delayed palm start and the
        /// immediate start.
        /// </summary>
        public bool IsUsingBuddhaPalmConsumable
        {
            get;
            set;
        }

        public PlayerRushState(Player player)
        { 
            _player = player;
            _playerEffects = _player.GetView<PlayerEffects>();
        }

        #region IState implement

        bool _isRushing;
        Job _delayedStartRushJob;

        public void OnEnter()
        {
            _player.Model.StartRushing();

            _player.Audios.StopFootstepAudio();
            _player.Effects.StopAllLandEffect();
            _player.MoveData.VerticalSpeed = 0.0f;
            _player.RunController.enabled = false;
            // The GhostPlayer layer keeps the player on a separate physics layer for the rush.
            // OnExit puts it back on the Player layer.
            _player.gameObject.layer = UnityLayers.GetLayer(UnityLayer.GhostPlayer);

            _player.InGameUI.HideConsumableButtonGroup();
            _player.InGameUI.HideGiftBagButton();

            // Both flags are reset on each entry so that a previous rush's slow-down phase is not
            // carried over.
            _isRushing = false;
            _isSlowingDown = false;

            _player.InGameUI.HideBuddhaPalmGroup();

            if(IsUsingBuddhaPalmConsumable)
            {
                _player.Anim.BuddhaPalm();
                _playerEffects.StartBuddhaPalm(_player);
                _player.Audios.PlayRulai();
                _delayedStartRushJob = Job.Make(DelayedStartRush(1.5f));
            }

            else
            {
                // A player below height zero is lifted to 0.1, because the rush moves only along X
                // and would otherwise keep that height.
                if (_player.transform.position.y < 0)
                {
                    _player.transform.SetLocalPositionY(0.1f);
                }
                _player.Anim.Rush();
                StartRush();
            }
        }

        public void OnExit()
        {
            _player.Chaser.ShowAndCooldown(2.0f);

            _player.Model.StopRushing();

            _player.RunController.enabled = false;
            _player.gameObject.layer = UnityLayers.GetLayer(UnityLayer.Player);

            _player.InGameUI.TryShowConsumableButtonGroup();
            _player.InGameUI.TryShowGiftBagButton();

            _player.InGameUI.TryActivateConsumableButtons();

            if(_delayedStartRushJob != null)
            {
                _delayedStartRushJob.Kill();
            }

            _player.Audios.StopVehicleAudio();

            _playerEffects.StopBuddhaPalm();

            if (_player.Character.Delegate.IsRushSkillActive)
            {
                _player.Model.StopSpecialSkill();
            }
        }

        bool _isSlowingDown;

        /// <summary>
        /// Nothing happens until _isRushing is set. Speed rises by 100 per second up to the cap of
        /// 100, so a palm rush starting from 0 reaches full speed in 1 second.
        /// </summary>
        public void OnUpdate()
        {
            if(_isRushing)
            {
                if (_isSlowingDown)
                {
                    // Once slowing, speed falls by 300 per second but never below the ground run
                    // speed. For example, from 100 toward a floor of 40 takes 0.2 seconds.
                    // StartRun is called as soon as the floor is reached.
                    float speedMax = GameConfig.Player_HorizontalSpeedOnGround + _player.MoveData.GroundSpeedVariation;
                    _player.MoveData.HorizontalSpeed =  Mathf.Max(_player.MoveData.HorizontalSpeed - 300f * Time.deltaTime, speedMax);
                    if (_player.MoveData.HorizontalSpeed <= speedMax)
                    {
                        _player.StartRun();
                    }
                }
                else
                {
                    _player.MoveData.HorizontalSpeed = Mathf.Min(_player.MoveData.HorizontalSpeed + 100.0f * Time.deltaTime, MaxConsumableRushHorizontalSpeed);
                }

                // The transform is moved directly, since neither the run controller nor the
                // CharacterController moves the player during a rush.
                _player.transform.position += new Vector3(Time.deltaTime * _player.MoveData.HorizontalSpeed, 0.0f);
                // For example, with a rush starting at 500 and a rushing distance of 200, slowing
                // begins once the round distance reaches 680.
                if (_player.Model.DistanceThisRound >= _player.Model.RushingStartX + _player.Model.CurrentRushingDistance - 20)
                {
                    _isSlowingDown = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Speed is zeroed only when the delay ends, so the palm rush always accelerates from a
        /// standstill.
        /// </summary>
        private IEnumerator DelayedStartRush(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            _player.MoveData.HorizontalSpeed = 0.0f;
            _isRushing = true;
        }

        private void StartRush()
        {
            _isRushing = true;
        }
    }
}
