/*
 * Mission completed once the active character's current costume differs from
 * CostumeType.Wuzheng_Default; the costume is looked up for whichever character is active.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class ChangeCostumeMission : IMissionDelegate {
    public string GetDescription(MissionConfig config) {
        return string.Format(LocalizedStrings.Get(config.DescriptionID));
    }
    
    public bool CheckIfCompleted(MissionConfig config, Player player) {
        return PlayerPreservation.GetCurrentActiveCostumeType(PlayerPreservation.CurrentActiveCharacterType) != CostumeType.Wuzheng_Default;    
    }
}
