/*
 * Debug page listing network reachability, the player and in-game state types, and, for an
 * infinite level, the segment under the player and the loaded segments. The Player and InGame
 * objects are found once and cached.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class DebugStates : IDebugPage
{
	public string Title
	{
		get { return "States"; }
	}
	
	public void Draw()
	{
		if (_player == null)
		{
			_player = Object.FindObjectOfType(typeof(Player)) as Player;
		}
		
		if (_ingame == null)
		{
			_ingame = Object.FindObjectOfType(typeof(InGame)) as InGame;
		}
		
		GUILayout.Label("Network state = " + Application.internetReachability);
		
		if (_player != null)
		{
			GUILayout.Label("Current player state: " + _player.CurrentStateType);
		}
		if (_ingame != null)
		{
			GUILayout.Label("Current ingame state: " + _ingame.CurrentStateType);
			GUILayout.Label("----------------------------------");
			// The segment section appears only when the current level is an InfiniteLevel.
			InfiniteLevel level = InGameData.CurrentGame.Level as InfiniteLevel;
			if (level != null)
			{
				GUILayout.Label("Current segment = " + level.GetSegmentByPosition(_ingame.Player.transform.position).Name);
				// Segments are listed from last to first and numbered from 1, so the top label
				// shows the highest index.
				for(int i = level.CurrentSegments.Count - 1; i >= 0; i--)
				{
				    GUILayout.Label("[" + (i + 1) + "]: " + level.CurrentSegments[i].Segment.Name + ", position: " + level.CurrentSegments[i].Position);
				}
			}
		}
	}
	
	private InGame _ingame;
	private Player _player;
}
