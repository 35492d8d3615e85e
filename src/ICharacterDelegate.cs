/*
 * Per-character behaviour the game queries for a player. It reports whether a special skill
 * exists, whether it is timed and whether it can start, and it starts and stops that skill. It
 * also reports which skill effects are active and allows water walking, and it keeps unlock
 * progress and supplies description text.
 */
using UnityEngine;

public interface ICharacterDelegate
{
    bool HasSpecialSkill();
    bool IsSpecialSkillTimed();
    bool CanTriggerSkill( Player player );

    void StartSpecialSkill( Player player );
    void StopSpecialSkill( Player player );

    bool CanAlwaysWalkOnWater( Player player );

    bool IsAbsorbingSkillActive { get; }
    bool IsDoubleCoinSkillActive { get; }
    bool IsRageSkillActive { get; }
    bool IsRushSkillActive { get; }
    bool IsSpecialProtectionActive { get; }

    int CurrentNumOfItemsToUnlockCharacter { get; set; }
    string GetCharacterDescriptionTitle();
    string GetCharacterDescription( Garlalor.WarriorMonk.CharacterConfig character );
}
