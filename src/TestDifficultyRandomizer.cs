/*
 * Builds two difficulty randomizers once and keeps them in static fields, so later instances reuse
 * them. Each GUI button logs one draw from its randomizer.
 */
using UnityEngine;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

public class TestDifficultyRandomizer : MonoBehaviour 
{
    static ElementsRandomizer<LevelDifficulty> _stage2DifficultyRandomizer;
    static ElementsRandomizer<LevelDifficulty> _stage3DifficultyRandomizer;

    private void Awake()
    {
        if (_stage2DifficultyRandomizer == null)
        {
            // One weight is listed, for Easy: 1 minus the stage 2 medium percentage.
            _stage2DifficultyRandomizer = new ElementsRandomizer<LevelDifficulty>(
                new LevelDifficulty[] { LevelDifficulty.Easy, LevelDifficulty.Medium },
                new float[] { 1 - GameConfig.Infinite_Stage2MediumLevelPercentage },
                true);
        }

        if (_stage3DifficultyRandomizer == null)
        {
            // Weights are listed for Easy and Medium only: Easy takes 1 minus the stage 4 medium
            // and hard percentages, and Medium takes the stage 4 medium percentage.
            _stage3DifficultyRandomizer = new ElementsRandomizer<LevelDifficulty>(
                new LevelDifficulty[] { LevelDifficulty.Easy, LevelDifficulty.Medium, LevelDifficulty.Hard },
                new float[] { 1 - GameConfig.Infinite_Stage4MediumLevelPercentage - GameConfig.Infinite_Stage4HardLevelPercentage, GameConfig.Infinite_Stage4MediumLevelPercentage },
                true);
        }
    }

    private void OnGUI()
    {
        if (GUILayout.Button("Get stage 2 difficulty"))
        {
            Debug.Log(_stage2DifficultyRandomizer.Get());
        }

        if (GUILayout.Button("Get stage 3 difficulty"))
        {
            Debug.Log(_stage3DifficultyRandomizer.Get());
        }
    }
}
