/*
 * Mission that names a PowerupType in config.Data and completes once the player's uses of it reach
 * config.Target; the description shows the powerup's localized name and the target.
 */
using System;
using Garlalor.WarriorMonk;

public class PowerupMission : IMissionDelegate {
    public string GetDescription(MissionConfig config) {
        // The raw Data string is shown when it fails to parse or when no item config exists for
        // it.
        string powerupName = config.Data;
        var powerup = ParsePowerup(config);
        if (powerup != PowerupType.None) {
            var itemConfig = ItemManager.Instance.GetPowerupConfig(powerup);
            if (itemConfig != null) {
                powerupName = LocalizedStrings.Get(itemConfig.Name);
            }
        }
        
        return string.Format(LocalizedStrings.Get(config.DescriptionID), powerupName, config.Target);
    }
    
    public bool CheckIfCompleted(MissionConfig config, Player player) {
        var powerup = ParsePowerup(config);
        return player.Statistics.PowerupUses[powerup] >= config.Target;
    }
    
    private PowerupType ParsePowerup(MissionConfig config) {
        var type = PowerupType.None;
        try {
            // Unknown names throw ArgumentException and map to PowerupType.None.
            type = (PowerupType)Enum.Parse(typeof(PowerupType), config.Data);
            return type;
        } catch (ArgumentException) {
            type = PowerupType.None;
            return type;
        }
    } 
}
