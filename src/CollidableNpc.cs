using UnityEngine;
using Garlalor.WarriorMonk;

public class CollidableNpc : PlayerCollidable
{
    [SerializeField] private Animation _anim = null;
    [SerializeField] private string _dieAnimName = null;

    // Player stands on NPC : it dies
    public override void OnPlayerLand(Player player)
    {
        if (player.IsRunning)
        {
            if (_anim.name.StartsWith("Robot"))
            {
                player.Statistics.OnPlayerAction(PlayerActionType.StampOnRobot);
            }

            KillNpc(player);
        }
    }

    // Player bumps into NPC : it dies if the player is in rage mode
    public override void OnPlayerBump(Player player, Vector3 hitNormal)
    {
        collider.enabled = false;
        if (player.Model.IsInRageMode)
        {
            KillNpc(player);
        }
    }

    // Player collides on fly : it dies if the player is in rage mode
    public override void OnPlayerCollideOnFly(Player player)
    {
        collider.enabled = false;
        if (player.Model.IsInRageMode)
        {
            KillNpc(player);
        }
    }

    void OnEnable()
    {
        collider.enabled = true;
    }

    void KillNpc(Player player)
    {
        if (!string.IsNullOrEmpty(_dieAnimName))
        {
            _anim.Play(_dieAnimName);
        }
        player.Audios.StopItemAudio();

    }
}
