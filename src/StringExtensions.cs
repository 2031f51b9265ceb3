using System;

public static class StringExtensions
{
	/// <summary>
	/// The enum value whose name is exactly pString (case-sensitive); pDefault for null, unknown
	/// names and numbers.
	/// </summary>
	public static T ToEnum<T>(this string pString, T pDefault) where T : struct
	{
		if (string.IsNullOrEmpty(pString) || !Enum.IsDefined(typeof(T), pString))
		{
			return pDefault;
		}
		return (T)Enum.Parse(typeof(T), pString);
	}
}
