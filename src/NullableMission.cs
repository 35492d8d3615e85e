/*
 * Fallback mission with a plain localized description that always reports completed, whatever the
 * config or player.
 */
using Garlalor.WarriorMonk;

public class NullableMission : IMissionDelegate {
    public string GetDescription(MissionConfig config) {
        return LocalizedStrings.Get(config.DescriptionID);
    }
    
    public bool CheckIfCompleted(MissionConfig config, Player player) {
        return true;
    }
}
