/*
 * Debug page that shows live movement data and state flags of the Player in the scene. It also
 * lets the tester toggle immortality and lists recorded hurt events. The player is looked up once
 * and cached; while no player exists, the page draws nothing and searches again on each frame.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class DebugPlayerRuntime : IDebugPage
{
	public string Title
	{
		get { return "Player"; }
	}
	
	public void Draw()
	{
		if (_player == null)
		{
			// FindObjectOfType scans the scene, so it runs only until a player is found. A
			// destroyed player compares equal to null in Unity, so the search would start again.
			_player = Object.FindObjectOfType(typeof(Player)) as Player;
		}
		
		if (_player != null)
		{
			GUILayout.Label("Ground speed variation = " + _player.MoveData.GroundSpeedVariation);
			GUILayout.Label ("Player horizontal speed = " + _player.MoveData.HorizontalSpeed);
			GUILayout.Label ("Player vertical speed = " + _player.MoveData.VerticalSpeed);
			// The platform and land object may be null; the label then shows "null" instead of a
			// name.
			GUILayout.Label ("Current platform below player = " + (_player.MoveData.CurrentBelowPlatform == null ? "null" : _player.MoveData.CurrentBelowPlatform.name));
			GUILayout.Label ("Player below platform angle land = " + _player.MoveData.CurrentBelowPlatformAngle);
			GUILayout.Label ("Player current land platform = " + (_player.MoveData.CurrentLandObject == null ? "null" : _player.MoveData.CurrentLandObject.name));

			GUILayout.Space(10);
			
			// The toggle writes back on every frame, so the immortality flag follows the checkbox
			// directly.
			_player.Model.IsImmortal = GUILayout.Toggle(_player.Model.IsImmortal, "IS PLAYER IMMOTAL");
            GUILayout.Space(10);
			GUILayout.Label("Is flying: " + _player.Model.IsFlyingOnLotus);
			GUILayout.Label("Is Dead: " + _player.Model.IsDead);
			GUILayout.Label("Is AbsorbingWithCoinMagnet: " + _player.Model.CoinMagnetSkill.IsActive);
			GUILayout.Label("Is Absorbing: " + _player.Model.IsAbsorbing);
			GUILayout.Label("Is with coin multiplier: " + _player.Model.CoinMultiplierSkill.IsActive);
			GUILayout.Label("Is jumping: " + _player.RunController.IsJumping);
			GUILayout.Label("Is stomping: " + _player.RunController.IsStomping);
			GUILayout.Label("Is gliding: " + _player.RunController.IsGliding);
			GUILayout.Label("Is Invincible: " + _player.Model.ProtectionAfterJustHurt.IsActive);
			GUILayout.Label("Is InSuperMode: " + _player.Model.SuperModeSkill.IsActive);
			GUILayout.Label("Is In WalkingOnWater Protection: " + _player.Model.WalkOnWaterSkill.IsActive);
			GUILayout.Label("Current coin multiplier: " + _player.Model.CurrentCoinMultiplier);
			GUILayout.Label("Is in special skill: " + _player.Model.TimedSpecialSkill.IsActive);
			GUILayout.Space(10);
			
			// One label is drawn per hurt entry, in the order the statistics list holds them.
			foreach (PlayerHurtInfo hurtInfo in _player.Statistics.HurtInfos)
			{
				GUILayout.Label("Hurt in [" + hurtInfo.LevelName + "] for [" + hurtInfo.Type + "]");
			}
		}
	}

	private Player _player;
}
