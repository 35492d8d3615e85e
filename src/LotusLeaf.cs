/*
 * Ground surface that bounces when landed on. It runs the base landing effects, plays its sprite
 * animation, and dips 0.2 units and back over two 0.1 s ping-pong legs.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public class LotusLeaf : PlayerCollidable
{
	GoTween _positionAnim;
	
	public override void OnPlayerLand(Player player)
	{
		base.OnPlayerLand(player);
		
		tk2dSpriteAnimator spriteAnim = GetComponent<tk2dSpriteAnimator>();
		if (spriteAnim != null)
		{
			spriteAnim.Play();
		}
		
		// The completion callback clears the handle, so a landing during a bounce starts no second
		// tween.
		if (_positionAnim == null)
		{
			_positionAnim = Go.to(transform, 0.1f, new GoTweenConfig()
			                      .position(transform.position + Vector3.down * 0.2f)
			                      .setIterations(2, GoLoopType.PingPong)
			                      .onComplete(delegate(AbstractGoTween tween)
			{
				_positionAnim = null;
			})
			                      );
		}
	}
	
	public override void PlayRunAnimation(Player player)
	{
		// Players who can walk on water get the water run animation.
		if (player.Model.CanWalkOnWater)
		{
			player.Anim.RunOnWater();
		}
		else
		{
			player.Anim.Run();
		}
	}
}
