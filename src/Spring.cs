/*
 * Launches the runner upward every frame it lands on or rests on the drum, using a speed derived
 * once in Awake from the configured height, and plays the drum animation and sound.
 */
using UnityEngine;

public class Spring : PlayerCollidable
{
    [SerializeField] private float _springHeight = 10f;

    private float _springStartVerticalSpeed;

    public override bool CanJump(Player player)
    {
        return false;
    }

    public override void OnPlayerLand(Player player)
    {
        // A stomping landing gets 1.5 times the base speed. The stomp flag is cleared afterwards,
        // so the boost applies only to that one bounce.
        player.RunController.JumpWithVerticalSpeed(player.RunController.IsStomping ? _springStartVerticalSpeed * 1.5f : _springStartVerticalSpeed);

        var anim = GetComponent<tk2dSpriteAnimator>();
        if (anim != null)
        {
            anim.Play();
        }
        player.Audios.PlayDrum();

        if (player.RunController.IsStomping)
        {
            player.Statistics.OnPlayerAction(Garlalor.WarriorMonk.PlayerActionType.BigJumpFromDrum);
        }
        
        player.RunController.IsStomping = false;
    }

    public override void OnPlayerStay(Player player)
    {
        OnPlayerLand(player);
    }

    private void Awake()
    {
        _springStartVerticalSpeed = Garlalor.WarriorMonk.GameUtil.CalculateJumpVerticalSpeed(_springHeight);
    }
}
