/*
 * A trigger that kills a living player outright, reports the hurt type and plays a death sound.
 * Stay events rerun this handling, and the IsDead check stops the repeats.
 */
using UnityEngine;

public class DeadArea : PlayerTriggerable
{
    protected override void OnPlayerEnterTrigger(Player player)
    {
        if (!player.Model.IsDead)
        {
            player.SetZeroHealthDead();

			player.Statistics.OnPlayerHurt(Garlalor.WarriorMonk.PlayerHurtType.DeadArea);
            player.Audios.PlayDeadInAir();
        }
    }

    void OnTriggerStay(Collider other)
    {
        OnTriggerEnter(other);
    }
}
