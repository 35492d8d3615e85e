/*
 * Logic for one mission type: its description text and its completion check against a player.
 */
using Garlalor.WarriorMonk;

public interface IMissionDelegate {
    /// <summary>
    /// Each implementation localizes config.DescriptionID and may fill its format slots from
    /// config.Target or config.Data.
    /// </summary>
    string GetDescription(MissionConfig config);
    /// <summary>
    /// Given the same config, returns true once the mission's goal has been met for this player.
    /// </summary>
    bool CheckIfCompleted(MissionConfig config, Player player);
}

/// <summary>
/// Maps each MissionType value to a delegate, creating a new instance on every call.
/// </summary>
public static class MissionDelegateFactory {
    public static IMissionDelegate CreateMission(MissionType type) { 
        switch (type) {
            case MissionType.DistanceMission:
                return new DistanceMission();
            
            case MissionType.WoodenfishMission:
                return new WoodenfishMission();
                
            case MissionType.PowerupMission:
                return new PowerupMission();
                
            case MissionType.ConsumableMission:
                return new ConsumableMission();
                
            case MissionType.TotalGoldenleafMission:
                return new TotalGoldenleafMission();
                
            case MissionType.TotalNumOfFiniteLevelPlayMission:
				return new TotalNumOfFiniteLevelPlayMission();
                
            case MissionType.GoldenleafMission:
                return new GoldenleafMission();
			
			case MissionType.TotalHeroBadgeMission:
				return new TotalHeroBadgeMission();
		
			case MissionType.PlayerActionMission:
				return new PlayerActionMission();
            
			case MissionType.ChangeCostumeMission:
				return new ChangeCostumeMission();
			
			case MissionType.ChangeCharacterMission:
				return new ChangeCharacterMission();				
		
			case MissionType.SaveMeMission:
				return new SaveMeMission();
                
            // Any MissionType without a case gets NullableMission, which always reports itself
            // completed.
            default:
                return new NullableMission();
        }
    }
}
