/*
 * A trigger child of an Absorbable that starts the parent's absorb coroutine when a living player
 * touches it while absorbing, or at once when _forceAbsorb is set. OnAwake finds the parent and
 * picks the layer, and stay events are fed back through the enter handling, so a player already
 * inside is caught once absorbing starts.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class AbsorbArea : PlayerTriggerable
{
	[SerializeField] private bool _forceAbsorb = false;
	[SerializeField] private bool _isGhostPlayerTriggerable = false;

	private Absorbable _absorbable;

	protected override void OnAwake()
	{
		if (transform.parent == null || transform.parent.GetComponent<Absorbable>() == null)
		{
			Debug.LogError("It must stay under an Absorbable object.");
		}
		else
		{
			_absorbable = transform.parent.GetComponent<Absorbable>();
		}

		gameObject.layer = _isGhostPlayerTriggerable ? UnityLayers.GetLayer(UnityLayer.GhostPlayerTriggerable) : UnityLayers.GetLayer(UnityLayer.PlayerTriggerable);
	}

	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (!player.Model.IsDead && _absorbable != null && !_absorbable.IsBeingAbsorbed)
		{
			TryAbsorb(player);
		}
	}

	void OnEnable()
	{
		collider.enabled = true;
	}

	void OnTriggerStay(Collider other)
	{
		OnTriggerEnter (other);
	}

	private void TryAbsorb(Player player)
	{
		if (_forceAbsorb || player.Model.IsAbsorbing)
		{
			// The collider is switched off first so later stay events cannot start a second
			// absorb; OnEnable turns it back on when the object is reused.
			collider.enabled = false;
			if (this.gameObject.activeInHierarchy)
			{
				StartCoroutine(_absorbable.Absorb(player));
			}
		}
	}
}
