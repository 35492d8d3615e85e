/*
 * Stays kinematic and still until RollingStoneTrigger starts it. It then gets torque about +Z each
 * physics step while its player lives. Contact with a living player whose normal passes the test
 * disables the stone and emits debris. Unless the player is unhurtable, it also tries to take
 * health and records the hurt. The player never snaps to it.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public class RollingStone : PlayerCollidable
{
	Player _player;
	public bool IsRolling { get; private set; }

	public override bool CanSnapPlayer(Player player)
	{
		return false;
	}

	void OnCollisionEnter(Collision collisionInfo)
	{
		foreach (var contact in collisionInfo.contacts)
		{
			if (contact.otherCollider.tag.Equals(UnityLayers.PlayerTag))
			{
				Player player = contact.otherCollider.GetComponent<Player>();
				if (player == null || player.Model.IsDead)
					continue;

				// Only contacts with a normal x above 0.8 or a positive normal y count; others are
				// skipped.
				if (!(contact.normal.x > 0.8f || contact.normal.y > 0))
					continue;

				gameObject.SetActive(false);

				HurtPlayer(player);
				break;
			}
		}
	}

	public void StartRolling(Player player)
	{
		this._player = player;
		this.IsRolling = true;
		this.rigidbody.isKinematic = false;
	}

	void StopRolling()
	{
		this.IsRolling = false;
		this.rigidbody.isKinematic = true;
		this.transform.rotation = Quaternion.identity;
	}

	void OnEnable()
	{
		// Each enable makes it kinematic and unrotated again, so a reused stone starts still.
		this.StopRolling();
	}

	void OnDisable()
	{
		this.IsRolling = false;
	}
	
	void FixedUpdate()
	{
		if (this.IsRolling && !this._player.Model.IsDead)
		{
			this.rigidbody.AddTorque(Vector3.forward * 100);
		}
	}

	void HurtPlayer(Player player)
	{
		EffectManager.Instance.EmiStoneDebris(player.transform.position);
		
		if (!player.Model.IsUnhurtable)
		{
			// The hurt sound plays only when health was actually taken; the statistic is recorded
			// either way.
			if (player.Model.TryDecreaseHealth())
			{
				player.Audios.PlayHurt();
			}
			
			player.Statistics.OnPlayerHurt(PlayerHurtType.Rollingstone);
		}
	}
}
