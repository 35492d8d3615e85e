/*
 * Starts sky mode for a living player who touches it, plays the pickup sound and hides itself.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

class SkyModeTrigger : PlayerTriggerable
{
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (player.Model.IsDead)
			return;
		
		player.Model.StartSkyMode();
		
		player.Audios.PlayItemPickup();
		gameObject.SetActive(false);
	}
}
