// Stand-in for 2D Toolkit's UI touch, written for this project from the way the game's code uses
// it. It is not 2D Toolkit's code.
using UnityEngine;

/// <summary>
/// The state of the touch (or mouse) that holds a tk2dUIItem.
/// </summary>
public struct tk2dUITouch
{
	/// <summary>
	/// The screen position in pixels.
	/// </summary>
	public Vector2 position { get; set; }

	public tk2dUITouch(Vector2 pPosition)
	{
		position = pPosition;
	}
}
