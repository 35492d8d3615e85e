/*
 * Asset that holds the list of character configurations edited in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterConfigs : ScriptableObject
{
	[SerializeField]
	public List<Garlalor.WarriorMonk.CharacterConfig> Content;
}
