/*
 * Turns a glide press into a glide only if, within 0.1 s, a frame finds the player airborne, past
 * the jump's apex and more than three frames into the air. Enable subscribes a handler that
 * records the press time. TryGlide, polled by the movement controller, checks the window and the
 * conditions. StopGlide is subscribed as the release handler, is also called on landing, and ends
 * the glide.
 */
using System;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class PlayerGlide
    {
        private static readonly float TimeoutAfterInputFired = 0.1f; // if we don't glide within 0.1s after glide input is fired, glide input is thrown away

        private Player _player;
        private float _lastGlideTriggerTime;

        public System.Action OnGlideStart;
        public System.Action OnGlideStop;

        public bool IsGliding { get; private set; }

        public PlayerGlide(Player player)
        {
            _player = player;
        }

        public void Enable()
        {
            Reset();

            _player.Input.SubscribeGlideEvent(OnGlideInputTrigger, StopGlide);
        }

        public void Disable()
        {
            _player.Input.UnsubscribeGlideEvent(OnGlideInputTrigger, StopGlide);
        }

        public void Reset()
        {
            // Negative infinity plus the 0.1 s window is still negative infinity, so no press
            // counts until a new one is recorded.
            _lastGlideTriggerTime = float.NegativeInfinity;
            IsGliding = false;
        }

        public void TryGlide()
        {
            if (IsGlideInputTriggered() && _player.MoveData.IsInTheAir && _player.MoveData.IsInTheAirReachedApex && _player.MoveData.CurrentInTheAirFrames > 3)
            {
                StartGlide();
            }
        }

        public void StopGlide()
        {
            _lastGlideTriggerTime = float.NegativeInfinity;
            IsGliding = false;

            if (OnGlideStop != null)
            {
                OnGlideStop();
            }
        }

        private void OnGlideInputTrigger()
        {
            _lastGlideTriggerTime = Time.time;
        }

        private void OnLongTapEnd(Gesture gesture)
        {
            StopGlide();
        }

        private void StartGlide()
        {
            // Starting a glide sets a fixed downward speed of 5, replacing whatever speed the jump
            // left.
            _player.MoveData.VerticalSpeed = -5;

            // Consuming the press keeps one tap from restarting a glide on later frames.
            _lastGlideTriggerTime = float.NegativeInfinity;
            IsGliding = true;

            if (OnGlideStart != null)
            {
                OnGlideStart();
            }
        }

        private bool IsGlideInputTriggered()
        {
            // Example: a press at 2.00 s is accepted by a TryGlide at 2.05 s, and dropped at 2.10
            // s or later.
            return Time.time < _lastGlideTriggerTime + TimeoutAfterInputFired;
        }
    }
}
