using System;
using System.Collections.Generic;
using System.Linq;

public static class ArrayExtensions
{
	public static void ForEach<T>(this T[] pArray, Action<T> pAction)
	{
		for (int i = 0; i < pArray.Length; i++)
		{
			pAction(pArray[i]);
		}
	}

	public static void ForEach<T>(this T[] pArray, Action<T, int> pAction)
	{
		for (int i = 0; i < pArray.Length; i++)
		{
			pAction(pArray[i], i);
		}
	}

	/// <summary>
	/// Replaces every element with pFunc of it, in place, and returns the same array.
	/// </summary>
	public static T[] Map<T>(this T[] pArray, Func<T, T> pFunc)
	{
		for (int i = 0; i < pArray.Length; i++)
		{
			pArray[i] = pFunc(pArray[i]);
		}
		return pArray;
	}

	/// <summary>
	/// Replaces every element with pFunc of it and its index, in place, and returns the same array.
	/// </summary>
	public static T[] Map<T>(this T[] pArray, Func<T, int, T> pFunc)
	{
		for (int i = 0; i < pArray.Length; i++)
		{
			pArray[i] = pFunc(pArray[i], i);
		}
		return pArray;
	}

	/// <summary>
	/// A new array of the matching elements, in order.
	/// </summary>
	public static T[] FindAll<T>(this T[] pArray, Predicate<T> pMatch)
	{
		return Array.FindAll(pArray, pMatch);
	}

	/// <summary>
	/// Sorts in place and returns the same array. Equal elements keep their order.
	/// </summary>
	public static T[] Sort<T>(this T[] pArray, Comparison<T> pComparison)
	{
		pArray.OrderBy(p => p, Comparer<T>.Create(pComparison)).ToArray().CopyTo(pArray, 0);
		return pArray;
	}

	/// <summary>
	/// The element after the first one pIsCurrent accepts. Past the end it wraps to the first
	/// element when pWrap is set; otherwise, and when nothing matches, it gives default(T).
	/// </summary>
	public static T GetNext<T>(this T[] pArray, Func<T, bool> pIsCurrent, bool pWrap)
	{
		for (int i = 0; i < pArray.Length; i++)
		{
			if (pIsCurrent(pArray[i]))
			{
				if (i + 1 < pArray.Length)
				{
					return pArray[i + 1];
				}
				return pWrap ? pArray[0] : default(T);
			}
		}
		return default(T);
	}
}
