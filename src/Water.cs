/*
 * Turns water into a trigger the runner can fall into. A falling runner more than one unit below
 * the surface either drowns or, when immortal or able to walk on water, is snapped onto the
 * surface. In that case the collider turns solid, so later contact goes through the land callbacks
 * for effects, run animation and footsteps. Re-enabling the object restores trigger mode.
 */
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;

public class Water : PlayerCollidable
{
    public override void OnPlayerLand(Player player)
    {
        player.Effects.StartWaterLandEffect();

        // Only a landing faster than 3 units downward adds the splash. Softer landings get just
        // the land effect.
        if (player.MoveData.LastLandVerticalSpeed < -3)
        {
            MonoSingleton<EffectManager>.Instance.EmitWatterSplatterEffect(player.transform.position);
        }

        if (!player.Model.CanWalkOnWater)
        {
            player.Model.ConsumeWalkOnWaterAndTriggerSkill();
            player.Audios.PlayShuishangpiao();
        }
    }
    
    public override void OnPlayerLeave(Player player)
    {
        player.Effects.StopAllLandEffect();
    }

    public override void PlayRunAnimation(Player player)
    {
        player.Anim.RunOnWater();
    }

    public override AudioClip GetFootstepSfx(Player player)
    {
        return player.Audios.FootstepOnWater;
    }

    private void Awake()
    {
        gameObject.layer = Garlalor.WarriorMonk.UnityLayers.GetLayer(Garlalor.WarriorMonk.UnityLayer.PlayerTriggerable);
    }

    private void OnEnable()
    {
        collider.isTrigger = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(Garlalor.WarriorMonk.UnityLayers.PlayerTag))
        {
            var player = other.GetComponent<Player>();
            if (player != null)
            {
                OnPlayerEnterTrigger(player);
            }
            else
            {
                Debug.LogError("cannot find player script from a game object tagged with 'Player'");
            }
        }
    }

    private void OnTriggerStay(Collider other) //防止某些时候OnTriggerEnter失效
    {
        OnTriggerEnter(other);
    }

    private void OnPlayerEnterTrigger(Player player)
    {
        // A runner who is already dead on entry is placed as drowned at the surface height,
        // whatever its speed.
        if (player.IsDead)
        {
            player.SetDrownedDead(transform.position.y);
        }
        else if (player.MoveData.VerticalSpeed <= 0f)
        {
            // The one-unit margin lets a runner skim the surface. For example, with water at y 5,
            // only a runner below y 4 is judged.
            if (player.transform.position.y < transform.position.y - 1f)
            {
                if (InGameData.CurrentGame.IsImmotalMode || CanPlayerWalkOnWater(player))
                {
                    player.transform.SetPositionY(transform.position.y);
                    collider.isTrigger = false;
                }
                else
                {
                    player.Statistics.OnPlayerHurt(Garlalor.WarriorMonk.PlayerHurtType.Water);
                    player.SetDrownedDead(transform.position.y);
                }
            }
        }
    }

    private bool CanPlayerWalkOnWater(Player player)
    {
        // Items must be usable in this game and the runner must be alive. Then either the active
        // walk-on-water state or a stored consumable that settings allow is enough.
        return InGameData.CurrentGame.CanUseItem && !player.Model.IsDead &&
               (player.Model.CanWalkOnWater || HasWalkOnWaterConsumable());
    }

    private bool HasWalkOnWaterConsumable()
    {
        return PlayerPreservation.GetConsumableCount(ConsumableType.WalkOnWater) > 0 && Settings.AllowToUseConsumableInGame;
    }
}
