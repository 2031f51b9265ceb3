/*
 * Copies five curve parameters into global shader properties every Update; ExecuteInEditMode lets
 * inspector edits reach shaders in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HurleySettings : MonoBehaviour
{
	public float	leftRight;
	public float	upDown;
	public float	frequency;
	public float	offset;
	public float	zFactor;

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		Shader.SetGlobalFloat("_HurleyUpDown", upDown);
		Shader.SetGlobalFloat("_HurleyLeftRight", leftRight);
		Shader.SetGlobalFloat("_HurleyCurveOffset", offset);
		Shader.SetGlobalFloat("_HurleyCurveFrequency", frequency);
		Shader.SetGlobalFloat("_HurleyZFactor", zFactor);
	}
}
