/*
 * Gives the panda a timed rage skill that turns on the rage, absorbing and double-coin flags
 * together, enlarges the player view and starts the chaser cooldown; stopping reverses each step.
 * At max level the panda can also walk on water.
 */
using Garlalor.WarriorMonk;
using UnityEngine;

public class PandaSkillDelegate : ICharacterSkillDelegate
{
	public PandaSkillDelegate()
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
		return !player.Model.IsRushing && !player.Model.SkyModeSkill.IsActive;
	}

	public void StartSpecialSkill(Player player)
	{
		// Repeats the rush check from CanTrigger, so a start during a rush changes nothing.
		if (!player.Model.IsRushing)
		{
			IsRageSkillActive = true;
			IsAbsorbingSkillActive = true;
			IsDoubleCoinSkillActive = true;
			// The coin multiplier is recomputed right after the flags change, both here and in
			// StopSpecialSkill.
			player.Model.UpdateCurrentCoinMultiplier();
			MonoSingleton<EffectManager>.Instance.EmitDoubleCoinHud(player.transform.position);
			// The views grow to 1.5 times their size; StopSpecialSkill sets the scale back to
			// exactly one, not to any earlier scale.
			player.ViewsContainer.localScale = Vector3.one * 1.5f;
			player.Audios.PlayItemPickup();
			player.InGameUI.SkillBar.SetPowerupMode("Skill_Rage");
			// The cooldown is given the character's coins-to-trigger count.
			player.Chaser.StartCooldown(player.Character.Data.NumOfCoinsToTriggerSkill);
		}
	}

	public void StopSpecialSkill(Player player)
	{
		IsRageSkillActive = false;
		IsAbsorbingSkillActive = false;
		IsDoubleCoinSkillActive = false;
		player.Model.UpdateCurrentCoinMultiplier();
		player.ViewsContainer.localScale = Vector3.one;
		player.Chaser.ShowAndCooldown(2f);
		player.InGameUI.SkillBar.SetCharacterMode(MonoSingleton<CharacterManager>.Instance.CurrentCharacter);
	}

	public bool CanWalkOnWater(Player player)
	{
		return player.Character.Data.IsMaxLevel;
	}

	public string GetCharacterDescription(CharacterConfig character)
	{
		string empty = string.Empty;
		string text = !character.IsMaxLevel ? LocalizedStrings.PANDA_SPECIALSKILL_TITLE + string.Format("{0}s (+{1}s)", character.CurrentSpecialSkillValue, character.SpecialSkillAddedValue) : LocalizedStrings.PANDA_SPECIALSKILL_TITLE + string.Format("{0}s (Max)", character.CurrentSpecialSkillValue);
		// Builds three lines joined by backslash n: the sky text, the special text in seconds,
		// then the can-walk text at max level or the walk-on-water title below it.
		if (character.IsMaxLevel)
		{
			string str = empty;
			empty = string.Concat(new object[]
			{
				str,
				DefaultSkillDelegate.GetSkySkillDescription(character),
				"\\n",
				text,
				"\\n",
				LocalizedStrings.PANDA_CAN_WALKONWATER
			});
		}
		else
		{
			string str2 = empty;
			empty = str2 + DefaultSkillDelegate.GetSkySkillDescription(character) + "\\n" + text + "\\n" + LocalizedStrings.PANDA_WALKONWATER_TITLE;
		}
		return empty;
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
		get;
		set;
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
