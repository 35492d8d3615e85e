/*
 * Height 5 gives Floor(2.5) * -0.1 = -0.2, so every two height units subtract 0.1 from depth.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk {
    public static class LevelComponentUtil {
        public static float GetDepthByHeight(float height) {
            return Mathf.Floor(height / 2) * -0.1f;
        }
    }
}
