/*
 * Rope surface the player can stomp through. The player runs on it at rope speed with the rope
 * animation, and footsteps play at pitch 0.4.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public class Rope : PlayerCollidable
{
	public override bool CanStompThrough(Player player)
	{
		return true;
	}
	
	public override void OnPlayerLand(Player player)
	{
		// Replaces the base logic: the land effect always starts, with false, whatever the run
		// animation state.
		player.Effects.StartNormalLandEffect(false);
		
		if (player.MoveData.LastLandVerticalSpeed < -3f)
		{
			EffectManager.Instance.EmitDustEffect(player.transform.position);
		}
	}

	public override float GetHorizontalBaseSpeed()
	{
		return GameConfig.Player_HorizontalSpeedOnRope;
	}

	public override void PlayRunAnimation(Player player)
	{
		player.Anim.RunOnRope();
	}

	public override float GetFootstepSfxPitch(Player player)
	{
		return 0.4f;
	}
}
