/*
 * Mission that names a PlayerActionType in config.Data and completes once the player's count of
 * that action reaches config.Target; names that don't parse fall back to None.
 */
using System;
using Garlalor.WarriorMonk;

public class PlayerActionMission : IMissionDelegate {
    public string GetDescription(MissionConfig config) {
        return string.Format(LocalizedStrings.Get(config.DescriptionID), config.Target);
    }
    
    public bool CheckIfCompleted(MissionConfig config, Player player) {
        var action = ParseActionType(config);
        return player.Statistics.NumOfActions[action] >= config.Target;
    }
    
    private PlayerActionType ParseActionType(MissionConfig config) {
        var action = PlayerActionType.None;
        try {
            // Enum.Parse throws ArgumentException for an unknown name, which is caught below.
            action = (PlayerActionType)Enum.Parse(typeof(PlayerActionType), config.Data);
            return action;
        } catch (ArgumentException) {
            action = PlayerActionType.None;
            return action;
        }
    }
}
