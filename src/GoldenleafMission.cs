/*
 * Mission completed once the player's finite-level collection count reaches config.Target, which
 * the description formats in.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class GoldenleafMission : IMissionDelegate {
    public string GetDescription(MissionConfig config) {
        return string.Format(LocalizedStrings.Get(config.DescriptionID), config.Target);
    }
    
    public bool CheckIfCompleted(MissionConfig config, Player player) {
        return player.Model.FiniteLevelCollectionCount >= config.Target;    
    }
}
