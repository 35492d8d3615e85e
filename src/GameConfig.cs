/*
 * Holds fixed tuning values as static readonly fields grouped by area: player movement and lives,
 * infinite-level stages and finite levels.
 */
using UnityEngine;

public static class GameConfig
{
    public static readonly string IPhoneBuddleVersion = "1.7.3710";

    // Player
    public static readonly float Player_HorizontalSpeedOnRope = 16f;
    public static readonly float Player_KnockbackSpeed = -5f;
    public static readonly float Player_HorizontalSpeedOnGround = 16f;

    /// <summary>
    /// Each Player_HorizontalSpeedIncreaseN pairs with the
    /// Player_DistanceToIncreaseHorizontalSpeedN that has the same N, with thresholds rising from
    /// 100 to 1000.
    /// </summary>
    public static readonly float Player_HorizontalSpeedIncrease1 = 1f;
    public static readonly float Player_DistanceToIncreaseHorizontalSpeed1 = 100f;
    public static readonly float Player_HorizontalSpeedIncrease2 = 2f;
    public static readonly float Player_DistanceToIncreaseHorizontalSpeed2 = 250f;
    public static readonly float Player_HorizontalSpeedIncrease3 = 4f;
    public static readonly float Player_DistanceToIncreaseHorizontalSpeed3 = 500f;
    public static readonly float Player_HorizontalSpeedIncrease4 = 6f;
    public static readonly float Player_DistanceToIncreaseHorizontalSpeed4 = 1000f;

    public static readonly float Player_JumpHeight = 5f;
    public static readonly float Player_Gravity = 85f;

    public static readonly float Player_MinVerticalSpeed = -40f;
    public static readonly float Player_Height = 2.55f;
    public static readonly float Player_Scale = 1.3f;
    /// <summary>
    /// Components (x, y, z, w) = (0, 1, 0, 0) describe a 180 degree turn about the Y axis.
    /// </summary>
    public static readonly Quaternion Player_Orientation = new Quaternion(0, 1, 0, 0);

    public static readonly float Player_WalkingOnWaterProtectionTime = 5f;

    public static readonly float Player_RageModeHorizontalSpeed = 40f;

    public static readonly float Player_MaxFlyHeight = 30f;

    public static readonly float Player_InvincibleTime = 2f;

    /// <summary>
    /// Explicit and implicit lives have separate caps, 5 and 10.
    /// </summary>
    public static readonly int Player_MaxExplicitLives = 5;
    public static readonly int Player_MaxImplicitLives = 10;

    public static readonly int Player_NumOfMinutesToChargeLife = 8;

    public static readonly int Player_MaxSaveMeCount = 5;

    // Infinite Level
    public static readonly float LevelBufferSize = 45;

    /// <summary>
    /// Stage start distances rise from 500 to 3500, and each stage lists its own medium or hard
    /// percentages; InfiniteLevelConfig defaults to the same numbers.
    /// </summary>
    public static readonly int Infinite_DistanceToStartStage2 = 500;
    public static readonly float Infinite_Stage2MediumLevelPercentage = 0.2f;

    public static readonly int Infinite_DistanceToStartStage3 = 1000;
    public static readonly float Infinite_Stage3MediumLevelPercentage = 0.4f;

    public static readonly int Infinite_DistanceToStartStage4 = 2000;
    public static readonly float Infinite_Stage4HardLevelPercentage = 0.2f;
    public static readonly float Infinite_Stage4MediumLevelPercentage = 0.4f;

    public static readonly int Infinite_DistanceToStartStage5 = 3500;
    public static readonly float Infinite_Stage5HardLevelPercentage = 0.4f;
    public static readonly float Infinite_Stage5MediumLevelPercentage = 0.4f;

    public static readonly float Infinite_MinDistanceToGeneratePowerup = 200f;

    // Finite Level
    public static readonly int Finite_NumOfWoodenfishToPlay = 100;
}
