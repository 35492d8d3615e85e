/*
 * Mission that names a consumable in config.Data and completes once the player has used that
 * consumable at least once; the description shows the item's localized name.
 */
using System;
using Garlalor.WarriorMonk;

public class ConsumableMission : IMissionDelegate {
    public string GetDescription(MissionConfig config) {
        // The raw Data string is shown when it does not parse or when no item config exists for
        // it.
        string consumableName = config.Data;
        var consumable = ParseConsumable(config);
        if (consumable != ConsumableType.None) {
            var itemConfig = ItemManager.Instance.GetConsumableConfig(consumable);
            if (itemConfig != null) {
                consumableName = LocalizedStrings.Get(itemConfig.Name);
            }
        }
        
        return string.Format(LocalizedStrings.Get(config.DescriptionID), consumableName);
    }
    
    public bool CheckIfCompleted(MissionConfig config, Player player) {
        var consumable = ParseConsumable(config);
        return player.Statistics.ConsumableUses[consumable] > 0;
    }
    
    private ConsumableType ParseConsumable(MissionConfig config) {
        var type = ConsumableType.None;
        try {
            // An unknown name makes Enum.Parse throw ArgumentException, which maps to
            // ConsumableType.None.
            type = (ConsumableType)Enum.Parse(typeof(ConsumableType), config.Data);
            return type;
        } catch (ArgumentException) {
            type = ConsumableType.None;
            return type;
        }
    }
}
