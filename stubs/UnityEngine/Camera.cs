// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A camera on a 1280x720 screen. It looks along its transform's forward; view space has the camera looking
	/// down -z and the projection is OpenGL-style, so viewport (0,0) is bottom left, (1,1) top right, and a point's
	/// viewport z is its distance in front of the camera. All conversions go through projectionMatrix, so a
	/// projection set by a script (e.g. an oblique frustum) is honoured.
	/// </summary>
	public class Camera : Behaviour
	{
		/// <summary>The stand-in's screen size in pixels.</summary>
		public const int ScreenWidth = 1280;
		public const int ScreenHeight = 720;

		private float _fieldOfView = 60f;
		private float _aspect = (float)ScreenWidth / ScreenHeight;
		private bool _aspectSet;
		private float _nearClipPlane = 0.3f;
		private float _farClipPlane = 1000f;
		private bool _orthographic;
		private float _orthographicSize = 5f;
		private Matrix4x4 _projectionMatrix;
		private bool _projectionSet;

		/// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Object found in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera camera = found as Camera;
					if (camera != null && camera.enabled && camera.gameObject.tag == "MainCamera") return camera;
				}
				return null;
			}
		}

		#region Settings
		/// <summary>Vertical field of view in degrees.</summary>
		public float fieldOfView { get { return _fieldOfView; } set { _fieldOfView = value; } }
		/// <summary>Width / height; the screen's (16:9) until set.</summary>
		public float aspect
		{
			get { return _aspectSet ? _aspect : (float)pixelWidth / pixelHeight; }
			set { _aspect = value; _aspectSet = true; }
		}
		public bool orthographic { get { return _orthographic; } set { _orthographic = value; } }
		/// <summary>Half the view's height in world units when orthographic.</summary>
		public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }
		public int pixelWidth { get { return ScreenWidth; } }
		public int pixelHeight { get { return ScreenHeight; } }

		/// <summary>The matrix set by a script, else the one made from the settings above.</summary>
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (_projectionSet) return _projectionMatrix;
				if (_orthographic)
				{
					float halfWidth = _orthographicSize * aspect;
					return Matrix4x4.Ortho(-halfWidth, halfWidth, -_orthographicSize, _orthographicSize, _nearClipPlane, _farClipPlane);
				}
				return Matrix4x4.Perspective(_fieldOfView, aspect, _nearClipPlane, _farClipPlane);
			}
			set
			{
				_projectionMatrix = value;
				_projectionSet = true;
			}
		}

		/// <summary>World to view space (camera looking down -z).</summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}
		public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }
		#endregion

		#region Conversions
		/// <summary>The world point at viewport (x, y) that lies pPosition.z in front of the camera.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 pPosition)
		{
			Matrix4x4 inverse = projectionMatrix.inverse;
			float x = pPosition.x * 2f - 1f, y = pPosition.y * 2f - 1f;
			Vector3 near = inverse.MultiplyPoint(new Vector3(x, y, -1f));
			Vector3 far = inverse.MultiplyPoint(new Vector3(x, y, 1f));
			float span = far.z - near.z;
			float t = span == 0f ? 0f : (-pPosition.z - near.z) / span;
			Vector3 view = near + (far - near) * t;
			return cameraToWorldMatrix.MultiplyPoint3x4(view);
		}

		/// <summary>Viewport x, y of a world point, and its distance in front of the camera as z.</summary>
		public Vector3 WorldToViewportPoint(Vector3 pPosition)
		{
			Vector3 view = worldToCameraMatrix.MultiplyPoint3x4(pPosition);
			Matrix4x4 p = projectionMatrix;
			float cx = p.m00 * view.x + p.m01 * view.y + p.m02 * view.z + p.m03;
			float cy = p.m10 * view.x + p.m11 * view.y + p.m12 * view.z + p.m13;
			float cw = p.m30 * view.x + p.m31 * view.y + p.m32 * view.z + p.m33;
			if (cw == 0f) cw = 1f;
			return new Vector3((cx / cw + 1f) * 0.5f, (cy / cw + 1f) * 0.5f, -view.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 pPosition) { return new Vector3(pPosition.x / pixelWidth, pPosition.y / pixelHeight, pPosition.z); }
		public Vector3 ViewportToScreenPoint(Vector3 pPosition) { return new Vector3(pPosition.x * pixelWidth, pPosition.y * pixelHeight, pPosition.z); }
		/// <summary>Screen pixels (0,0 bottom left) with z in world units in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 pPosition) { return ViewportToWorldPoint(ScreenToViewportPoint(pPosition)); }
		public Vector3 WorldToScreenPoint(Vector3 pPosition) { return ViewportToScreenPoint(WorldToViewportPoint(pPosition)); }
		#endregion
	}
}
