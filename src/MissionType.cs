/*
 * Every kind of mission: distance and collectible goals, finite-level plays, hero badges, player
 * actions, costume or character changes and save-me use.
 */
using UnityEngine;

public enum MissionType
{
    DistanceMission,
    WoodenfishMission,
    PowerupMission,
    ConsumableMission,
    GoldenleafMission,
    TotalNumOfFiniteLevelPlayMission,
    TotalGoldenleafMission,
    TotalHeroBadgeMission,
    PlayerActionMission,
    ChangeCostumeMission,
    ChangeCharacterMission,
    SaveMeMission,
}
