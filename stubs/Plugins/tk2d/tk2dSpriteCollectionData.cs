// Stand-in for 2D Toolkit's sprite collection data and sprite definitions: named sprites with their bounds and texel size (no textures).
// A collection whose art is missing (a blank placeholder, made without definitions) has every sprite asked of it, blank.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	// a blank collection stays blank in its copies
	[SerializeField] private bool _blank;

	public int GetSpriteIdByName(string name)
	{
		if (spriteDefinitions.Length == 0 || _blank)
		{
			_blank = true;
			List<tk2dSpriteDefinition> blankSprites = new List<tk2dSpriteDefinition>(spriteDefinitions);
			int blank = blankSprites.FindIndex(d => d.name == name);
			if (blank < 0)
			{
				blankSprites.Add(new tk2dSpriteDefinition { name = name });
				spriteDefinitions = blankSprites.ToArray();
				blank = blankSprites.Count - 1;
			}
			return blank;
		}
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
