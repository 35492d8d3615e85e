/*
 * Mission completed only in InfiniteGameMode, once the player's distance this round reaches
 * config.Target, which the description also shows.
 */
using Garlalor.WarriorMonk;

public class DistanceMission : IMissionDelegate {
    public string GetDescription(MissionConfig config) {
        return string.Format(LocalizedStrings.Get(config.DescriptionID), config.Target);
    }
    
    public bool CheckIfCompleted(MissionConfig config, Player player) {
        return InGameData.CurrentGame is InfiniteGameMode && player.Model.DistanceThisRound >= config.Target;    
    }
}
