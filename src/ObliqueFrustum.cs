/*
 * Each frame, in edit mode too, writes the two offsets into the third column of the camera's
 * projection matrix. This shifts the view frustum sideways and vertically without rotating the
 * camera.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ObliqueFrustum : MonoBehaviour
{
	[SerializeField]
	float horizOffset;
	
	[SerializeField]
	float verticalOffset;
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		SetObliqueness( horizOffset, verticalOffset );
	}
	
	private void SetObliqueness( float pHorizOffset, float pVertOffset )
	{
		Matrix4x4 projectionMatrix = camera.projectionMatrix;
		projectionMatrix[0, 2] = pHorizOffset;
		projectionMatrix[1, 2] = pVertOffset;
		camera.projectionMatrix = projectionMatrix;
	}
}
