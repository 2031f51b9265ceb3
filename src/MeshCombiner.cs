/*
 * Holds only settings: a plane mode plus a uv scale and offset, for an object with a MeshFilter
 * and MeshRenderer.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent( typeof( MeshRenderer ) )]
[RequireComponent( typeof( MeshFilter ) )]
public class MeshCombiner : MonoBehaviour
{
	public enum MODE
	{
		XZ,
		YX
	};
	
	public MODE mode;

	public Vector2 uvScale = Vector2.one;
	public Vector2 uvOffset = Vector2.zero;
}
