/*
 * Extension method that returns a GameObject's component of type T, adding one when none is found.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static T GetOrAddComponent<T>( this GameObject pSelf )where T:Component
	{
		var result = pSelf.GetComponent<T>();
		if ( result == null )
		{
			result = pSelf.AddComponent<T>();
		}
		return result;
	}
}
