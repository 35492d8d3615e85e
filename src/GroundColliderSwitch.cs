/*
 * Lets the player pass through ground while inside this trigger. On entry, and on every physics
 * step the player stays, it sphere-casts along +Z from behind the box collider and disables each
 * ground collider hit that isn't already recorded, remembering it. On exit it re-enables every
 * remembered collider. The cast sphere is rebuilt from the BoxCollider before each cast and is
 * drawn as a gizmo in the editor.
 */
using System.Collections.Generic;

using UnityEngine;

using Garlalor.WarriorMonk;

[RequireComponent(typeof(Collider))]
public class GroundColliderSwitch : MonoBehaviour 
{
	List<GameObject> _controlledGrounds;
	/// <summary>
	/// While true, the list is not cleared, so colliders disabled on earlier stay steps are still
	/// restored on exit.
	/// </summary>
	bool _isEntered = false;
	
	Vector3 _sphereCenter;
	float _radius;
	
	void Awake()
	{
		gameObject.layer = UnityLayers.GetLayer(UnityLayer.PlayerTriggerable);
		
		_controlledGrounds = new List<GameObject>();
	}
	
	void OnEnable()
	{
		Reset();
	}
	
	void OnDrawGizmos()
	{
		Reset();
		Gizmos.DrawWireSphere(_sphereCenter, _radius);
	}

	void Reset()
	{
		BoxCollider bc = GetComponent<BoxCollider>();
		// Starting 200 units back and casting forward with no distance limit reaches ground at any
		// depth. The radius is half the box width plus 1, so a box 6 wide gives a radius of 4.
		_sphereCenter = transform.position + bc.center + Vector3.back * 200;
		_radius = bc.size.x / 2 + 1;
	}
	
	void OnTriggerEnter(Collider other)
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
	
	void OnPlayerEnterTrigger(Player player)
	{
		Reset();

		if (!_isEntered)
		{
			_controlledGrounds.Clear();
		}
		
		RaycastHit[] hits = Physics.SphereCastAll(_sphereCenter, _radius, Vector3.forward, Mathf.Infinity, UnityLayers.GroundMask);
		foreach (RaycastHit hit in hits)
		{
            // Nothing is disabled or recorded while the player is flying.
            if (!player.IsFlying)
            {
                _controlledGrounds.Add(hit.collider.gameObject);
                hit.collider.enabled = false;
            }
		}
		
		
		_isEntered = true;
	}
	
	void OnTriggerExit(Collider other)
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
	
	void OnPlayerExitTrigger(Player player)
	{
		foreach (GameObject go in _controlledGrounds)
		{
			go.collider.enabled = true;
		}
		
		_isEntered = false;
	}
	
	void OnTriggerStay(Collider other)
	{
		OnTriggerEnter(other);
	}
}
