// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// Component, the base of everything attached to a GameObject, with its forwards to the object.

namespace UnityEngine
{
	/// <summary>
	/// Something attached to a GameObject. Its name is the object's.
	/// </summary>
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject
		{
			get { return _gameObject; }
		}

		public Transform transform
		{
			get { return _gameObject.transform; }
		}

		internal override string GetName()
		{
			return _gameObject != null ? _gameObject._name : _name;
		}

		internal override void SetName(string pName)
		{
			if (_gameObject != null)
			{
				_gameObject._name = pName;
			}
			else
			{
				_name = pName;
			}
		}

		#region GetComponent family (forwards to the object)
		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		/// <summary>
		/// The first T on this object or below it, depth first, active objects only.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			return _gameObject.GetComponentInChildren<T>();
		}

		/// <summary>
		/// Every T on this object and below it (this object included), active objects only.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			return _gameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool pIncludeInactive)
		{
			return _gameObject.GetComponentsInChildren<T>(pIncludeInactive);
		}
		#endregion

		#region Messages
		public void SendMessage(string pMethodName, SendMessageOptions pOptions)
		{
			_gameObject.SendMessage(pMethodName, null, pOptions);
		}

		public void SendMessage(string pMethodName, object pValue, SendMessageOptions pOptions)
		{
			_gameObject.SendMessage(pMethodName, pValue, pOptions);
		}
		#endregion

		#region Unity 4 shortcuts
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		#endregion
	}
}
