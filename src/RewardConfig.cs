/*
 * Defines one reward kind. Its granting and text logic come from a delegate created from Type
 * whenever the asset is enabled.
 */
using System;
using UnityEngine;

public class RewardConfig : ScriptableObject {

	[SerializeField]
	public RewardItemType Type;

	[SerializeField]
	public string Subtype;

	[SerializeField]
	[HideInInspector]
	public tk2dSpriteCollectionData IconSpriteColleciton;
	
	/// <summary>
	/// Hidden in the inspector but still saved. The lucky draw overwrites it at runtime with a
	/// trial icon.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public int IconSpriteID;
	
	[SerializeField]
	public float SpriteSize;
	
	public IRewardDelegate Delegate { get; private set; }
	
	private void OnEnable ()
	{
		Delegate = RewardDelegateFactory.Create(Type);
	}
}
