// Stand-in for 2D Toolkit's tk2dTextMesh, tk2dStaticSpriteBatcher with its tk2dBatchedSprite entries, and the tk2dRuntime.TileMap namespace.
using System;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
}

public class tk2dStaticSpriteBatcher : MonoBehaviour
{
	public tk2dBatchedSprite[] batchedSprites = new tk2dBatchedSprite[0];
}

[Serializable]
public class tk2dBatchedSprite
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
	public Vector3 position;
	public Vector3 localScale = Vector3.one;
}

namespace tk2dRuntime.TileMap
{
	// the namespace is imported by the game but nothing in it is used; a type makes it exist for another assembly
	internal static class NamespaceAnchor
	{
	}
}
