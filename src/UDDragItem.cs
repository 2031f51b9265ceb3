/*
 * Makes a tk2d UI item draggable horizontally between bounds taken from its collider and a camera
 * viewport, with rubber-band overshoot and momentum. While pressed, UpdateBtnPosition is hooked to
 * the tk2d UI manager's input update and follows the touch, keeping the grab offset measured in
 * OnDown. On release the item keeps sliding with the last touch velocity, which decays over
 * SLIDE_DECAY_TIME. Any overshoot past a bound is then pulled back by ContractRubberBand. Move
 * shifts the item through the same bounds check.
 */
using Hello.Validation;
using UnityEngine;

// The purpose of this is to create a drag able object
[RequireComponent(typeof(tk2dUIItem))]
[RequireComponent(typeof(BoxCollider))]
public class UDDragItem : MonoBehaviour 
{
	/// <summary>
	/// Its viewport's right and top edges set minPos in CalculateMinMax, so it must be assigned
	/// before Awake.
	/// </summary>
	[SerializeField] private UnityEngine.Camera view = null;
	[SerializeField] private UnityEngine.Vector2 minPos = Vector2.zero;
	[SerializeField] private UnityEngine.Vector2 maxPos = Vector2.zero;
	[SerializeField] private float minSlideSpeed = 1;
	/// <summary>
	/// Overshoot past a bound approaches this distance but never reaches it.
	/// </summary>
	[SerializeField] private float rubberbandX = 200;
	[SerializeField] private float contractSpeed = 1000;
	
	private bool isBtnActive = false; // if the touch is currently held down
	private bool sliding = false;
	private float slideDecayTimer = 0;
	private bool rubberBanding = false;
	
	Vector3 offset = Vector3.zero;
	private Vector2 slideVelocity = Vector2.zero;
	private float SLIDE_DECAY_TIME = 1;
	private Vector2 previousPos = Vector2.zero;
	
	private tk2dUIItem uiItem;

	[ContextMenu("Calculate min max")]
	private void CalculateMinMax()
	{
		BoxCollider collider = GetComponent<BoxCollider>();
		Vector3 v3 = collider.size;
		Vector2 size = new Vector2(v3.x, v3.y);
		Vector3 position = transform.parent.position;
		Vector2 topRight = new Vector2(view.ViewportToWorldPoint(Vector3.right).x - position.x, view.ViewportToWorldPoint(Vector3.up).y - position.y);

		// The smallest x the drag item can go is the distance from the view point to its left corner
		minPos = topRight - size;
		
		// The maximum x it can move is the distance to its left corner
		maxPos = Vector2.zero; 
		
		// now we need to move it by the offset of its collider
		float offset = 0.5f * (collider.center.x * 2 - v3.x);
		// maxPos.y is also 0, so ValidatePosition pins y to 0 and dragging is horizontal only.
		minPos.y = 0;
		// The offset is the collider's left edge in local x (center 50, width 300 gives -100).
		// Subtracting it from both bounds means that at maxPos.x the left edge sits at the parent
		// origin, and at minPos.x the right edge meets the viewport's right edge.
		minPos.x -= offset;
		maxPos.x -= offset;
	}
	void Awake ()
	{
		// The item is reset to the parent origin before the bounds are computed from the parent's
		// world position and the camera viewport.
		transform.localPosition = Vector3.zero;
		CalculateMinMax();
		ValidatePosition();
	}

	// Update is called once per frame
	void Update () 
	{
		float previousX = transform.localPosition.x;
		if (sliding) {
			UpdateBtnPosition();
				}

		
		// Momentum stops once the item moves slower than minSlideSpeed local units per second. A
		// zero deltaTime, as when paused, skips this check.
		if (Time.deltaTime > 0 && Mathf.Abs(transform.localPosition.x - previousX) / Time.deltaTime < minSlideSpeed) {
			sliding = false;
				}

		// Overshoot left after release is eased back here. A held item stays stretched.
		if(!isBtnActive && rubberBanding)
		{
			ContractRubberBand();
		}
	}
	
	
	void UpdateBtnPosition()
	{
		transform.position = CalculateNewPos();
		ValidatePosition();
		// A held panel stays stretched; it contracts only after release.
		if (!isBtnActive)
			ContractRubberBand();
	}
	
	/// <summary>
	/// Works in screen pixels. While sliding it advances the previous point by slideVelocity;
	/// otherwise it takes the touch point and records velocity from the previous one. The result is
	/// converted to world space on the item's own plane, and the grab offset is added.
	/// </summary>
	Vector3 CalculateNewPos()
	{
		Vector2 newPos = Vector2.zero;
		if(sliding)
		{
			newPos = previousPos + slideVelocity * Time.deltaTime;
			slideDecayTimer += Time.deltaTime;
			if(slideDecayTimer < SLIDE_DECAY_TIME)
			{
				
				// The lerp factor grows with elapsed time, so the slowdown speeds up. At 0.5 s of
				// a 1 s decay, that frame halves the velocity.
				slideVelocity = Vector2.Lerp(slideVelocity, Vector2.zero, slideDecayTimer/SLIDE_DECAY_TIME);
			}
			else
			{
				sliding = false;
			}
		}
		else
		{
			newPos = uiItem.Touch.position;
			if(Time.deltaTime > 0)
				slideVelocity = (newPos - previousPos)/Time.deltaTime;
		}
		previousPos = newPos;
		
		UnityEngine.Camera cam = tk2dUIManager.Instance.GetUICameraForControl(this.gameObject);
		Vector3 touchPos = cam.ScreenToWorldPoint(new Vector3(newPos.x,newPos.y,  transform.position.z - cam.transform.position.z));
		
		touchPos.z = transform.position.z;
		touchPos += offset;
		
		return touchPos;
	}


	public void Move(Vector3 change)
	{
		transform.position = transform.position + change;

		ValidatePosition();
	}
	
	/// <summary>
	/// Applies rubber banding on x and a hard clamp on y, in local space. Both x branches call the
	/// same RubberBand, which works out which bound was crossed.
	/// </summary>
	void ValidatePosition()
	{
		Vector3 newPos = transform.localPosition;
		if(newPos.x < minPos.x)
		{
			newPos.x = RubberBand(newPos.x, minPos.x, maxPos.x, rubberbandX);
		}
		if(newPos.x > maxPos.x)
		{
			newPos.x = RubberBand(newPos.x, minPos.x, maxPos.x, rubberbandX);
		}
		
		if(newPos.y < minPos.y)
		{
			newPos.y = minPos.y;
		}
		
		if(newPos.y > maxPos.y)
		{
			newPos.y = maxPos.y;
		}
		
		transform.localPosition = newPos;
	}
	
	/// <summary>
	/// An overshoot d past a bound maps to rubberbandX*(1-1/(d/rubberbandX+1)). With rubberbandX
	/// 200 and d 200, this gives 100. The result also sets rubberBanding, which is cleared when
	/// source is in range.
	/// </summary>
	float RubberBand(float source, float min, float max, float rubberBand)
	{
		float diff = min - source;
		if(diff > 0)
		{
			rubberBanding = true;
			float ratio = 1/(diff/rubberbandX + 1);
			float rubberBandValue = min - (1- ratio)*rubberbandX;
			return rubberBandValue;
		}
		diff = source - max;
		if(diff > 0)
		{
			rubberBanding = true;
			float ratio = 1/(diff/rubberbandX + 1);
			float rubberBandValue = max + (1- ratio)*rubberbandX;
		

			return rubberBandValue;
		}

		rubberBanding = false;
		return source;
	}

	void ContractRubberBand()
	{
		Vector3 pos = transform.localPosition;
		// Each call swaps the overshoot for its smaller rubber-banded value and moves toward it by
		// deltaTime*contractSpeed, clamped to 1, so x creeps toward the bound over repeated
		// frames.
		pos.x = Mathf.Lerp(pos.x, RubberBand(pos.x, minPos.x, maxPos.x, rubberbandX), Time.deltaTime * contractSpeed);
		transform.localPosition = pos;
	}

	/// <summary>
	/// OnDisable undoes these subscriptions and also detaches an in-progress drag from the
	/// manager's input update.
	/// </summary>
	void OnEnable()
	{
		uiItem = GetComponent<tk2dUIItem>();
		uiItem.OnUp += OnUp;
		uiItem.OnDown += OnDown;
	}
	
	void OnDisable()
	{
		uiItem.OnUp -= OnUp;
		uiItem.OnDown -= OnDown;
		if(isBtnActive)
		{
			// The unsubscribe is skipped when no manager instance exists.
			if(tk2dUIManager.Instance__NoCreate != null)
				tk2dUIManager.Instance.OnInputUpdate -= UpdateBtnPosition;
			isBtnActive = false;
		}
	}
	
	void OnUp()
	{
		if(isBtnActive) // should always be held down but jsut to be safe 
			tk2dUIManager.Instance.OnInputUpdate -= UpdateBtnPosition;

		// Release hands control to momentum. Update now moves the item using the last
		// slideVelocity, with the decay timer restarted.
		sliding = true;
		slideDecayTimer = 0;
		isBtnActive = false;
	}
	
	void OnDown()
	{
		if(!isBtnActive) // should always be false but jsut to be safe 
			tk2dUIManager.Instance.OnInputUpdate += UpdateBtnPosition;

		sliding = false;
		isBtnActive = true;
		// The offset is cleared first so CalculateNewPos returns the raw touch point. Storing the
		// difference from the current position keeps the item from jumping under the finger.
		offset = Vector3.zero;
		Vector3 newPos = CalculateNewPos();
		offset =  transform.position - newPos;
	}
}
