/*
 * Base for solid surfaces the player stands on. The player code asks it for permissions
 * (stomp-through, jump, snap), landing and leaving effects, base run speed, run animation and
 * footstep sound. By default a surface is solid, jumpable and snappable, uses ground speed and the
 * land-on-land footstep, and shows landing effects.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public class PlayerCollidable : MonoBehaviour
{
	protected System.Action _animAction;

	public virtual bool CanStompThrough(Player player)
	{
		return false;
	}
	
	public virtual bool CanJump(Player player)
	{
		return true;
	}
	
	public virtual bool CanSnapPlayer(Player player)
	{
		return true;
	}
	
	public virtual void OnPlayerLand(Player player)
	{
		if (player.IsWithRunningAnim)
		{
			player.Effects.StartNormalLandEffect(true);
		}
		
		// Dust appears only for landings faster than 3 downward: -5 emits and -2 does not.
		if (player.MoveData.LastLandVerticalSpeed < -3f)
		{
			EffectManager.Instance.EmitDustEffect(player.transform.position);
		}
	}
	
	public virtual void OnPlayerStay(Player player)
	{
	}

	public virtual void OnPlayerLeave(Player player)
	{
		player.Effects.StopAllLandEffect();
	}

	public virtual void OnPlayerBump(Player player, Vector3 hitNormal)
	{
	}

    public virtual void OnPlayerCollideOnFly(Player player)
    {
    }

	public virtual float GetHorizontalBaseSpeed()
	{
		return GameConfig.Player_HorizontalSpeedOnGround;
	}

	public virtual void PlayRunAnimation(Player player)
	{
		// At a horizontal speed of 20 or more, the fast run animation plays.
		if (player.MoveData.HorizontalSpeed >= 20f)
		{
			player.Anim.RunFast();
		}
		else
		{
			player.Anim.Run();
		}
	}

	public virtual AudioClip GetFootstepSfx(Player player)
	{
		return player.Audios.FootstepOnLand;
	}

	public virtual float GetFootstepSfxPitch(Player player)
	{
		return 0.75f;
	}
}
