/*
 * Gives Wuxing a timed protection skill that sets the special protection flag and shows its
 * powerup skill bar. Stopping clears the flag and restores the character mode.
 */
using Garlalor.WarriorMonk;
using UnityEngine;

public class WuxingSkillDelegate : ICharacterSkillDelegate
{
	public WuxingSkillDelegate()
	{

	}

	public bool HasSpecialSkill()
	{
		return true;
	}

	public bool IsTimedSkill()
	{
		return true;
	}

	public bool CanTrigger(Player player)
	{
		// Uses the same trigger rule as the other skills: it cannot start while rushing or while
		// the sky mode skill is active.
		return !player.Model.IsRushing && !player.Model.SkyModeSkill.IsActive;
	}

	public void StartSpecialSkill(Player player)
	{
		IsSpecialProtectionActive = true;
		player.InGameUI.SkillBar.SetPowerupMode("Skill_SpecialProtection");
		player.Audios.PlayItemPickup();
	}

	public void StopSpecialSkill(Player player)
	{
		IsSpecialProtectionActive = false;
		// The skill bar returns to whichever character CharacterManager holds as current.
		player.InGameUI.SkillBar.SetCharacterMode(MonoSingleton<CharacterManager>.Instance.CurrentCharacter);
	}

	public bool CanWalkOnWater(Player player)
	{
		return false;
	}

	public string GetCharacterDescription(CharacterConfig character)
	{
		// The special line reads in seconds, e.g. current 6 and added 2 gives "6s (+2s)", or "6s
		// (Max)" at max level.
		string text = !character.IsMaxLevel ? LocalizedStrings.WUXING_SPECIALSKILL_TITLE + string.Format("{0}s (+{1}s)", character.CurrentSpecialSkillValue, character.SpecialSkillAddedValue) : LocalizedStrings.WUXING_SPECIALSKILL_TITLE + string.Format("{0}s (Max)", character.CurrentSpecialSkillValue);
		return DefaultSkillDelegate.GetSkySkillDescription(character) + "\\n" + text;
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
		get;
		set;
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
		get;
		set;
	}
}
