/*
 * Gives each character its own skill behaviour behind one interface. The default class has no
 * special skill and describes only the sky skill. The other classes set their skill flags in
 * StartSpecialSkill, update the coin multiplier, the skill bar and the audio, and clear the same
 * flags in StopSpecialSkill, so every Start needs a matching Stop to reset them. Each class maps
 * its unlock-item count to a different saved counter in PlayerPreservation. Descriptions join the
 * sky-skill line with a formatted special-skill line.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

/// <summary>
/// 角色基类，有一个天生技能
/// </summary>
public class DefaultCharacterDelegate: ICharacterDelegate
{
	public bool HasSpecialSkill() { return false; }
	public bool IsSpecialSkillTimed() { return false; }
	public bool CanTriggerSkill(Player player) { return false; }
	public void StartSpecialSkill(Player player) {}
	public void StopSpecialSkill(Player player) { }
	public bool CanAlwaysWalkOnWater(Player player) { return false; }
	public bool IsAbsorbingSkillActive { get { return false; } }
	public bool IsDoubleCoinSkillActive { get { return false; } }
	public bool IsRageSkillActive { get { return false; } }
	public bool IsRushSkillActive { get { return false; } }
	public bool IsSpecialProtectionActive { get { return false; } }
	/// <summary>
	/// Here the count is only an in-memory value; it is not read from or written to saved data.
	/// </summary>
	public int CurrentNumOfItemsToUnlockCharacter { get; set; }
	/// <summary>
	/// Characters that use the default delegate can never be unlocked by item.
	/// </summary>
	public bool TryUnlockWithItem(CharacterConfig character) { return false; }
	public string GetCharacterDescriptionTitle() { return string.Empty; }
	public static string GetSkySkillDescription(CharacterConfig character)
	{
		// The localized text takes the current level's sky-skill value as its {0} argument.
		return string.Format(LocalizedStrings.SKYSKILL, character.CurrentSkySkillValue);
	}
	public string GetCharacterDescription(CharacterConfig character) { return GetSkySkillDescription(character); }
}

/// <summary>
/// 武豹的能力
/// </summary>
public class WubaoDelegate: ICharacterDelegate
{
	public WubaoDelegate() {}
	
	public bool HasSpecialSkill() { return true; }
	public bool IsSpecialSkillTimed() { return true; }
	// 是否可以触发技能
	public bool CanTriggerSkill(Player player) { return InGameData.CurrentGame.CanTriggerSkill && !player.Model.IsRushing && !player.Model.SkyModeSkill.IsActive; }
	
	/// <summary>
	/// 开启技能，加倍铜钱
	/// </summary>
	/// <param name="player"></param>
	public void StartSpecialSkill(Player player)
	{
		// The flags are set first and the coin multiplier is recalculated after them;
		// StopSpecialSkill clears the same flags and then recalculates in the same order.
		IsAbsorbingSkillActive = true;
		IsDoubleCoinSkillActive = true;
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
		// Puts the skill bar back into the current character's display, taken from
		// CharacterManager.
		player.InGameUI.SkillBar.SetCharacterMode(MonoSingleton<CharacterManager>.Instance.CurrentCharacter);
	}
	
	public bool CanAlwaysWalkOnWater(Player player) { return false; }
	
	
	/// <summary>
	/// Uses the saved wooden-fish count, which TryUpgradeToNextLevelWithWoodenfish in
	/// CharacterConfig also spends, so item unlocks and wooden-fish upgrades draw from the same
	/// counter.
	/// </summary>
	public int CurrentNumOfItemsToUnlockCharacter {get {return PlayerPreservation.CurrentNumOfWoodenfish;} set {PlayerPreservation.CurrentNumOfWoodenfish = value;} }
	
	public string GetCharacterDescriptionTitle()
	{
		return LocalizedStrings.WUBAO_SPECIALSKILL;
	}

	public string GetCharacterDescription(CharacterConfig character)
	{
		// The title text is used as a format string, with the current special-skill value as its
		// argument.
		string skillDescription = string.Format(GetCharacterDescriptionTitle(), character.CurrentSpecialSkillValue);
		// "\\n" in the source is a backslash followed by n, not a newline character.
		return DefaultCharacterDelegate.GetSkySkillDescription(character) + "\\n" + skillDescription;
	}
	
	public bool IsAbsorbingSkillActive { get; set; }
	public bool IsDoubleCoinSkillActive { get; set; }
	public bool IsRageSkillActive { get { return false; } }
	public bool IsRushSkillActive { get { return false; } }
	public bool IsSpecialProtectionActive { get { return false; } }
}

/// <summary>
/// 武星的能力
/// </summary>
public class WuxingDelegate: ICharacterDelegate
{
	public WuxingDelegate() {}
	
	public bool HasSpecialSkill() { return true; }
	public bool IsSpecialSkillTimed() { return true; }
	// 是否可以出发技能
	public bool CanTriggerSkill(Player player) { return InGameData.CurrentGame.CanTriggerSkill && !player.Model.IsRushing && !player.Model.SkyModeSkill.IsActive; }
	
	public void StartSpecialSkill(Player player)
	{
		// Only the protection flag changes; the coin multiplier is left as it is.
		IsSpecialProtectionActive = true;
		player.InGameUI.SkillBar.SetPowerupMode("Skill_SpecialProtection");
		player.Audios.PlayItemPickup();
	}
	
	/// <summary>
	/// 技能结束
	/// </summary>
	/// <param name="player"></param>
	public void StopSpecialSkill(Player player)
	{
		IsSpecialProtectionActive = false;
		player.InGameUI.SkillBar.SetCharacterMode(MonoSingleton<CharacterManager>.Instance.CurrentCharacter);
	}
	
	public bool CanAlwaysWalkOnWater(Player player) { return false; }
	
	/// <summary>
	/// Uses the saved arrow count.
	/// </summary>
	public int CurrentNumOfItemsToUnlockCharacter {get { return PlayerPreservation.CurrentNumOfArrows; } set { PlayerPreservation.CurrentNumOfArrows = value; } }

	/// <summary>
	/// 尝试解锁
	/// </summary>
	/// <param name="character"></param>
	/// <returns></returns>
	public bool TryUnlockWithItem(CharacterConfig character)
	{
		// Example: with 5 arrows and a cost of 3, this leaves 2, saves and returns true; with 2
		// arrows it returns false and changes nothing. CharacterConfig.TryPurchaseWithItem does
		// not call this method; it subtracts through CurrentNumOfItemsToUnlockCharacter instead.
		if (PlayerPreservation.CurrentNumOfArrows >= character.NumOfItemsToUnlock)
		{
			PlayerPreservation.CurrentNumOfArrows -= character.NumOfItemsToUnlock;
			PlayerPreservation.Save();
			return true;
		}
		return false;
	}

	public string GetCharacterDescriptionTitle()
	{
		return LocalizedStrings.WUXING_SPECIALSKILL;
	}

	public string GetCharacterDescription(CharacterConfig character)
	{
		string skillDescription = string.Format(GetCharacterDescriptionTitle(), character.CurrentSpecialSkillValue);
		return DefaultCharacterDelegate.GetSkySkillDescription(character) + "\\n" + skillDescription;
	}
	
	public bool IsAbsorbingSkillActive { get { return false; } }
	public bool IsDoubleCoinSkillActive { get; set; }
	public bool IsRageSkillActive { get { return false; } }
	public bool IsRushSkillActive { get { return false; } }
	public bool IsSpecialProtectionActive { get; set; }
}

/// <summary>
/// 慧海的能力
/// </summary>
public class HuihaiDelegate: ICharacterDelegate
{
	public HuihaiDelegate() {}
	
	public bool HasSpecialSkill() { return true; }
	/// <summary>
	/// Not timed, unlike the other special skills.
	/// </summary>
	public bool IsSpecialSkillTimed() { return false; }
	// 是否可以出发技能
	public bool CanTriggerSkill(Player player) { return InGameData.CurrentGame.CanTriggerSkill && !player.Model.IsRushing && !player.Model.SkyModeSkill.IsActive; }
	
	public void StartSpecialSkill(Player player)
	{
		// Starts a rush from the player's current x position, using the level's special-skill
		// value as the second argument.
		player.StartRush(player.transform.position.x, player.Character.Data.CurrentSpecialSkillValue);
		player.InGameUI.SkillBar.SetPowerupMode("Skill_BuddhaPalm");
		player.Audios.PlayItemPickup();
		// The flag is set only after the rush has been started.
		IsRushSkillActive = true;
	}
	
	public void StopSpecialSkill(Player player)
	{
		IsRushSkillActive = false;
		player.InGameUI.SkillBar.SetCharacterMode(MonoSingleton<CharacterManager>.Instance.CurrentCharacter);
	}
	
	/// <summary>
	/// Uses the saved turquoise count.
	/// </summary>
	public int CurrentNumOfItemsToUnlockCharacter {get { return PlayerPreservation.CurrentNumOfTurquoises; } set { PlayerPreservation.CurrentNumOfTurquoises = value; } }

	public string GetCharacterDescriptionTitle()
	{
		return LocalizedStrings.HUIHAI_SPECIALSKILL;
	}
	
	public string GetCharacterDescription(CharacterConfig character)
	{
		string skillDescription = string.Format(GetCharacterDescriptionTitle(), character.CurrentSpecialSkillValue);
		return DefaultCharacterDelegate.GetSkySkillDescription(character) + "\\n" + skillDescription;
	}
	
	public bool IsRushSkillActive { get; set; }
	public bool CanAlwaysWalkOnWater(Player player) { return false; }
	public bool IsAbsorbingSkillActive { get { return false; } }
	public bool IsDoubleCoinSkillActive { get { return false; } }
	public bool IsRageSkillActive { get { return false; } }
	public bool IsSpecialProtectionActive { get { return false; } }
}

/// <summary>
/// 石熊猫能力
/// </summary>
public class PandaDelegate: ICharacterDelegate
{
	public PandaDelegate() {}
	
	public bool HasSpecialSkill() { return true; }
	public bool IsSpecialSkillTimed() { return true; }
	// 是否可以触发技能
	public bool CanTriggerSkill(Player player) { return InGameData.CurrentGame.CanTriggerSkill && !player.Model.IsRushing && !player.Model.SkyModeSkill.IsActive; }

	public void StartSpecialSkill(Player player)
	{
		// Repeats the rushing check from CanTriggerSkill; when the player is rushing nothing
		// happens and every flag stays false.
		if (!player.Model.IsRushing)
		{
			IsRageSkillActive = true;
			IsAbsorbingSkillActive = true;
			IsDoubleCoinSkillActive = true;
			player.Model.UpdateCurrentCoinMultiplier();
			MonoSingleton<EffectManager>.Instance.EmitDoubleCoinHud(player.transform.position);
			// Enlarges the character's view to 1.5 times its size; StopSpecialSkill sets it back
			// to one.
			player.ViewsContainer.localScale = Vector3.one * 1.5f;
			player.Audios.PlayItemPickup();
			player.InGameUI.SkillBar.SetPowerupMode("Skill_Rage");
			// The coin threshold that triggers the skill is passed to the chaser's cooldown.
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
		// The chaser is shown again with a fixed argument of 2.0.
		player.Chaser.ShowAndCooldown(2.0f);
		player.InGameUI.SkillBar.SetCharacterMode(MonoSingleton<CharacterManager>.Instance.CurrentCharacter);
	}
	
	/// <summary>
	/// Walking on water depends only on the character being at its maximum level.
	/// </summary>
	public bool CanAlwaysWalkOnWater(Player player) { return player.Character.Data.IsMaxLevel; }

	public int CurrentNumOfItemsToUnlockCharacter
	{
		get { return PlayerPreservation.CurrentNumOfBamboos; }
		set
		{
			PlayerPreservation.CurrentNumOfBamboos = value;
		}
	}


	public string GetCharacterDescriptionTitle()
	{
		return LocalizedStrings.PANDA_SPECIALSKILL;
	}

	public string GetCharacterDescription(CharacterConfig character)
	{
		string skillDescription = string.Format(GetCharacterDescriptionTitle(), character.CurrentSpecialSkillValue);
		// At the maximum level a third line about walking on water is appended.
		if (character.IsMaxLevel)
		{
			return DefaultCharacterDelegate.GetSkySkillDescription(character) + "\\n" + skillDescription + "\\n" + LocalizedStrings.PANDA_CAN_WALKONWATER;
		}
		else
		{
			return DefaultCharacterDelegate.GetSkySkillDescription(character) + "\\n" + skillDescription;
		}
	}

	public bool IsAbsorbingSkillActive { get; set;  }
	public bool IsDoubleCoinSkillActive { get; set; }
	public bool IsRageSkillActive { get; set; }
	public bool IsRushSkillActive { get { return false; } }
	public bool IsSpecialProtectionActive { get { return false; } }
}
