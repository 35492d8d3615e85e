/*
 * Runs the rocket ride: the fly and run controllers are handed over to the rocket controller, and
 * the rocket and blink effect are shown. While the state is active, glide start and stop events
 * switch the rocket between nitrogen and normal mode. Exiting removes those handlers and hides the
 * rocket.
 */
using Garlalor.Utils;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    internal class PlayerRideRocketState : IState
    {

        private Player _player;
        private PlayerGlide _playerGlide;
        private Rocket _rocket;

        public PlayerRideRocketState(Player player)
        {
            _player = player;
            _playerGlide = player.Kinematic.Glide;
            _rocket = _player.GetView<Rocket>();
        }

        public void OnEnter()
        {
            _player.FlyController.enabled = false;
            _player.RunController.enabled = false;
            _player.RideOnRocketController.enabled = true;
            _rocket.Enable();
            _player.GetView<PlayerBlinkEffect>().Enable();

            // These handlers are added on every entry, so OnExit must remove them, or each later
            // ride would fire them more than once.
            _playerGlide.OnGlideStart += OnGlideStart;
            _playerGlide.OnGlideStop += OnGlideStop;

            _player.Audios.PlayRocket();
        }

        public void OnExit()
        {
            _player.GetView<PlayerBlinkEffect>().Disable();

            _playerGlide.OnGlideStart -= OnGlideStart;
            _playerGlide.OnGlideStop -= OnGlideStop;

            _player.RideOnRocketController.enabled = false;
            _rocket.Disable();
            // After the ride, the chaser is shown and given a 2-second cooldown.
            _player.Chaser.ShowAndCooldown(2.0f);

            _player.Audios.StopVehicleAudio();
        }

        public void OnUpdate()
        {

        }

        private void OnGlideStart()
        {
            _rocket.SetToNitrogenMode();

        }

        private void OnGlideStop()
        {
            _rocket.SetToNormalMode();
        }
    }
}
