/*
 * Mission completed once the player has been saved at least once this round; its description has
 * no arguments.
 */
using Garlalor.WarriorMonk;

public class SaveMeMission : IMissionDelegate {
    public string GetDescription(MissionConfig config) {
        return string.Format(LocalizedStrings.Get(config.DescriptionID));
    }
    
    public bool CheckIfCompleted(MissionConfig config, Player player) {
        return player.Model.SavedCountThisRound > 0;
    }
}
