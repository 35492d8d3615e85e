/*
 * Base for triggers that react to the player. It moves the object to the PlayerTriggerable layer,
 * keeps only trigger events from colliders tagged as the player that carry a Player component, and
 * forwards them to the enter and exit hooks. Subclasses do setup in OnAwake because Awake is
 * private here.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public abstract class PlayerTriggerable : MonoBehaviour
{
	void Awake()
	{
		// Set before OnAwake, so a subclass may replace the layer there.
		gameObject.layer = UnityLayers.GetLayer(UnityLayer.PlayerTriggerable);
		
		OnAwake();
	}
	
	protected void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(UnityLayers.PlayerTag))
		{
			Player player = other.GetComponent<Player>();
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
	
	protected void OnTriggerExit(Collider other)
	{
		if (other.CompareTag(UnityLayers.PlayerTag))
		{
			Player player = other.GetComponent<Player>();
			if (player != null)
			{
				OnPlayerExitTrigger(player);
			}
			else
			{
				Debug.LogError("cannot find player script from a game object tagged with 'Player'");
			}
		}
	}
	
	protected abstract void OnPlayerEnterTrigger(Player player);
	
	protected virtual void OnAwake()
	{}
	
	protected virtual void OnPlayerExitTrigger(Player player)
	{}
}
