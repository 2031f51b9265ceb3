/*
 * Warms up every attribute pool in the attribute database, one pool for each Update call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Hello;

public class GamePoolsDependency : Hello.Dependency.IDependency {

	IEnumerator<IAttributePool> enumerator;
	
	List<IAttributePool> poolsToLoad { get { return AttributeDatabase.instance.attributes.FindAll(p => p is IAttributePool).ConvertAll<IAttributePool>(p => p as IAttributePool); } }

	public void Load ()
	{
		// The list of pools is taken once here; Update steps through this snapshot.
		enumerator = poolsToLoad.GetEnumerator();
	}
	
	public void Update ()
	{
		// Once the enumerator is exhausted, further Update calls do nothing.
		if (enumerator.MoveNext())
		{
			IAttributePool current = enumerator.Current;
			if (!current.isWarmedUp)
				current.Warmup();
		}
	}
	
	public bool isLoaded {
		get {
			// The pool list is queried again on each check, and Cleanup runs on each pool before
			// the check; a pool not yet warmed stops the loop at once.
			foreach (IAttributePool attribute in poolsToLoad)
			{
				attribute.Cleanup();
				
				if (!attribute.isWarmedUp)
					return false;
			}
			return true;
		}
	}
}
