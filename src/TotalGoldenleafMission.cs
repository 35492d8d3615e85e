/*
 * Mission completed once the stars counted across finite levels in Preload's configs reach
 * config.Target, which the description shows.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class TotalGoldenleafMission : IMissionDelegate {
    public string GetDescription(MissionConfig config) {
        return string.Format(LocalizedStrings.Get(config.DescriptionID), config.Target);
    }
    
    public bool CheckIfCompleted(MissionConfig config, Player player) {
        return Preload.Instance.FiniteLevelConfigs.PlayerStarsCount >= config.Target;
    }
}
