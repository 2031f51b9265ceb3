using UnityEngine;

namespace SelleNo.Actions
{
	/// <summary>
	/// Eases the local scale of target from from to to over the action's time.
	/// </summary>
	public class ScaleAction : SimpleCurvedAction<Vector3>
	{
		public Transform target;

		protected override Vector3 CurrentValue()
		{
			return target.localScale;
		}

		protected override void ApplyValues(Vector3 pFrom, Vector3 pTo, float pTime)
		{
			target.localScale = Vector3.Lerp(pFrom, pTo, pTime);
		}

		public override float GetContentDuration()
		{
			return 1f;
		}
	}
}
