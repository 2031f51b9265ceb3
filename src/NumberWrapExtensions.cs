/*
 * Wraps a number into the range [minValue, maxValue). For example, 7.Wrap(0, 5) gives 2, and
 * -1.Wrap(0, 5) gives 4.
 */
using UnityEngine;

public static class NumberWrapExtensions
{

	public static float Wrap(this float value, float minValue, float maxValue)
	{
		float delta = maxValue - minValue;
		float c = value - minValue;
		c -= delta * (int)(c/delta);
		if (c < 0f)
		{
			c += delta;
		}
		return c + minValue;
	}

	public static int Wrap(this int value, int minValue, int maxValue)
	{
		int delta = maxValue - minValue;
		int c = value - minValue;
		c -= delta * (c/delta);
		if (c < 0)
		{
			c += delta;
		}
		return c + minValue;
	}
}
