/*
 * A pickup that, for a living player, starts coin absorbing through the player model, plays its
 * sound, reports the powerup and deactivates itself.
 */
using UnityEngine;
using Garlalor.Utils;

public class CoinMagnet : PlayerTriggerable
{
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (!player.Model.IsDead)
		{
			player.Model.StartAbsorbingWithCoinMagnet();
			player.Audios.PlayPickupCoinMagnet();
			player.Statistics.OnGetPowerup(Garlalor.WarriorMonk.PowerupType.CoinMagnet);
			gameObject.SetActive(false);
		}
	}
}
