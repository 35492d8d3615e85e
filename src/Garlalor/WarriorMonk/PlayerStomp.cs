/*
 * Holds a stomp flag with start and stop callbacks: StopStomp clears the flag and fires
 * OnStompStop, while StartStomp sets it and fires OnStompStart. Enable only resets the flag.
 */
using System;

namespace Garlalor.WarriorMonk {
    public class PlayerStomp {
        public Action OnStompStart;
        public Action OnStompStop;

        public bool IsStomping { get; private set; }

        public PlayerStomp(Player player) {
        }

        public void Enable() {
            Reset();
        }

        public void Disable() {
        }

        public void Reset() {
            IsStomping = false;
        }

        public void StopStomp() {
            IsStomping = false;
            if (OnStompStop != null) {
                OnStompStop();
            }
        }

        void StartStomp() {
            IsStomping = true;
            if (OnStompStart != null) {
                OnStompStart();
            }
        }
    }
}
