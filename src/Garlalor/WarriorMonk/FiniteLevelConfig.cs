/*
 * Serialized settings for one finite level: naming, unlock distance, scene type, rewards and entry
 * costs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class FiniteLevelConfig : ScriptableObject
    {
        [SerializeField]
        public string LevelName;

        [SerializeField]
        public string Title;

        /// <summary>
        /// FiniteLevelConfigs.GetNewUnlockableLevel compares the run distance against this value.
        /// </summary>
        [SerializeField]
        public int DistanceToUnlock;

        [SerializeField]
        public FiniteSceneConfigType SceneType;

        [SerializeField]
        public List<RewardItem> Rewards;

        [SerializeField]
        public bool ShowPathDot;

        /// <summary>
        /// These initializers only seed new assets; values saved in an asset override them.
        /// </summary>
        [SerializeField]
        public int NumOfWoodenfishToPlay = 50;

        [SerializeField]
        public int NumOfGemToUnlock = 2;

        [SerializeField]
        public bool HasParallaxBackground = true;
    }
}
