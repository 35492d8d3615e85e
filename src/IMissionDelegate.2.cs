/*
 * Logic for one mission type: its description text and its completion check against a player.
 */
using UnityEngine;

public interface IMissionDelegate
{
    string GetDescription( MissionConfig config );
    bool CheckIfCompleted( MissionConfig config, Player player );
}
