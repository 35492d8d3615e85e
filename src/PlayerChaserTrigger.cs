/*
 * Damages the player when it touches the chaser, unless the player is dead or the chaser is
 * cooling down. If the player is standing on something, it also makes them jump, and the 5-second
 * cooldown then stops further hits.
 */
using Garlalor.WarriorMonk;
using UnityEngine;

public class PlayerChaserTrigger : PlayerTriggerable
{
	[SerializeField]
	private PlayerChaser _playerChaser;

	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (!player.IsDead && !_playerChaser.IsCoolingdown)
		{
            if (!player.Model.IsUnhurtable)
            {
				if (player.Model.TryDecreaseHealth())
				{
					player.Audios.PlayHurt();
				}
				player.Audios.PlayKylin();
				player.Statistics.OnPlayerHurt(PlayerHurtType.Kylin);
			}

			if (!player.IsDead && player.MoveData.CurrentLandObject != null)
			{
				player.RunController.Jump(false);
			}

			_playerChaser.StartCooldown(5);
        }
    }

	/// <summary>
	/// This forwards to OnTriggerEnter so a lasting overlap hits again once the cooldown ends.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		OnTriggerEnter(other);
	}
}
