// Stand-in for 2D Toolkit's sprite collection data and sprite definitions: named sprites with their bounds and texel size (no textures).
using System;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
		{
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
			{
				return i;
			}
		}
		return -1;
	}
}

[Serializable]
public class tk2dSpriteDefinition
{
	public string name;
	// [0] centre, [1] size, in local units
	public Vector3[] boundsData = new Vector3[] { Vector3.zero, Vector3.zero };
	public Vector2 texelSize = Vector2.one;
}
