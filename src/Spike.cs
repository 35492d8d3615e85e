/*
 * Hurts a living, hurtable player on entry and on every physics step they stay. It also starts its
 * animation if that isn't already playing.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public class Spike : PlayerTriggerable
{
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (player.Model.IsDead)
			return;

	    tk2dAnimatedSprite animatedSprite = GetComponent<tk2dAnimatedSprite>();
		if (animatedSprite && !animatedSprite.IsPlaying(animatedSprite.CurrentClip))
		{
		    animatedSprite.Play();
		}

		if (!player.Model.IsUnhurtable)
		{
			// The hurt sound plays only when health was taken; the statistic is recorded either
			// way.
			if (player.Model.TryDecreaseHealth())
			{
				player.Audios.PlayHurt();
			}
			
			player.Statistics.OnPlayerHurt(PlayerHurtType.Spike);
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		OnTriggerEnter(other);
	}
}
