/*
 * Holds the player's movement and life tuning. Values saved in a config asset replace these
 * initializers.
 */
using System;
using Garlalor.WarriorMonk;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
	[System.Serializable]
	public class PlayerConfig
	{
		public float HorizontalSpeedOnRope = 11;
		/// <summary>
		/// Negative, unlike the other horizontal speeds.
		/// </summary>
		public float KnockbackSpeed = -10;
		public float HorizontalSpeedOnGround = 12;

		/// <summary>
		/// Four ascending distance thresholds (50, 750, 1500, 2000) are paired with growing speed
		/// increases (2, 4, 6, 8).
		/// </summary>
		public float HorizontalSpeedIncrease1 = 2;
		public float DistanceToIncreaseHorizontalSpeed1 = 50;
		public float HorizontalSpeedIncrease2 = 4;
		public float DistanceToIncreaseHorizontalSpeed2 = 750;
		public float HorizontalSpeedIncrease3 = 6;
		public float DistanceToIncreaseHorizontalSpeed3 = 1500;
		public float HorizontalSpeedIncrease4 = 8;
		public float DistanceToIncreaseHorizontalSpeed4 = 2000;

		public float JumpHeight = 5;
		public float Gravity = 85;
		public float MinVerticalSpeed = -40;
		public float Height = 2.55f;
		public float Scale = 1.3f;
		/// <summary>
		/// A 180-degree turn about the up axis.
		/// </summary>
		public Quaternion Orientation = Quaternion.AngleAxis(180, Vector3.up);
		public float WalkingOnWaterProtectionTime = 5;
		public float RageModeHorizontalSpeed = 40;
		public float MaxFlyHeight = 50;
		public float InvincibleTime = 1;
		public int MaxExplicitLives = 5;
		public int MaxImplicitLives = 10;
		public int NumOfMinutesToChargeLife = 10;
		public int MaxSaveMeCount = 5;
	}

}
