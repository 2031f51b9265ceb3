/*
 * Each frame drives the linked translation and rotation offsets with a separate sine wave per
 * axis, value = sin(time × speed + offset) × amount, for the offset components to apply.
 */
using UnityEngine;

public class ObserverWobble : MonoBehaviour
{
	[System.Serializable]
	public class Settings
	{
		/// <summary>
		/// All three default to zero, which gives no motion until they are set.
		/// </summary>
		public Vector3 speed = Vector3.zero;
		public Vector3 amount = Vector3.zero;
		public Vector3 offset = Vector3.zero;
	}
		
	public ObserverTranslationOffset translationOffset;
	public Settings translationSettings;
	
	public ObserverRotationOffset rotationOffset;
	public Settings rotationSettings;
	
	void Awake()
	{
	}
	
	void Update()
	{
		// Example: with speed.x 2, amount.x 0.5 and offset.x 0, time π/4 gives sin(π/2) × 0.5 =
		// 0.5 on x; a zero speed holds a constant sin(offset) × amount.
		translationOffset.translation = new Vector3(
			Mathf.Sin( Time.time * translationSettings.speed.x + translationSettings.offset.x ) * translationSettings.amount.x,
			Mathf.Sin( Time.time * translationSettings.speed.y + translationSettings.offset.y ) * translationSettings.amount.y,
			Mathf.Sin( Time.time * translationSettings.speed.z + translationSettings.offset.z ) * translationSettings.amount.z );

		rotationOffset.rotation = new Vector3(
			Mathf.Sin( Time.time * rotationSettings.speed.x + rotationSettings.offset.x ) * rotationSettings.amount.x,
			Mathf.Sin( Time.time * rotationSettings.speed.y + rotationSettings.offset.y ) * rotationSettings.amount.y,
			Mathf.Sin( Time.time * rotationSettings.speed.z + rotationSettings.offset.z ) * rotationSettings.amount.z );
	}
}
