/*
 * Mission completed once the badges counted across finite-level configs in Preload reach
 * config.Target, which the description shows.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class TotalHeroBadgeMission : IMissionDelegate {
    public string GetDescription(MissionConfig config) {
        return string.Format(LocalizedStrings.Get(config.DescriptionID), config.Target);
    }
    
    public bool CheckIfCompleted(MissionConfig config, Player player) {
        return Preload.Instance.FiniteLevelConfigs.PlayerBadgesCount >= config.Target;
    }
}
