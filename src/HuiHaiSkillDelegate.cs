/*
 * Gives Huihai an untimed special skill that starts a rush, switches the skill bar to its powerup
 * look and raises a rush flag until the skill is stopped.
 */
using Garlalor.WarriorMonk;
using UnityEngine;

public class HuiHaiSkillDelegate : ICharacterSkillDelegate
{
	public HuiHaiSkillDelegate()
	{

	}

	public bool HasSpecialSkill()
	{
		return true;
	}

	public bool IsTimedSkill()
	{
		return false;
	}

	public bool CanTrigger(Player player)
	{
		// Refuses to trigger while a rush or the sky mode skill is already active.
		return !player.Model.IsRushing && !player.Model.SkyModeSkill.IsActive;
	}

	public void StartSpecialSkill(Player player)
	{
		// The rush begins at the player's current x and uses the special skill value, which the
		// description shows in metres.
		player.StartRush(player.transform.position.x, player.Character.Data.CurrentSpecialSkillValue);
		player.InGameUI.SkillBar.SetPowerupMode("Skill_BuddhaPalm");
		player.Audios.PlayItemPickup();
		IsRushSkillActive = true;
	}

	public void StopSpecialSkill(Player player)
	{
		IsRushSkillActive = false;
		player.InGameUI.SkillBar.SetCharacterMode(MonoSingleton<CharacterManager>.Instance.CurrentCharacter);
	}

	public string GetCharacterDescription(CharacterConfig character)
	{
		string text = !character.IsMaxLevel ? LocalizedStrings.HUIHAI_SPECIALSKILL_TITLE + string.Format("{0}m (+{1}m)", character.CurrentSpecialSkillValue, character.SpecialSkillAddedValue) : LocalizedStrings.HUIHAI_SPECIALSKILL_TITLE + string.Format("{0}m (Max)", character.CurrentSpecialSkillValue);
		// Joins the sky line and the special line with the two-character sequence backslash n, not
		// a newline character.
		return DefaultSkillDelegate.GetSkySkillDescription(character) + "\\n" + text;
	}

	public bool IsRushSkillActive
	{
		get;
		set;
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

	public bool IsSpecialProtectionActive
	{
		get
		{
			return false;
		}
	}
}
