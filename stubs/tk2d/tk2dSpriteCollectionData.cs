// Stand-in for 2D Toolkit's sprite collection, written for this project from the way the game's
// code uses it. It is not 2D Toolkit's code: a collection is just the list of its sprite names,
// and a sprite's id is its index in that list.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of named sprites (an atlas).
/// </summary>
public class tk2dSpriteCollectionData : Object
{
	public List<string> spriteNames = new List<string>();

	/// <summary>
	/// A collection for the host to hand to the game, with these sprites in this order.
	/// </summary>
	public static tk2dSpriteCollectionData Create(string pName, params string[] pSpriteNames)
	{
		tk2dSpriteCollectionData result = new tk2dSpriteCollectionData();
		result.name = pName;
		if (pSpriteNames != null)
		{
			result.spriteNames.AddRange(pSpriteNames);
		}
		return result;
	}

	/// <summary>
	/// The id of the sprite called pName, or -1 (logged) when the collection has none.
	/// </summary>
	public int GetSpriteIdByName(string pName)
	{
		int id = spriteNames.IndexOf(pName);
		if (id < 0)
		{
			Debug.LogError(string.Format("Sprite collection {0} has no sprite '{1}'", name, pName));
		}
		return id;
	}

	public bool IsValidSpriteId(int pId)
	{
		return pId >= 0 && pId < spriteNames.Count;
	}

	/// <summary>
	/// The name of sprite pId, or null when the id is not valid.
	/// </summary>
	public string GetSpriteName(int pId)
	{
		return IsValidSpriteId(pId) ? spriteNames[pId] : null;
	}
}
