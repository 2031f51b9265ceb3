/*
 * Gives subclasses a lazily found shared instance: self looks up the first loaded T on first use,
 * caches it, and retries while none is found.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;
	
	protected static void CreateInstance()
	{
		if ( instance == null )
		{
			instance = FindObjectOfType<T>();
		}
	}
	
	protected static T self
	{
		get
		{
			CreateInstance();
			return instance;
		}
	}
}
