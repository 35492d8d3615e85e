/*
 * Tints the player's character red while the model reports invincibility, and restores white when
 * invincibility ends or the effect is disabled; Enable and Disable subscribe and unsubscribe the
 * model event.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk {
    public class PlayerBlinkEffect : IView {
        private Player _player;
        private GoTween _colorAnim;

        public PlayerBlinkEffect(Player player) {
            _player = player;
        }
        
        public void Enable() {
            _player.Model.OnInvinvibleStateChange += OnInvincibleStateChange;
        }

        public void Disable() {
            _player.Model.OnInvinvibleStateChange -= OnInvincibleStateChange;
            StopBlinking();
        }

        public void OnInvincibleStateChange(bool isInvincible) {
            if (isInvincible) {
                // Each leg takes half the invincible time, and two ping-pong iterations cover the
                // whole of it: with 3 seconds, 1.5 go to red and 1.5 go back.
                StartBlinking(Color.red, GameConfig.Player_InvincibleTime / 2.0f);
            } else {
                StopBlinking();
            }
        }
        
        public void StartBlinking(Color color, float time) {
            // Stopping first keeps tweens from stacking on the same colour property.
            StopBlinking();
            _colorAnim = Go.to(_player.Character, time, 
                               new GoTweenConfig().colorProp("Color", color, false)
                                                  .setIterations(2, GoLoopType.PingPong));
        }

        private void StopBlinking() {
            if (_colorAnim != null) {
                Go.removeTween(_colorAnim);
                _player.Character.Color = Color.white;
            }
        }
    }
}
