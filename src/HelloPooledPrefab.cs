using UnityEngine;

/// <summary>
/// Marks an instance made by HelloPool and remembers the key it was made for.
/// </summary>
public class HelloPooledPrefab : MonoBehaviour
{
	public string key;
	internal bool isInPool;

	/// <summary>
	/// Deactivates the instance and lets HelloPool.Get hand it out again. A second call before the
	/// next Get does nothing.
	/// </summary>
	public void ReturnToPool()
	{
		HelloPool.Return(this);
	}
}
