/*
 * Gives a living player one health increase, records the powerup and plays the pickup sound, then
 * hides itself.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public class HealthPowerup : PlayerTriggerable
{
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (player.Model.IsDead)
			return;
		
		player.Model.IncreaseHealth();
		player.Statistics.OnGetPowerup(PowerupType.Health);

		player.Audios.PlayItemPickup();
		gameObject.SetActive(false);
	}
	
	protected override void OnAwake()
	{
		// The base Awake has already set a layer just before calling this, so this value wins.
		gameObject.layer = UnityLayers.GetLayer(UnityLayer.GhostPlayerTriggerable);
	}
}
