/*
 * Makes its platform collider passable from below. While the player is inside this trigger, the
 * platform goes to the Ignore Raycast layer unless a RotatablePlatform reports the player above
 * its top edge. It returns to layer 0 on exit and on enable. The platform collider comes from the
 * inspector or, failing that, the parent's collider.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

[RequireComponent(typeof(Collider))]
public class OneWayPlatform : PlayerTriggerable {
	
	[SerializeField] public Collider PlatformCollider;
	
	RotatablePlatform _rotatablePlatform;

	protected override void OnAwake()
	{
		if (PlatformCollider == null)
		{
			if (transform.parent == null || transform.parent.GetComponent<Collider>() == null)
			{
				Debug.LogError("Couldn't find a platform collider");
			}
			else
			{
				PlatformCollider = transform.parent.GetComponent<Collider>();
			}
		}

        if (PlatformCollider != null)
        {
            _rotatablePlatform = PlatformCollider.GetComponent<RotatablePlatform>();
        }

        collider.isTrigger = true;
	}
	
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (!PlatformCollider.enabled)
		{
			// This only logs, and the layer switch below still runs.
			Debug.Log("need to activate platform collider");
		}

		if (_rotatablePlatform == null)
		{
			// Without a RotatablePlatform, the platform stays passable the whole time the player
			// is inside.
			PlatformCollider.gameObject.layer = UnityLayers.IgnoreRaycastLayer;
			return;
		}

		PlatformCollider.gameObject.layer = _rotatablePlatform.IsAbovePlatform(player.transform.position) ? 0 : UnityLayers.IgnoreRaycastLayer;
	}
	
	protected override void OnPlayerExitTrigger(Player player)
	{
		PlatformCollider.gameObject.layer = 0;
	}
	
	void OnTriggerStay(Collider other)
	{
		// Re-checked every physics step, so the layer flips once the player rises above the edge
		// while still inside.
		OnTriggerEnter(other);
	}
	
	void OnEnable()
	{
		PlatformCollider.gameObject.layer = 0;
	}
}
