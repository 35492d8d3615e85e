/*
 * Describes one mission asset whose check is handed to a delegate chosen by Type on enable.
 * Completion is stored in PlayerPreservation under the asset's name.
 */
using System;
using UnityEngine;
using Garlalor.WarriorMonk;

public class MissionConfig : ScriptableObject {
	[SerializeField]
	public MissionType Type;

	[SerializeField]
	public int Target;
	[SerializeField]
	public string Data;

	[SerializeField]
	public string DescriptionID;

	public IMissionDelegate Delegate { get; private set; }
	
	public bool IsCompleted 
	{ get { return PlayerPreservation.IsMissionCompleted(this.name); } }
	
	public void Complete()
	{
		PlayerPreservation.CompleteMission(this.name);
	}
	
	public string GetDescription()
	{
		return Delegate.GetDescription(this);
	}
	
	/// <summary>
	/// Only evaluates the condition; recording completion is left to Complete.
	/// </summary>
	public bool CheckIfCompleted(Player player)
	{
		return Delegate.CheckIfCompleted(this, player);
	}

	private void OnEnable()
	{
		Delegate = MissionDelegateFactory.CreateMission(Type);
	}
}
