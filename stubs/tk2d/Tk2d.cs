// Stand-in for 2D Toolkit (tk2d, global namespace): sprite collections and the sprites drawn from
// them. Nothing is drawn: a collection keeps its sprite definitions and textures, a sprite keeps its
// collection and sprite.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
	public string name;
	public Vector3[] positions = new Vector3[0];
	public Vector2[] uvs = new Vector2[0];
	public Material material;

	public Bounds GetBounds()
	{
		Bounds b = new Bounds(positions.Length > 0 ? positions[0] : Vector3.zero, Vector3.zero);
		foreach (Vector3 p in positions)
		{
			b.Encapsulate(p);
		}
		return b;
	}
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string spriteCollectionName;
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public Texture[] textures = new Texture[0];

	/// <summary>The data for this platform: the collection itself.</summary>
	public tk2dSpriteCollectionData inst
	{
		get { return this; }
	}

	public int GetSpriteIdByName(string name)
	{
		return Array.FindIndex(spriteDefinitions, d => d.name == name);
	}

	public void UnloadTextures()
	{
		foreach (Texture t in textures)
		{
			Resources.UnloadAsset(t);
		}
	}
}

public class tk2dSpriteCollectionSize
{
	public float orthoSize;
	public float height;

	/// <summary>Pixels map to units as a camera of this ortho size showing this many pixels high.</summary>
	public static tk2dSpriteCollectionSize Explicit(float orthoSize, float targetHeight)
	{
		return new tk2dSpriteCollectionSize { orthoSize = orthoSize, height = targetHeight };
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>Raised for every sprite destroyed.</summary>
	public static event Action<tk2dBaseSprite> OnSpriteDestroy;

	public event Action<tk2dBaseSprite> SpriteChanged;

	[SerializeField]
	private tk2dSpriteCollectionData collection;
	[SerializeField]
	private int _spriteId;
	[SerializeField]
	private Color _color = Color.white;
	[SerializeField]
	private Vector3 _scale = Vector3.one;

	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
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

	/// <summary>A sprite with no collection has a blank definition: no size, no material.</summary>
	public tk2dSpriteDefinition GetCurrentSpriteDef()
	{
		return collection == null ? new tk2dSpriteDefinition { name = placeholderSpriteName } : collection.spriteDefinitions[_spriteId];
	}

	/// <summary>The sprite name set on a sprite whose collection no scene held (blank art).</summary>
	public string placeholderSpriteName { get; private set; }

	/// <summary>A sprite with no collection stands for art no scene held: it takes any name as blank
	/// art.</summary>
	public bool SetSprite(string spriteName)
	{
		if (collection == null)
		{
			placeholderSpriteName = spriteName;
			if (SpriteChanged != null)
			{
				SpriteChanged(this);
			}
			return true;
		}
		return SetSprite(collection, spriteName);
	}

	/// <summary>A name the collection lacks is an error and leaves the sprite as it was.</summary>
	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		int id = newCollection == null ? -1 : newCollection.GetSpriteIdByName(spriteName);
		if (id < 0)
		{
			Debug.LogError("[tk2d] no sprite " + spriteName + " in " + (newCollection == null ? "no collection" : newCollection.spriteCollectionName));
			return false;
		}
		collection = newCollection;
		_spriteId = id;
		if (SpriteChanged != null)
		{
			SpriteChanged(this);
		}
		return true;
	}

	protected virtual void OnDestroy()
	{
		if (OnSpriteDestroy != null)
		{
			OnSpriteDestroy(this);
		}
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTiledSprite : tk2dBaseSprite
{
}

/// <summary>Builds a one-sprite collection from a texture and shows it on this object's sprite.</summary>
public class tk2dSpriteFromTexture : MonoBehaviour
{
	public Texture2D texture;
	public tk2dSpriteCollectionSize spriteCollectionSize = tk2dSpriteCollectionSize.Explicit(5f, 640f);

	public void ForceBuild()
	{
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>() ?? gameObject.AddComponent<tk2dSprite>();
		tk2dSpriteCollectionData data = new GameObject(name + " collection").AddComponent<tk2dSpriteCollectionData>();
		data.transform.SetParent(transform, false);
		float unitsPerPixel = 2f * spriteCollectionSize.orthoSize / spriteCollectionSize.height;
		float w = texture.width * unitsPerPixel * 0.5f, h = texture.height * unitsPerPixel * 0.5f;
		data.spriteCollectionName = texture.name;
		data.textures = new Texture[] { texture };
		data.spriteDefinitions = new[] { new tk2dSpriteDefinition
		{
			name = texture.name,
			positions = new[] { new Vector3(-w, -h, 0f), new Vector3(w, -h, 0f), new Vector3(-w, h, 0f), new Vector3(w, h, 0f) },
			uvs = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) }
		} };
		sprite.SetSprite(data, texture.name);
	}
}
