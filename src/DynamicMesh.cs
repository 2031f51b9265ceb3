/*
 * Builds a Unity Mesh step by step. Callers add vertices and triangle indices through AddVertex
 * and AddIndex, or through the shape helpers AddPolygon, AddQuad, AddCube and AddLine, which all
 * end in those two. Nothing reaches the Mesh until UpdateMesh copies the lists across. The vertex,
 * normal, uv and color lists grow together, one entry per vertex, so a vertex's position in them
 * is the index that triangles refer to. Clear empties both the lists and the Mesh, so a rebuild
 * runs Clear, then the add calls, then UpdateMesh.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Wrapper around Unity's Mesh.cs class to allow for easier editing of a standard mesh
/// </summary>
public class DynamicMesh
{
	/* PUBLIC MEMBERS */
	public Mesh mesh { get; private set; }
	/// <summary>
	/// This is also the index the next added vertex will receive.
	/// </summary>
	public int vertexCount { get { return vertices.Count; } }
	
	/* PRIVATE MEMBERS */
	List<Vector3> vertices;
		List<Vector3> normals;
		List<Vector2> uvs;
		List<int> triangles;
		List<Color> colors;
	
		/* PUBLIC FUNCTIONS */
		public DynamicMesh( Mesh pMesh )
	{
		mesh = pMesh;
		
		vertices = new List<Vector3>();
		normals = new List<Vector3>();
		uvs = new List<Vector2>();
		triangles = new List<int>();
		colors = new List<Color>();
		
		// Tells Unity the mesh will be rewritten often.
		mesh.MarkDynamic();
	}
	
	public void AddVertex( Vector3 vertex, Vector3 normal, Vector2 uv, Color color )
	{
		vertices.Add( vertex );
		normals.Add( normal );
		uvs.Add( uv );
		colors.Add( color );
	}
	
	public void AddIndex( int index )
	{
		triangles.Add( index );
	}

	public void AddPolygon( int numElements, Vector3[] vertices, Vector3[] normals, Vector2[] uv, Color[] colors, int[] indices )
	{
		for ( int i = 0; i < numElements; i ++ )
		{
			AddVertex( vertices[i], normals[i], uv[i], colors[i] ) ;
		}

		// This is the index of the first vertex just added, and it turns polygon-local indices
		// into mesh indices: with 10 vertices before and numElements 4, Count is 14, offset is 10,
		// and local index 2 becomes 12.
		int offset = this.vertices.Count - numElements;

		foreach ( int i in indices )
		{
			AddIndex( offset + i );
		}
	}	
	
	public void AddQuad( Vector3 position, Vector3 up, Vector3 right, Vector3 forward, Vector2[] uv, float scale, Color color )
	{
		float halfScale = 0.5f * scale;
		Vector3 upVector = up * halfScale;
		Vector3 rightVector = right * halfScale;
		Vector3 forwardVector = forward * halfScale;

		// Corners go bottom-left, bottom-right, top-left, top-right, matching uv[0] to uv[3], so
		// uv needs at least four entries.
		AddVertex( position - upVector - rightVector, forwardVector, uv[0], color );
		AddVertex( position - upVector + rightVector, forwardVector, uv[1], color );
		AddVertex( position + upVector - rightVector, forwardVector, uv[2], color );
		AddVertex( position + upVector + rightVector, forwardVector, uv[3], color );
		

		int offset = vertices.Count - 4;

		// Two triangles, (0,1,2) and (2,1,3), share the 1–2 diagonal.
		AddIndex( offset + 0 );
		AddIndex( offset + 1 );
		AddIndex( offset + 2 );
		AddIndex( offset + 2 );
		AddIndex( offset + 1 );
		AddIndex( offset + 3 );
	}

	public void AddCube( Vector3 position, Vector3 up, Vector3 right, Vector3 forward, Vector2[][] uv, float scale, Color color )
	{
		float halfScale = 0.5f * scale;
		Vector3 upVector = up * halfScale;
		Vector3 rightVector = right * halfScale;
		Vector3 forwardVector = forward * halfScale;
		
		// Each face is a quad centred half a scale out along one axis, with its own up, right and
		// forward basis; uv must hold six arrays, used in the order +forward, -forward, +right,
		// -right, +up, -up.
		AddQuad( position + forwardVector, up, right, forward, uv[0], scale, color );
		AddQuad( position - forwardVector, up, -right, forward, uv[1], scale, color );

		AddQuad( position + rightVector, up, -forward, right, uv[2], scale, color );
		AddQuad( position - rightVector, up, forward, -right, uv[3], scale, color );

		AddQuad( position + upVector, forward, -right, up, uv[4], scale, color );
		AddQuad( position - upVector, -forward, -right, -up, uv[5], scale, color );
	}

	public void AddLine( Vector3 start, Vector3 end, Vector3 pNormal, float pWidth )
	{
		Vector3 direction = end - start;
		Vector3 forward = direction.normalized;
		// Half-width vector across the line, at right angles to both its direction and the normal;
		// u runs across the strip (1 on the +right side) and v runs along it (0 at end, 1 at
		// start).
		Vector3 right = Vector3.Cross( forward, pNormal ).normalized * pWidth * 0.5f;
		
		int anchorIndex = vertices.Count;
		
		AddVertex( end + right, pNormal, new Vector2( 1f, 0f ), Color.white );
		AddVertex( start + right, pNormal, new Vector2( 1f, 1f ), Color.white );
		AddVertex( end - right, pNormal, new Vector2( 0f, 0f ), Color.white );
		AddVertex( start - right, pNormal, new Vector2( 0f, 1f ), Color.white );
		
		AddIndex( anchorIndex );
		AddIndex( anchorIndex + 1 );
		AddIndex( anchorIndex + 2 );
		AddIndex( anchorIndex + 2 );
		AddIndex( anchorIndex + 1 );
		AddIndex( anchorIndex + 3 );
	}
	
	public void Clear()
	{
		vertices.Clear();
		normals.Clear();
		uvs.Clear();
		triangles.Clear();
		colors.Clear();
		
		mesh.Clear();
	}
	
	public void UpdateMesh()
	{
		// Vertices are set before triangles because Unity rejects triangle indices beyond the
		// current vertex count.
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.colors = colors.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds();
		
		// Passing false keeps the CPU-side copy, so the mesh stays readable and can be rewritten
		// on the next update.
		mesh.UploadMeshData( false );
	}
}
