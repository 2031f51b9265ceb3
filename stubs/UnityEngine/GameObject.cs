// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// GameObject, the holder of a Transform and components, with activation and the static Find family.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A named object in the scene (or an asset) carrying a Transform and components.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _keepOnLoad;
		readonly Transform _transform;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string pName)
		{
			_name = pName;
			_asset = StandIn.buildingAsset;
			_transform = new Transform();
			Attach(_transform);
			StandIn.Register(this);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		#region Activation
		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		/// <summary>
		/// True when this object and all its parents are active.
		/// </summary>
		public bool activeInHierarchy
		{
			get
			{
				if (_destroyed)
				{
					return false;
				}
				for (Transform t = _transform; t != null; t = t._parent)
				{
					if (!t._gameObject._activeSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Changes activeSelf; behaviours whose effective state changes get Awake (the first time),
		/// OnEnable or OnDisable, down the hierarchy.
		/// </summary>
		public void SetActive(bool pValue)
		{
			if (_activeSelf == pValue)
			{
				return;
			}
			_activeSelf = pValue;
			StandIn.RefreshActivation(this);
		}
		#endregion

		#region Components
		internal void Attach(Component pComponent)
		{
			pComponent._gameObject = this;
			pComponent._asset = _asset;
			_components.Add(pComponent);
			var behaviour = pComponent as MonoBehaviour;
			if (behaviour != null && !_asset)
			{
				StandIn.behaviours.Add(behaviour);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds the [RequireComponent] types that are missing first. On an active object Awake and OnEnable
		/// run at once; Start comes before the first Update.
		/// </summary>
		public Component AddComponent(Type pType)
		{
			if (_destroyed || pType == null || !typeof(Component).IsAssignableFrom(pType) || pType.IsAbstract || pType == typeof(Transform))
			{
				Debug.LogError("AddComponent: can't add " + pType + " to " + _name);
				return null;
			}
			foreach (RequireComponent require in pType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in require.types)
				{
					if (needed != null && GetComponent(needed) == null)
					{
						AddComponent(needed);
					}
				}
			}
			var component = (Component)Activator.CreateInstance(pType, true);
			Attach(component);
			var behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				StandIn.RefreshBehaviour(behaviour);
			}
			return component;
		}

		/// <summary>
		/// The first component that is a pType (a class, base class or interface), or null.
		/// </summary>
		public Component GetComponent(Type pType)
		{
			foreach (Component c in _components)
			{
				if (!c._destroyed && pType.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components)
			{
				if (!c._destroyed && c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var result = new List<T>();
			AddComponents(result);
			return result.ToArray();
		}

		void AddComponents<T>(List<T> pResult)
		{
			foreach (Component c in _components)
			{
				if (!c._destroyed && c is T)
				{
					pResult.Add((T)(object)c);
				}
			}
		}

		/// <summary>
		/// The first T on this object or below it (depth first), active objects only.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			var found = new List<T>();
			if (activeInHierarchy)
			{
				CollectInChildren(this, found, false, true);
			}
			return found.Count > 0 ? found[0] : default(T);
		}

		/// <summary>
		/// Every T on this object and below it, depth first; inactive objects only when pIncludeInactive.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool pIncludeInactive)
		{
			var found = new List<T>();
			if (pIncludeInactive || activeInHierarchy)
			{
				CollectInChildren(this, found, pIncludeInactive, false);
			}
			return found.ToArray();
		}

		static bool CollectInChildren<T>(GameObject pObject, List<T> pFound, bool pIncludeInactive, bool pFirstOnly)
		{
			pObject.AddComponents(pFound);
			if (pFirstOnly && pFound.Count > 0)
			{
				return true;
			}
			foreach (Transform child in pObject._transform._children)
			{
				GameObject go = child._gameObject;
				if (!go._destroyed && (pIncludeInactive || go._activeSelf) && CollectInChildren(go, pFound, pIncludeInactive, pFirstOnly))
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Messages
		public void SendMessage(string pMethodName)
		{
			SendMessage(pMethodName, null, SendMessageOptions.RequireReceiver);
		}

		/// <summary>
		/// Calls the method named pMethodName (any visibility, no parameter or one) on every behaviour of
		/// this object that has it.
		/// </summary>
		public void SendMessage(string pMethodName, object pValue, SendMessageOptions pOptions)
		{
			bool received = false;
			foreach (Component c in _components.ToArray())
			{
				if (c is MonoBehaviour && !c._destroyed && Messages.Send(c, pMethodName, pValue))
				{
					received = true;
				}
			}
			if (!received && pOptions == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + pMethodName + " has no receiver on " + _name);
			}
		}
		#endregion

		#region Find
		/// <summary>
		/// An active scene object by name, or by path "A/B" (whose first part is a root object).
		/// </summary>
		public static GameObject Find(string pName)
		{
			if (string.IsNullOrEmpty(pName))
			{
				return null;
			}
			bool fromRoot = pName[0] == '/';
			string path = fromRoot ? pName.Substring(1) : pName;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in StandIn.sceneObjects.ToArray())
			{
				if (go._destroyed || go._name != first || ((fromRoot || slash >= 0) && go._transform._parent != null))
				{
					continue;
				}
				GameObject result = go;
				if (slash >= 0)
				{
					Transform t = go._transform.Find(path.Substring(slash + 1));
					result = t == null ? null : t._gameObject;
				}
				if (result != null && result.activeInHierarchy)
				{
					return result;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string pTag)
		{
			GameObject[] found = FindGameObjectsWithTag(pTag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string pTag)
		{
			var result = new List<GameObject>();
			foreach (GameObject go in StandIn.sceneObjects.ToArray())
			{
				if (!go._destroyed && go.tag == pTag && go.activeInHierarchy)
				{
					result.Add(go);
				}
			}
			return result.ToArray();
		}
		#endregion
	}
}
