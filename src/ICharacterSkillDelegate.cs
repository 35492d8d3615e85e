/*
 * Defines per-character skill behaviour: whether a skill exists and is timed, trigger checks,
 * start and stop, water walking, description text, and flags showing which effects are on.
 */
using Garlalor.WarriorMonk;

public interface ICharacterSkillDelegate
{
	bool HasSpecialSkill();

	bool IsTimedSkill();

	bool CanTrigger(Player player);

	void StartSpecialSkill(Player player);

	void StopSpecialSkill(Player player);

	bool CanWalkOnWater(Player player);

	string GetCharacterDescription(CharacterConfig character);

	bool IsAbsorbingSkillActive { get; }

	bool IsDoubleCoinSkillActive { get; }

	bool IsRageSkillActive { get; }

	bool IsRushSkillActive { get; }

	bool IsSpecialProtectionActive { get; }
}
