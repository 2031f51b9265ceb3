// Stand-in for 2D Toolkit's text mesh, written for this project from the way the game's code
// uses it. It is not 2D Toolkit's code: it only keeps the text; nothing is drawn.
using UnityEngine;

/// <summary>
/// A text label. The text is kept as set (null is kept as "").
/// </summary>
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] private string _text = string.Empty;

	public string text
	{
		get { return _text; }
		set { _text = value ?? string.Empty; }
	}
}
