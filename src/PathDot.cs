/*
 * Guide dot shown only when the current game enables path dots, and hidden when a living player
 * touches it. While shown, it pulses its scale and loops its sprite color between a start and end
 * color picked at random. Its tweens are killed on disable.
 */
using System;

using UnityEngine;

using Garlalor.WarriorMonk;
using System.Collections.Generic;

public class PathDot : PlayerTriggerable
{
	[SerializeField] List<Color> _startColors;
	[SerializeField] List<Color> _endColors;
	
	tk2dSprite _sprite;
	
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (player.Model.IsDead)
			return;
		
		gameObject.SetActive(false);
	}
	
	void OnEnable()
	{
		// Deactivating inside OnEnable keeps the dot hidden when path dots are off, and then no
		// tweens start.
		gameObject.SetActive(InGameData.CurrentGame.ShowPathDot);
		if (InGameData.CurrentGame.ShowPathDot)
		{
			Go.to(transform, 0.5f, new GoTweenConfig()
			      .scale(2)
			      .setIterations(-1, GoLoopType.PingPong));
			
			if (_sprite == null)
			{
				_sprite = transform.GetComponent<tk2dSprite>();
			}
			
			// This yields 0, 1 or 2, so both color lists need at least three entries.
			int colorIndex = UnityEngine.Random.Range(0, 100) % 3;
			
			transform.GetComponent<tk2dSprite>().color = _startColors[colorIndex];
			Go.to(_sprite, 0.35f, new GoTweenConfig()
			      .colorProp("color", _endColors[colorIndex])
			      .setIterations(-1, GoLoopType.PingPong)
			      );
		}
	}
	
	void OnDisable()
	{
		Go.killAllTweensWithTarget(transform);
		Go.killAllTweensWithTarget(_sprite);
	}
}
