/*
 * Serialized infinite-level stage settings whose defaults match GameConfig's Infinite_ values;
 * values saved in an asset override them.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    [System.Serializable]
    public class InfiniteLevelConfig
    {
        public int DistanceToStartStage2 = 500;
        public float Stage2MediumLevelPercentage = 0.2f;
        public int DistanceToStartStage3 = 1000;
        public float Stage3MediumLevelPercentage = 0.4f;
        public int DistanceToStartStage4 = 2000;
        public float Stage4HardLevelPercentage = 0.2f;
        public float Stage4MediumLevelPercentage = 0.4f;
        public int DistanceToStartStage5 = 3500;
        public float Stage5HardLevelPercentage = 0.4f;
        public float Stage5MediumLevelPercentage = 0.4f;

        public float MinDistanceToGeneratePowerup = 200f;
    }
}
