// Stand-in for 2D Toolkit's tk2dBaseSprite, tk2dSprite and tk2dSlicedSprite: which sprite of which collection is shown, its colour and scale, and its bounds; each carries the MeshRenderer it is drawn with; nothing is drawn.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] private tk2dSpriteCollectionData _collection;
	[SerializeField] private int _spriteId;
	[SerializeField] private Color _color = Color.white;
	[SerializeField] private Vector3 _scale = Vector3.one;

	public tk2dSpriteCollectionData Collection
	{
		get { return _collection; }
	}

	public int spriteId
	{
		get { return _spriteId; }
		set { _spriteId = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			if (_collection == null || _spriteId < 0 || _spriteId >= _collection.spriteDefinitions.Length)
			{
				return null;
			}
			return _collection.spriteDefinitions[_spriteId];
		}
	}

	public tk2dSpriteDefinition GetCurrentSpriteDef()
	{
		return CurrentSprite;
	}

	public bool SetSprite(string spriteName)
	{
		return SetSprite(_collection, spriteName);
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		int id = newCollection == null ? -1 : newCollection.GetSpriteIdByName(spriteName);
		if (id < 0)
		{
			Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
			return false;
		}
		return SetSprite(newCollection, id);
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		_collection = newCollection;
		_spriteId = newSpriteId;
		return CurrentSprite != null;
	}

	public virtual Bounds GetBounds()
	{
		tk2dSpriteDefinition def = CurrentSprite;
		if (def == null)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		return new Bounds(Vector3.Scale(def.boundsData[0], _scale), Vector3.Scale(def.boundsData[1], _scale));
	}

	// the stand-in's sprites carry no trimmed texture, so the untrimmed bounds are the bounds
	public Bounds GetUntrimmedBounds()
	{
		return GetBounds();
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : tk2dBaseSprite
{
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] private Vector2 _dimensions = new Vector2(50f, 50f);

	// in texels
	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}

	public override Bounds GetBounds()
	{
		tk2dSpriteDefinition def = CurrentSprite;
		Vector2 texel = def == null ? Vector2.one : def.texelSize;
		// These bounds are always centred on the origin in this stub; in 2D Toolkit a sliced
		// sprite's bounds follow its anchor, so their centre moves with it.
		return new Bounds(Vector3.zero, new Vector3(_dimensions.x * texel.x * scale.x, _dimensions.y * texel.y * scale.y, 0f));
	}
}
