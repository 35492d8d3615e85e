/*
 * Child trigger of a RollingStone that starts its parent rolling when a living player enters. It
 * then disables its own collider, so it fires once per enable. Its scale is set one frame after
 * enabling to cancel the parent's scale.
 */
using UnityEngine;
using System.Collections;

using Garlalor.WarriorMonk;

public class RollingStoneTrigger : PlayerTriggerable
{
	RollingStone _rollingStone;

    Collider _collider;
	
	protected override void OnAwake()
	{
		// The parent must carry RollingStone, since enter events use it unchecked.
		_rollingStone = (transform.parent).GetComponent<RollingStone>();
		if (_rollingStone == null)
		{
			Debug.LogError("RollingStoneTrigger must be attached to a rolling stone.");
		}
	    this._collider = GetComponent<BoxCollider>();
	}

    void OnEnable()
    {
        this._collider.enabled = true;
        this.StartCoroutine(this.SetScaleNextFrame());
    }

    void OnDisable()
    {
        this.transform.localScale = Vector3.one;
    }

	IEnumerator SetScaleNextFrame()
	{
		yield return new WaitForEndOfFrame();
		// Dividing by the parent's scale fixes the world scale at 30, 100 and 15. A parent x scale
		// of 2 gives a local x of 15.
		this.transform.localScale = new Vector3(30f / this.transform.parent.localScale.x,
		                                        100f / this.transform.parent.localScale.y, 
		                                        15f / this.transform.parent.localScale.z);
	}
	
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (player.Model.IsDead || this._rollingStone.IsRolling)
			return;
		
		this._rollingStone.StartRolling(player);
        this._collider.enabled = false;
	}
}
