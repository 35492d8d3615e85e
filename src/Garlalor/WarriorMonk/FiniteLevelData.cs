/*
 * Serializable data for one finite level. The constructor starts LevelComponents as an empty list,
 * so a new instance can be filled without a null check.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Garlalor.WarriorMonk
{
    [Serializable]
    public class FiniteLevelData
    {
        public string Name;
        public List<Subcomponent> LevelComponents;
        public LevelDifficulty Difficulty;
        public Vector2 SpawnPoint;

        public FiniteLevelData()
        {
            LevelComponents = new List<Subcomponent>();
        }
    }
}
