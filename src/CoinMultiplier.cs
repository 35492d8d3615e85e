/*
 * A pickup that starts the living player's coin multiplier, reports it, plays a sound and shows
 * the double-coin HUD effect, then deactivates. OnAwake puts it on the GhostPlayerTriggerable
 * layer.
 */
using UnityEngine;

class CoinMultiplier : PlayerTriggerable
{
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (!player.Model.IsDead)
		{
			player.Model.StartCoinMultiplier();
			player.Statistics.OnGetPowerup(Garlalor.WarriorMonk.PowerupType.CoinMultiplier);
			player.Audios.PlayItemPickup();
			EffectManager.Instance.EmitDoubleCoinHud(transform.position);
			
			gameObject.SetActive(false);
		}
	}

    protected override void OnAwake()
    {
        this.gameObject.layer = Garlalor.WarriorMonk.UnityLayers.GetLayer(Garlalor.WarriorMonk.UnityLayer.GhostPlayerTriggerable);
    }
}
