// Stand-in for 2D Toolkit's font asset, written for this project from the way the game's code
// uses it. It is not 2D Toolkit's code: the game only keeps references to fonts.
using UnityEngine;

/// <summary>
/// A font asset; the stand-in holds no glyphs.
/// </summary>
public class tk2dFontData : Object
{
}
