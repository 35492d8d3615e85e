/*
 * Acts as a spring that launches a living player upward with the speed needed to reach
 * _springHeight, or 1.5 times that speed while stomping. It also plays its own animation and the
 * frog sound.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public class Frog : PlayerTriggerable
{
	[SerializeField] float _springHeight = 10;
	
	float _springStartVerticalSpeed;
    tk2dSpriteAnimator _spriteAnimator;

	protected override void OnAwake()
	{
		// Computed once at awake, so later changes to _springHeight have no effect.
		_springStartVerticalSpeed = GameUtil.CalculateJumpVerticalSpeed(_springHeight);
        _spriteAnimator = GetComponent<tk2dSpriteAnimator>();
	}
	
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (player.Model.IsDead)
			return;
		
		player.RunController.JumpWithVerticalSpeed(player.RunController.IsStomping ? _springStartVerticalSpeed * 1.5f : _springStartVerticalSpeed);
        if (player.RunController.IsStomping)
        {
            player.Statistics.OnPlayerAction(PlayerActionType.BigJumpFromFrog);
        }

        // The air, stomp and glide states are cleared only after IsStomping has been read for the
        // speed and the statistic.
        player.MoveData.IsInTheAir = false;
		player.RunController.IsStomping = false;
		player.RunController.StopGlide();

        if (_spriteAnimator != null)
        {
            _spriteAnimator.Play();
        }

		player.Audios.PlayFrog();
	}
}
