/*
 * Forces a living player downward by setting vertical speed to -40, then disables itself until
 * reactivated.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public class GroundStomp : PlayerTriggerable
{
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (player.Model.IsDead)
			return;
		
		player.MoveData.VerticalSpeed = -40f;
		gameObject.SetActive(false);
	}
}
