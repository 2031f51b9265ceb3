/*
 * Road obstacle that GameRoot's collision handler recognizes by type.
 */
using UnityEngine;

public class RockEntity : RoadEntity
{
	#region PUBLIC AND INTERNAL METHODS
	public void Explode()
	{
	}
	#endregion
}
