/*
 * A checkpoint trigger that runs whatever handler the current tutorial step put in the static
 * OnEnterCheckPoint; a dead player is ignored.
 */
using System;

public class TutorialCheckPoint : PlayerTriggerable
{	
	public static Action OnEnterCheckPoint;

	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (player.Model.IsDead) {
			return;
		}
		if (OnEnterCheckPoint != null) {
			OnEnterCheckPoint();
		}
	}
}
