// Stand-in for 2D Toolkit's sprites, written for this project from the way the game's code uses
// them. It is not 2D Toolkit's code: a sprite keeps its collection, id and name; nothing is drawn.
using UnityEngine;

/// <summary>
/// A sprite from a sprite collection. Without a collection it only keeps the name it is given.
/// </summary>
public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] private tk2dSpriteCollectionData _collection;
	[SerializeField] private int _spriteId = -1;
	[SerializeField] private string _spriteName = string.Empty;

	/// <summary>
	/// The collection the sprite comes from; setting it looks the current name up in the new
	/// collection (id -1 when it lacks it).
	/// </summary>
	public tk2dSpriteCollectionData Collection
	{
		get { return _collection; }
		set
		{
			_collection = value;
			if (_collection != null && !string.IsNullOrEmpty(_spriteName))
			{
				_spriteId = _collection.spriteNames.IndexOf(_spriteName);
			}
		}
	}

	/// <summary>
	/// The index of the sprite in its collection; -1 when it has none.
	/// </summary>
	public int spriteId
	{
		get { return _spriteId; }
	}

	/// <summary>
	/// The name of the current sprite ("" when none is set).
	/// </summary>
	public string spriteName
	{
		get { return _spriteName; }
	}

	/// <summary>
	/// Shows the sprite called pName of the current collection. Returns false (logged) when the
	/// collection lacks it; a sprite without a collection just takes the name.
	/// </summary>
	public bool SetSprite(string pName)
	{
		if (_collection == null)
		{
			_spriteId = -1;
			_spriteName = pName ?? string.Empty;
			return true;
		}

		int id = _collection.GetSpriteIdByName(pName);
		if (id < 0)
		{
			return false;
		}

		_spriteId = id;
		_spriteName = pName;
		return true;
	}

	/// <summary>
	/// Shows sprite pId of pCollection. An invalid collection or id is logged and changes nothing.
	/// </summary>
	public void SetSprite(tk2dSpriteCollectionData pCollection, int pId)
	{
		if (pCollection == null || !pCollection.IsValidSpriteId(pId))
		{
			Debug.LogError(string.Format("{0}: no sprite {1} in collection {2}", name, pId, pCollection == null ? "(none)" : pCollection.name));
			return;
		}

		_collection = pCollection;
		_spriteId = pId;
		_spriteName = pCollection.GetSpriteName(pId);
	}
}

/// <summary>
/// The plain sprite component.
/// </summary>
public class tk2dSprite : tk2dBaseSprite
{
}
