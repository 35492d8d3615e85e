/*
 * Launches the player along the object's z rotation. Vertical speed is the horizontal launch speed
 * times the angle's tangent, capped at the maximum. Horizontal speed is raised to at least the
 * launch speed.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public class Projectile : PlayerTriggerable
{
	[SerializeField]
	float _maxVerticalProjectSpeed = 50;

	[SerializeField]
	float _horizontalProjectSpeed = 40;
	
	protected override void OnPlayerEnterTrigger(Player player)
	{
		float angle = transform.rotation.eulerAngles.z;
		// At 45° the tangent is 1, so v = 40. At 60° v is about 69, capped to 50.
		float a = Mathf.Tan(angle * Mathf.Deg2Rad);
		float v = Mathf.Min(_horizontalProjectSpeed * a, _maxVerticalProjectSpeed);
		player.RunController.JumpWithVerticalSpeed(v, true);
		if (player.MoveData.HorizontalSpeed < _horizontalProjectSpeed)
		{
			player.MoveData.HorizontalSpeed = _horizontalProjectSpeed;
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, transform.position + transform.rotation * Vector3.right * 2);
		Gizmos.color = Color.white;
	}
}
