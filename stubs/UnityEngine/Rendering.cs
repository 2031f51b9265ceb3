// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FogMode
	{
		Linear = 1,
		ExponentialSquared = 3,
	}

	/// <summary>Scene-wide fog and ambient settings (stored only; nothing is drawn).</summary>
	public static class RenderSettings
	{
		private static bool _fog;
		private static FogMode _fogMode = FogMode.ExponentialSquared;
		private static Color _fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		private static float _fogDensity = 0.01f;
		private static float _fogStartDistance = 0f;
		private static float _fogEndDistance = 300f;

		public static bool fog { get { return _fog; } set { _fog = value; } }
		public static FogMode fogMode { get { return _fogMode; } set { _fogMode = value; } }
		public static Color fogColor { get { return _fogColor; } set { _fogColor = value; } }
		public static float fogDensity { get { return _fogDensity; } set { _fogDensity = value; } }
		public static float fogStartDistance { get { return _fogStartDistance; } set { _fogStartDistance = value; } }
		public static float fogEndDistance { get { return _fogEndDistance; } set { _fogEndDistance = value; } }
	}

	/// <summary>
	/// A shader is a name and the property names it declares. Find(name) gives the same shader for a name each time,
	/// making one on first use; the host can declare properties with Create. Global values are kept by name.
	/// </summary>
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> _byName = new Dictionary<string, Shader>();
		private static readonly Dictionary<string, float> _globalFloats = new Dictionary<string, float>();
		private readonly HashSet<string> _properties = new HashSet<string>();

		private Shader(string pName) { name = pName; }

		public static Shader Find(string pName)
		{
			Shader shader;
			if (!_byName.TryGetValue(pName, out shader) || shader == null)
			{
				shader = new Shader(pName);
				_byName[pName] = shader;
			}
			return shader;
		}

		/// <summary>Host-facing: the shader called pName (see Find), declaring the given material properties.</summary>
		public static Shader Create(string pName, params string[] pPropertyNames)
		{
			Shader shader = Find(pName);
			foreach (string property in pPropertyNames) shader._properties.Add(property);
			return shader;
		}

		internal bool Declares(string pPropertyName) { return _properties.Contains(pPropertyName); }

		public static void SetGlobalFloat(string pPropertyName, float pValue) { _globalFloats[pPropertyName] = pValue; }
		/// <summary>The value last set, or 0.</summary>
		public static float GetGlobalFloat(string pPropertyName)
		{
			float value;
			return _globalFloats.TryGetValue(pPropertyName, out value) ? value : 0f;
		}
	}

	/// <summary>A texture: only its size.</summary>
	public class Texture : Object
	{
		private int _width;
		private int _height;

		protected Texture() { }

		public virtual int width { get { return _width; } set { _width = value; } }
		public virtual int height { get { return _height; } set { _height = value; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int pWidth, int pHeight)
		{
			width = pWidth;
			height = pHeight;
		}
	}

	/// <summary>
	/// A material keeps every value set on it, by property name. HasProperty is true for a property that was set,
	/// that its shader declares (Shader.Create), or for "_Color" and "_MainTex", which every shader here has.
	/// Unset colours read white, unset floats 0, unset textures null, unset offsets (0, 0) and scales (1, 1).
	/// </summary>
	public class Material : Object
	{
		private Shader _shader;
		private Dictionary<string, float> _floats = new Dictionary<string, float>();
		private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();
		/// <summary>The renderer that made this material as its own copy (Renderer.material), if any.</summary>
		internal Renderer _owner;

		public Material(Shader pShader)
		{
			_shader = pShader;
			name = "";
		}
		/// <summary>A copy of pSource: same shader and values.</summary>
		public Material(Material pSource)
		{
			_shader = pSource._shader;
			name = pSource.name;
			CopyPropertiesFromMaterial(pSource);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public bool HasProperty(string pPropertyName)
		{
			return pPropertyName == "_Color" || pPropertyName == "_MainTex"
				|| (_shader != null && _shader.Declares(pPropertyName))
				|| _floats.ContainsKey(pPropertyName) || _colors.ContainsKey(pPropertyName) || _textures.ContainsKey(pPropertyName)
				|| _offsets.ContainsKey(pPropertyName) || _scales.ContainsKey(pPropertyName);
		}

		public void SetFloat(string pPropertyName, float pValue) { _floats[pPropertyName] = pValue; }
		public float GetFloat(string pPropertyName)
		{
			float value;
			return _floats.TryGetValue(pPropertyName, out value) ? value : 0f;
		}
		public void SetColor(string pPropertyName, Color pColor) { _colors[pPropertyName] = pColor; }
		public Color GetColor(string pPropertyName)
		{
			Color value;
			return _colors.TryGetValue(pPropertyName, out value) ? value : Color.white;
		}
		public void SetTexture(string pPropertyName, Texture pTexture) { _textures[pPropertyName] = pTexture; }
		public Texture GetTexture(string pPropertyName)
		{
			Texture value;
			return _textures.TryGetValue(pPropertyName, out value) ? value : null;
		}
		public void SetTextureOffset(string pPropertyName, Vector2 pOffset) { _offsets[pPropertyName] = pOffset; }
		public Vector2 GetTextureOffset(string pPropertyName)
		{
			Vector2 value;
			return _offsets.TryGetValue(pPropertyName, out value) ? value : Vector2.zero;
		}
		public void SetTextureScale(string pPropertyName, Vector2 pScale) { _scales[pPropertyName] = pScale; }
		public Vector2 GetTextureScale(string pPropertyName)
		{
			Vector2 value;
			return _scales.TryGetValue(pPropertyName, out value) ? value : Vector2.one;
		}

		/// <summary>Replaces every value with pSource's (the shader stays).</summary>
		public void CopyPropertiesFromMaterial(Material pSource)
		{
			_floats = new Dictionary<string, float>(pSource._floats);
			_colors = new Dictionary<string, Color>(pSource._colors);
			_textures = new Dictionary<string, Texture>(pSource._textures);
			_offsets = new Dictionary<string, Vector2>(pSource._offsets);
			_scales = new Dictionary<string, Vector2>(pSource._scales);
		}
	}

	/// <summary>
	/// Draws its object with its materials (nothing is drawn here). Like Unity, reading material or materials gives
	/// this renderer its own copies of the shared materials the first time, so changing them leaves other renderers alone.
	/// </summary>
	public class Renderer : Component
	{
		private bool _enabled = true;
		private Material[] _sharedMaterials = new Material[0];

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		public Material sharedMaterial
		{
			get { return _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null; }
			set { SetSlot0(value); }
		}
		/// <summary>A copy of the array; setting replaces the materials.</summary>
		public Material[] sharedMaterials
		{
			get { return (Material[])_sharedMaterials.Clone(); }
			set { _sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		/// <summary>This renderer's own copy of the first material (made on first use); setting does not copy.</summary>
		public Material material
		{
			get
			{
				if (_sharedMaterials.Length == 0 || _sharedMaterials[0] == null) return null;
				Material own = Own(_sharedMaterials[0]);
				if (!ReferenceEquals(own, _sharedMaterials[0])) SetSlot0(own);
				return own;
			}
			set { SetSlot0(value); }
		}

		/// <summary>This renderer's own copies of all its materials (made on first use).</summary>
		public Material[] materials
		{
			get
			{
				Material[] own = new Material[_sharedMaterials.Length];
				for (int i = 0; i < own.Length; i++) own[i] = _sharedMaterials[i] == null ? null : Own(_sharedMaterials[i]);
				_sharedMaterials = (Material[])own.Clone();
				return own;
			}
			set { sharedMaterials = value; }
		}

		private Material Own(Material pMaterial)
		{
			if (ReferenceEquals(pMaterial._owner, this)) return pMaterial;
			Material copy = new Material(pMaterial);
			copy.name = pMaterial.name + " (Instance)";
			copy._owner = this;
			return copy;
		}

		// The array is replaced, never written in place, so a copied renderer never shares a change.
		private void SetSlot0(Material pMaterial)
		{
			Material[] slots = _sharedMaterials.Length > 0 ? (Material[])_sharedMaterials.Clone() : new Material[1];
			slots[0] = pMaterial;
			_sharedMaterials = slots;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>Would hold the mesh a MeshRenderer draws; the stand-in keeps none.</summary>
	public class MeshFilter : Component
	{
	}

	/// <summary>Mesh data kept as given (getters return copies, as in Unity).</summary>
	public class Mesh : Object
	{
		private Vector3[] _vertices = new Vector3[0];
		private Vector3[] _normals = new Vector3[0];
		private Vector2[] _uv = new Vector2[0];
		private Color[] _colors = new Color[0];
		private int[] _triangles = new int[0];
		private bool _dynamic;

		public Mesh() { name = ""; }

		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = Copy(value); } }
		public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = Copy(value); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = Copy(value); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = Copy(value); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = Copy(value); } }
		public int vertexCount { get { return _vertices.Length; } }
		/// <summary>Whether MarkDynamic was called.</summary>
		public bool isDynamic { get { return _dynamic; } }

		private static T[] Copy<T>(T[] pArray) { return pArray == null ? new T[0] : (T[])pArray.Clone(); }

		public void Clear()
		{
			_vertices = new Vector3[0];
			_normals = new Vector3[0];
			_uv = new Vector2[0];
			_colors = new Color[0];
			_triangles = new int[0];
		}
		public void MarkDynamic() { _dynamic = true; }
		/// <summary>Nothing to upload: the data stays readable.</summary>
		public void UploadMeshData(bool pMarkNoLongerReadable) { }

		/// <summary>Nothing to compute: no bounds are kept.</summary>
		public void RecalculateBounds() { }
	}

	public class Light : Behaviour
	{
		private Color _color = Color.white;
		private float _intensity = 1f;

		public Color color { get { return _color; } set { _color = value; } }
		public float intensity { get { return _intensity; } set { _intensity = value; } }
	}

	/// <summary>Editor-only drawing aids: the colour is kept, nothing is drawn.</summary>
	public static class Gizmos
	{
		private static Color _color = Color.white;

		public static Color color { get { return _color; } set { _color = value; } }

		public static void DrawCube(Vector3 pCenter, Vector3 pSize) { }
		public static void DrawSphere(Vector3 pCenter, float pRadius) { }
		public static void DrawWireSphere(Vector3 pCenter, float pRadius) { }
	}
}
