/*
 * Shows one child of this object at a time and moves on to the next child every 0.3 seconds,
 * wrapping back to the first after the last.
 */
using UnityEngine;
using Hello.Validation;

public class CycleGameObjects : ValidatableMonoBehaviour
{
	const float INTERVAL = 0.3F;

	Transform[] children;
	int current;
	float timer;

	protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pHandler)
	{
		// Children are cached here and only the first is left active, so Cycle and Update depend
		// on validation having run.
		children = transform.GetChildren();

		current = 0;
		if (children.Length <= 0)
		{
			pHandler.Invoke(new ValidationResult(){ message = "Cycle Game Object needs children", source = this });
		}
		else
		{
			children[0].gameObject.SetActive(true);
			for (int i = 1; i < children.Length; i++)
			{
				children[i].gameObject.SetActive(false);
			}
		}
	}

	public void Cycle()
	{
		children[current].gameObject.SetActive(false);
		// With three children, index 2 wraps back to 0.
		current = (current + 1) % children.Length;
		children[current].gameObject.SetActive(true);
	}

	void Update()
	{
		timer += Time.deltaTime;
		if (timer > INTERVAL)
		{
			Cycle();
			// Resetting to zero drops any time past the interval, so the period stretches slightly
			// with the frame length.
			timer = 0f;
		}
	}
}
