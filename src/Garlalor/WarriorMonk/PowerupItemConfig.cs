/*
 * Describes one upgradable powerup with per-level prices and values, sortable by Priority.
 */
using System;
using Garlalor.WarriorMonk;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
	[System.Serializable]
	public class PowerupItemConfig : IComparable<PowerupItemConfig>
	{
		public string Name;
		public PowerupType Type;
		public System.Collections.Generic.List<string> Description;
		public string IconSpriteName;
		public int NumOfLevels;
		public int[] Prices;
		public float[] ItemValues;
		public bool CanBeAutoSpawned;
		public LevelComponentConfig LevelComponent;
		public bool IsAvailable;
		public int Priority;
		public float YPosition;
		public float Scale;
		
		public bool ReachMaxLevel(int level)
		{
			return level >= NumOfLevels;
		}
		
		/// <summary>
		/// Levels are 1-based and clamped: with 5 levels, level 0 reads Prices[0] and level 7 reads
		/// Prices[4]. Prices needs at least NumOfLevels entries.
		/// </summary>
		public int GetLevelPrice(int level)
		{
			level = Mathf.Clamp(level, 1, NumOfLevels);
			return Prices[level - 1];
		}
		
		/// <summary>
		/// Unlike the price lookup, the level is used unclamped as a 0-based index.
		/// </summary>
		public string GetLevelDescription(int level)
		{
			return Description[level];
		}
		
		/// <summary>
		/// Sorting a list puts lower Priority values first.
		/// </summary>
		public int CompareTo(PowerupItemConfig other)
		{
			return Priority.CompareTo(other.Priority);
		}
	}
}
