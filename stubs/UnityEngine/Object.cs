// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// UnityEngine.Object, the base of everything the engine owns, with Instantiate (a reflection clone),
// Destroy and the Find family.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Base of the engine's objects. A destroyed object compares equal to null and converts to false.
	/// </summary>
	public class Object
	{
		internal string _name = string.Empty;
		internal bool _destroyed;
		/// <summary>Made inside StandIn.BuildAsset (or on such an object): no scene, no lifecycle.</summary>
		internal bool _asset;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return _name;
		}

		internal virtual void SetName(string pName)
		{
			_name = pName;
		}

		public override string ToString()
		{
			return _destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		#region Null semantics
		static bool IsNull(Object pObject)
		{
			return ReferenceEquals(pObject, null) || pObject._destroyed;
		}

		public static bool operator ==(Object pA, Object pB)
		{
			bool aNull = IsNull(pA);
			bool bNull = IsNull(pB);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(pA, pB);
		}

		public static bool operator !=(Object pA, Object pB)
		{
			return !(pA == pB);
		}

		public static implicit operator bool(Object pExists)
		{
			return !IsNull(pExists);
		}
		#endregion

		#region Instantiate and destroy
		/// <summary>
		/// A copy of pOriginal. For a GameObject or Component the whole hierarchy is cloned (a live scene
		/// object, even when pOriginal is an asset) and the clone's Awake/OnEnable run once it is complete.
		/// </summary>
		public static Object Instantiate(Object pOriginal)
		{
			return ObjectCloner.Clone(pOriginal, false, Vector3.zero, Quaternion.identity);
		}

		/// <summary>
		/// Destroys pObject at the end of the frame. A GameObject takes its children with it; a component
		/// is removed from its object alone.
		/// </summary>
		public static void Destroy(Object pObject)
		{
			StandIn.QueueDestroy(pObject);
		}

		/// <summary>
		/// Keeps the object's root when a scene is loaded non-additively.
		/// </summary>
		public static void DontDestroyOnLoad(Object pTarget)
		{
			GameObject go = pTarget as GameObject;
			Component component = pTarget as Component;
			if (component != null)
			{
				go = component._gameObject;
			}
			if (go != null)
			{
				go._keepOnLoad = true;
			}
		}
		#endregion

		#region Find
		/// <summary>
		/// The first object of pType among the active live scene objects (GameObjects, their components,
		/// and live ScriptableObjects), or null.
		/// </summary>
		public static Object FindObjectOfType(Type pType)
		{
			foreach (Object found in FindAll(pType))
			{
				return found;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>
		/// Every active live scene object of pType, in an array whose element type is pType.
		/// </summary>
		public static Object[] FindObjectsOfType(Type pType)
		{
			var found = new List<Object>(FindAll(pType));
			var result = (Object[])Array.CreateInstance(pType, found.Count);
			found.CopyTo(result);
			return result;
		}

		static IEnumerable<Object> FindAll(Type pType)
		{
			if (pType == null || !typeof(Object).IsAssignableFrom(pType))
			{
				throw new ArgumentException("FindObjectsOfType needs an engine object type, not " + pType);
			}
			bool gameObjects = pType.IsAssignableFrom(typeof(GameObject));
			bool components = typeof(Component).IsAssignableFrom(pType) || pType.IsAssignableFrom(typeof(Component));
			if (gameObjects || components)
			{
				foreach (GameObject go in StandIn.sceneObjects.ToArray())
				{
					if (go._destroyed || !go.activeInHierarchy)
					{
						continue;
					}
					if (gameObjects)
					{
						yield return go;
					}
					if (components)
					{
						foreach (Component c in go._components.ToArray())
						{
							if (!c._destroyed && pType.IsInstanceOfType(c))
							{
								yield return c;
							}
						}
					}
				}
			}
			if (pType.IsAssignableFrom(typeof(ScriptableObject)) || typeof(ScriptableObject).IsAssignableFrom(pType))
			{
				foreach (ScriptableObject so in StandIn.scriptableObjects.ToArray())
				{
					if (!so._destroyed && !so._asset && pType.IsInstanceOfType(so))
					{
						yield return so;
					}
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Instantiate's copy by reflection. Every instance field below the engine's own base classes is
	/// copied: engine objects inside the cloned hierarchy are remapped to their clones (others kept);
	/// arrays, List, Dictionary and [Serializable] plain objects are deep-copied (remapping inside them);
	/// strings, value types and delegates are copied as they are. Fields marked [NonSerialized] and other
	/// plain objects (which Unity does not serialize) keep the value the clone's constructor gave them.
	/// </summary>
	static class ObjectCloner
	{
		const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object pOriginal, bool pPlace, Vector3 pPosition, Quaternion pRotation)
		{
			if (pOriginal == null)
			{
				throw new ArgumentException("Instantiate was given null instead of an object to copy");
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var component = pOriginal as Component;
			GameObject source = component != null ? component._gameObject : pOriginal as GameObject;

			if (source == null)
			{
				var copy = (Object)CreateInstance(pOriginal.GetType());
				map[pOriginal] = copy;
				CopyFields(pOriginal, copy, map);
				copy._name = pOriginal.name + "(Clone)";
				var so = copy as ScriptableObject;
				if (so != null && !so._asset)
				{
					Messages.Send(so, "Awake");
					Messages.Send(so, "OnEnable");
				}
				return copy;
			}

			GameObject root;
			StandIn.BeginDefer();
			try
			{
				var pairs = new List<KeyValuePair<Component, Component>>();
				root = CloneTree(source, null, map, pairs);
				root._name = source.name + "(Clone)";
				Transform t = root.transform;
				t._localPosition = pPlace ? pPosition : source.transform.position;
				t._localRotation = pPlace ? pRotation : source.transform.rotation;
				foreach (var pair in pairs)
				{
					CopyFields(pair.Key, pair.Value, map);
					var behaviour = pair.Key as Behaviour;
					if (behaviour != null)
					{
						((Behaviour)pair.Value)._enabled = behaviour._enabled;
					}
				}
				StandIn.RefreshActivation(root);
			}
			finally
			{
				StandIn.EndDefer();
			}
			return component != null ? (Object)map[component] : root;
		}

		static GameObject CloneTree(GameObject pSource, Transform pParent, Dictionary<object, object> pMap, List<KeyValuePair<Component, Component>> pPairs)
		{
			var go = new GameObject(pSource._name);
			go._activeSelf = pSource._activeSelf;
			go.tag = pSource.tag;
			go.layer = pSource.layer;
			pMap[pSource] = go;

			Transform from = pSource.transform;
			Transform to = go.transform;
			pMap[from] = to;
			to._localPosition = from._localPosition;
			to._localRotation = from._localRotation;
			to._localScale = from._localScale;
			if (pParent != null)
			{
				to._parent = pParent;
				pParent._children.Add(to);
			}

			foreach (Component c in pSource._components)
			{
				if (c is Transform || c._destroyed)
				{
					continue;
				}
				var copy = (Component)CreateInstance(c.GetType());
				go.Attach(copy);
				pMap[c] = copy;
				pPairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in from._children)
			{
				if (!child._destroyed)
				{
					CloneTree(child._gameObject, to, pMap, pPairs);
				}
			}
			return go;
		}

		static bool IsEngineBase(Type pType)
		{
			return pType == typeof(object) || pType == typeof(Object) || pType == typeof(Component) || pType == typeof(Behaviour)
				|| pType == typeof(MonoBehaviour) || pType == typeof(ScriptableObject) || pType == typeof(Transform) || pType == typeof(GameObject);
		}

		static FieldInfo[] Fields(Type pType)
		{
			FieldInfo[] fields;
			if (!_fields.TryGetValue(pType, out fields))
			{
				var list = new List<FieldInfo>();
				foreach (FieldInfo f in pType.GetFields(FIELDS))
				{
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsLiteral)
					{
						list.Add(f);
					}
				}
				fields = list.ToArray();
				_fields[pType] = fields;
			}
			return fields;
		}

		static void CopyFields(object pFrom, object pTo, Dictionary<object, object> pMap)
		{
			for (Type t = pFrom.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in Fields(t))
				{
					object copy;
					if (TryCopy(f.GetValue(pFrom), f.FieldType, pMap, out copy))
					{
						f.SetValue(pTo, copy);
					}
				}
			}
		}

		/// <summary>
		/// The value a clone gets for pValue; false when the clone keeps its own (constructor) value.
		/// </summary>
		static bool TryCopy(object pValue, Type pDeclared, Dictionary<object, object> pMap, out object pCopy)
		{
			pCopy = pValue;
			if (pValue == null)
			{
				return !KeepsOwnValue(pDeclared);
			}
			object mapped;
			var engineObject = pValue as Object;
			if (engineObject != null)
			{
				if (pMap.TryGetValue(engineObject, out mapped))
				{
					pCopy = mapped;
				}
				return true;
			}
			Type type = pValue.GetType();
			if (type.IsValueType || pValue is string || pValue is Delegate || pValue is Type)
			{
				return true;
			}
			if (pMap.TryGetValue(pValue, out mapped))
			{
				pCopy = mapped;
				return true;
			}
			var array = pValue as Array;
			if (array != null)
			{
				pCopy = CopyArray(array, pMap);
				return true;
			}
			if (IsCopiedCollection(type))
			{
				pCopy = CopyCollection(pValue, type, pMap);
				return true;
			}
			if (IsPlainSerializable(type))
			{
				object copy = CreateInstance(type);
				pMap[pValue] = copy;
				CopyFields(pValue, copy, pMap);
				pCopy = copy;
				return true;
			}
			return false;
		}

		static bool KeepsOwnValue(Type pDeclared)
		{
			return pDeclared.IsClass && !pDeclared.IsArray && pDeclared != typeof(string) && pDeclared != typeof(object)
				&& !typeof(Delegate).IsAssignableFrom(pDeclared) && !typeof(Object).IsAssignableFrom(pDeclared)
				&& !IsCopiedCollection(pDeclared) && !IsPlainSerializable(pDeclared);
		}

		static bool IsCopiedCollection(Type pType)
		{
			if (!pType.IsGenericType)
			{
				return false;
			}
			Type definition = pType.GetGenericTypeDefinition();
			return definition == typeof(List<>) || definition == typeof(Dictionary<,>);
		}

		/// <summary>
		/// A [Serializable] class of the game, or a plain class of this engine stand-in (curves, states).
		/// </summary>
		static bool IsPlainSerializable(Type pType)
		{
			if (!pType.IsClass || pType.IsAbstract || typeof(Object).IsAssignableFrom(pType) || typeof(Delegate).IsAssignableFrom(pType))
			{
				return false;
			}
			if (pType.Assembly == typeof(Object).Assembly && pType.Namespace == "UnityEngine")
			{
				return pType != typeof(Coroutine) && pType != typeof(AsyncOperation);
			}
			return pType.IsDefined(typeof(SerializableAttribute), false) && pType.Assembly != typeof(object).Assembly;
		}

		static Array CopyArray(Array pArray, Dictionary<object, object> pMap)
		{
			Type element = pArray.GetType().GetElementType();
			if (pArray.Rank != 1 || element.IsValueType || element == typeof(string))
			{
				var clone = (Array)pArray.Clone();
				pMap[pArray] = clone;
				return clone;
			}
			Array copy = Array.CreateInstance(element, pArray.Length);
			pMap[pArray] = copy;
			for (int i = 0; i < pArray.Length; i++)
			{
				object value = pArray.GetValue(i);
				object item;
				copy.SetValue(TryCopy(value, element, pMap, out item) ? item : value, i);
			}
			return copy;
		}

		static object CopyCollection(object pCollection, Type pType, Dictionary<object, object> pMap)
		{
			object copy = Activator.CreateInstance(pType);
			pMap[pCollection] = copy;
			Type[] arguments = pType.GetGenericArguments();
			var list = pCollection as IList;
			if (list != null)
			{
				var target = (IList)copy;
				foreach (object value in list)
				{
					object item;
					target.Add(TryCopy(value, arguments[0], pMap, out item) ? item : value);
				}
				return copy;
			}
			var dictionary = (IDictionary)pCollection;
			var targetDictionary = (IDictionary)copy;
			foreach (DictionaryEntry entry in dictionary)
			{
				object key, value;
				key = TryCopy(entry.Key, arguments[0], pMap, out key) ? key : entry.Key;
				value = TryCopy(entry.Value, arguments[1], pMap, out value) ? value : entry.Value;
				targetDictionary[key] = value;
			}
			return copy;
		}

		static object CreateInstance(Type pType)
		{
			if (pType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(pType, true);
			}
			return RuntimeHelpers.GetUninitializedObject(pType);
		}
	}
}
