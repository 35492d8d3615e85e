/*
 * Gives Wubao a timed skill that turns on absorbing and double coin together, emits a double-coin
 * effect at the player and switches the skill bar to its powerup look. Stopping clears both flags
 * and restores the character mode.
 */
using Garlalor.WarriorMonk;
using UnityEngine;

public class WubaoSkillDelegate : ICharacterSkillDelegate
{
	public WubaoSkillDelegate()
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
		// Cannot start during a rush or while the sky mode skill is active.
		return !player.Model.IsRushing && !player.Model.SkyModeSkill.IsActive;
	}

	public void StartSpecialSkill(Player player)
	{
		IsAbsorbingSkillActive = true;
		IsDoubleCoinSkillActive = true;
		// The multiplier is recomputed after both flags are set, and again in StopSpecialSkill
		// after they are cleared.
		player.Model.UpdateCurrentCoinMultiplier();
		MonoSingleton<EffectManager>.Instance.EmitDoubleCoinHud(player.transform.position);
		player.InGameUI.SkillBar.SetPowerupMode("Skill_DoubleAbsorbing");
		player.Audios.PlayItemPickup();
	}

	public void StopSpecialSkill(Player player)
	{
		IsAbsorbingSkillActive = false;
		IsDoubleCoinSkillActive = false;
		player.Model.UpdateCurrentCoinMultiplier();
		player.InGameUI.SkillBar.SetCharacterMode(MonoSingleton<CharacterManager>.Instance.CurrentCharacter);
	}

	public bool CanWalkOnWater(Player player)
	{
		return false;
	}

	public string GetCharacterDescription(CharacterConfig character)
	{
		string text = !character.IsMaxLevel ? LocalizedStrings.WUBAO_SPECIALSKILL_TITLE + string.Format("{0}s (+{1}s)", character.CurrentSpecialSkillValue, character.SpecialSkillAddedValue) : LocalizedStrings.WUBAO_SPECIALSKILL_TITLE + string.Format("{0}s (Max)", character.CurrentSpecialSkillValue);
		// The description is the shared sky line, then backslash n, then the special line in
		// seconds, e.g. "4s (+1s)".
		return DefaultSkillDelegate.GetSkySkillDescription(character) + "\\n" + text;
	}

	public bool IsAbsorbingSkillActive
	{
		get;
		set;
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
		get
		{
			return false;
		}
	}
}
