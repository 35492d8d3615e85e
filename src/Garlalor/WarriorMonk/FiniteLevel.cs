/*
 * A level built from a fixed list of components. Its data (name, components, spawn point) is kept
 * apart from its config (scene type, title). Playing costs nothing in woodenfish once the level
 * has three stars or while a no-consumption period is running; otherwise it costs a config
 * constant. ConsumeWoodenfishToPlay checks the balance, logs the start and the spend, and deducts
 * the cost.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

namespace Garlalor.WarriorMonk
{
    public class FiniteLevel : ILevel
    {
        public FiniteLevelData LevelData;
        public FiniteLevelConfig ConfigData;
        public FiniteLevel NextLevel;

        public FiniteLevel(FiniteLevelData levelData, FiniteLevelConfig configData)
        {
            LevelData = levelData;
            ConfigData = configData;
        }

        public string Name
        {
            get
            {
                return LevelData.Name;
            }
        }

        public SceneConfig Scene
        {
            get
            {
                return SceneConfigs.GetScene(ConfigData.SceneType);
            }
        }
        
        public Vector2 PlayerSpawnPoint
        {
            get
            {
                return LevelData.SpawnPoint;
            }
        }

        /// <summary>
        /// Any index at or past the component count marks the end; for example, with 5 components,
        /// indices 0 to 4 are playable and 5 is the ending.
        /// </summary>
        public bool IsGettingEndingPoint(int index)
        {
            return index >= LevelData.LevelComponents.Count;
        }

        public Subcomponent GetLevelComponent(int index)
        {
            // Callers should test IsGettingEndingPoint first, because an index past the end makes
            // the list indexer throw.
            return LevelData.LevelComponents[index];
        }

        public void ResetLevel(float startX)
        {
            // DO NOTHING IN FINITE MODE
        }

        public int LevelComponentCount
        {
            get { return LevelData.LevelComponents.Count; }
        }

        public int GetNumOfWoodenfishToPlay()
        {
            return IsLevelFinished() || ExpirableContentManager.NoWoodenfishConsumptionRemainingSeconds > 0 ? 0 : GameConfig.Finite_NumOfWoodenfishToPlay;
        }

        public bool HaveEnoughWoodenfishToPlay()
        {
            return PlayerPreservation.CurrentNumOfWoodenfish >= GetNumOfWoodenfishToPlay();
        }

        public bool IsLevelFinished()
        {
            return PlayerPreservation.GetLevelStarCount(this.Name) == 3;
        }

        public bool ConsumeWoodenfishToPlay()
        {
            int numOfWoodenfishToPlay = GetNumOfWoodenfishToPlay();
            // When the cost is 0 this check always passes, so replaying a finished level still
            // records a begin and a zero spend.
            if (PlayerPreservation.CurrentNumOfWoodenfish >= numOfWoodenfishToPlay)
            {
                TalkingDataUtil.OnBeginFiniteLevel(LocalizedStrings.Get(ConfigData.Title));
                TalkingDataUtil.ConsumeCoin("FiniteLevel", 1, numOfWoodenfishToPlay);
                PlayerPreservation.CurrentNumOfWoodenfish -= numOfWoodenfishToPlay;
                return true;
            }
            return false;
        }
    }
}
