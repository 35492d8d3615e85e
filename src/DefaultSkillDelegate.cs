/*
 * Supplies the no-skill behaviour: every check returns false and start and stop do nothing. Its
 * static sky-skill description helper is reused by every other delegate's description.
 */
using Garlalor.WarriorMonk;
using UnityEngine;

public class DefaultSkillDelegate : ICharacterSkillDelegate
{
	public DefaultSkillDelegate()
	{

	}

	public bool HasSpecialSkill()
	{
		return false;
	}

	public bool IsTimedSkill()
	{
		return false;
	}

	public bool CanTrigger(Player player)
	{
		return false;
	}

	public void StartSpecialSkill(Player player)
	{

	}

	public void StopSpecialSkill(Player player)
	{

	}

	public bool CanWalkOnWater(Player player)
	{
		return false;
	}

	public bool IsAbsorbingSkillActive
	{
		get
		{
			return false;
		}
	}

	public bool IsDoubleCoinSkillActive
	{
		get
		{
			return false;
		}
	}

	public bool IsRageSkillActive
	{
		get
		{
			return false;
		}
	}

	public bool IsRushSkillActive
	{
		get
		{
			return false;
		}
	}

	public bool IsSpecialProtectionActive
	{
		get
		{
			return false;
		}
	}

	public string GetCharacterDescription(CharacterConfig character)
	{
		return GetSkySkillDescription(character);
	}

	/// <summary>
	/// Builds the title plus a seconds text, e.g. current 5 and added 1 gives "5s (+1s)", or "5s
	/// (Max)" at max level; character must not be null.
	/// </summary>
	public static string GetSkySkillDescription(CharacterConfig character)
	{
		return !character.IsMaxLevel ? LocalizedStrings.SKYSKILL_TITLE + string.Format("{0}s (+{1}s)", character.CurrentSkySkillValue, character.SkySkillAddedValue) : LocalizedStrings.SKYSKILL_TITLE + string.Format("{0}s (Max)", character.CurrentSkySkillValue);
	}
}
