// Stand-in for 2D Toolkit's sprites, written for this project from the way the game's code uses
// them. It is not 2D Toolkit's code: a sprite keeps its collection and sprite name; nothing is drawn.
using UnityEngine;

/// <summary>
/// A sprite from a sprite collection. Without a collection it only keeps the name it is given.
/// </summary>
public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] private tk2dSpriteCollectionData _collection;
	[SerializeField] private string _spriteName = string.Empty;

	/// <summary>
	/// The collection the sprite comes from; setting it keeps the current name.
	/// </summary>
	public tk2dSpriteCollectionData Collection
	{
		get { return _collection; }
		set { _collection = value; }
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
			_spriteName = pName ?? string.Empty;
			return true;
		}

		int id = _collection.GetSpriteIdByName(pName);
		if (id < 0)
		{
			return false;
		}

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
		_spriteName = pCollection.GetSpriteName(pId);
	}
}

/// <summary>
/// The plain sprite component.
/// </summary>
public class tk2dSprite : tk2dBaseSprite
{
}
