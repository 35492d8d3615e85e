/*
 * A pickup that increases the living player's arrow collection, plays a sound and deactivates.
 */
using UnityEngine;

public class CollectableArrow : PlayerTriggerable
{
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (!player.Model.IsDead)
		{
			player.Model.IncreaseArrowCollection();
			player.Audios.PlayItemPickup();

			gameObject.SetActive(false);
		}
	}
}
