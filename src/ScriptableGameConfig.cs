/*
 * Bundles the player tuning, the infinite level settings, and a few finite level and buffer values
 * into one asset.
 */
using Garlalor.WarriorMonk;
using UnityEngine;

public class ScriptableGameConfig : ScriptableObject {

	[SerializeField]
	public PlayerConfig Player;
	
	[SerializeField]
	public InfiniteLevelConfig Infinite;
	[SerializeField]
	public int Finite_NumOfWoodenfishToPlay;

	[SerializeField]
	public float LevelBufferSize = 40;
}
