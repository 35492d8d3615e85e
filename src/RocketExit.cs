/*
 * Ends rocket riding: a player on a rocket who enters or stays in the trigger goes back to
 * running. A light beam sprite meanwhile ping-pongs from its initial color to transparent white
 * over 0.6 s.
 */
using UnityEngine;

using Garlalor.WarriorMonk;
using Garlalor.Utils.Animation;

[RequireComponent(typeof(BoxCollider))]
public class RocketExit : PlayerTriggerable
{
	[SerializeField] tk2dSprite _lightBeam;
	ColorAnim _lightBeamColorAnim;

	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (!player.IsRidingRocket)
			return;
		
		player.StartRun();
	}
	
	void OnTriggerStay(Collider other)
	{
		OnTriggerEnter(other);
	}

	void Update()
	{
		_lightBeamColorAnim.Update();
	}
	
	void OnEnable()
	{
		// Restarts the pulse each time the object is enabled.
		_lightBeamColorAnim.Start();
	}
	
	protected override void OnAwake ()
	{
		_lightBeamColorAnim = new ColorAnim(_lightBeam.color, new Color(1, 1, 1, 0), 0.6f, AnimEaseType.Linear, AnimLoopType.PingPong);
		_lightBeamColorAnim.OnUpdate = delegate(Color color) {
			_lightBeam.color = color;
		};
	}
}
