using System.Collections.Generic;
using UnityEngine;

public static class TransformExtensions
{
	/// <summary>
	/// The hierarchy path from the root, for example "Root/Child/Leaf".
	/// </summary>
	public static string FullName(this Transform pTransform)
	{
		string result = pTransform.name;
		for (Transform p = pTransform.parent; p != null; p = p.parent)
		{
			result = p.name + "/" + result;
		}
		return result;
	}

	/// <summary>
	/// The direct children only, in hierarchy order, active or not.
	/// </summary>
	public static Transform[] GetChildren(this Transform pTransform)
	{
		List<Transform> result = new List<Transform>();
		foreach (Transform child in pTransform)
		{
			result.Add(child);
		}
		return result.ToArray();
	}
}
