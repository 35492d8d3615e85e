/*
 * Slows a living player inside by setting horizontal speed attenuation to _speedAttenuation,
 * refreshed each stay step, and resets it to 1 on exit.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public class SpiderNet : PlayerTriggerable
{
	[SerializeField] tk2dSpriteAnimator[] _anims;
	[SerializeField] float _speedAttenuation = 0.8f;
	
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (player.IsDead)
			return;
		
		player.MoveData.HorizontalSpeedAttenuation = _speedAttenuation;
	}
	
	protected override void OnPlayerExitTrigger(Player player)
	{
		player.MoveData.HorizontalSpeedAttenuation = 1;
	}
	
	void OnTriggerStay(Collider other)
	{
		OnTriggerEnter(other);
	}
	
	void OnEnable()
	{
		foreach (var anim in _anims)
		{
			// Random start points keep several nets from animating in step.
			anim.PlayFrom(Random.Range(0f, 1f));
		}
	}
}
