// Stand-in for the Unity engine, written for this project (not Unity's code): the host-facing part,
// which Unity itself does not have (scenes, resources, assets, frames, keys), and the engine's runtime
// state behind it (scene objects, behaviours, coroutines, pending destroys and scene loads).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// What the host (player, tests) drives the engine stand-in with. A frame is frameTime of real time:
	///  1. realtime += frameTime, deltaTime = frameTime * timeScale, time += deltaTime; keys pressed or
	///     released since the last frame apply;
	///  2. Start on every awake, enabled behaviour of an active object that has not started;
	///  3. fixed steps of Time.fixedDeltaTime for the scaled time gathered: FixedUpdate, then physics;
	///  4. Update; 5. coroutines advance; 6. LateUpdate;
	///  7. scene loads asked for in this frame; 8. Destroy()s; 9. key down/up flags clear.
	/// Exceptions thrown by the game's messages and coroutines are logged ("[exception] ...") and counted.
	/// </summary>
	public static class StandIn
	{
		public const float frameTime = 1f / 60f;

		/// <summary>Exceptions thrown by messages and coroutines since the last Reset.</summary>
		public static int exceptionCount;

		/// <summary>Application.Quit was called.</summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>The scene last loaded non-additively.</summary>
		public static string loadedScene { get; internal set; }

		static string _prefsFile;

		/// <summary>
		/// The PlayerPrefs file; by default player.prefs beside the program.
		/// </summary>
		public static string prefsFile
		{
			get { return _prefsFile ?? Path.Combine(AppContext.BaseDirectory, "player.prefs"); }
			set
			{
				_prefsFile = value;
				PlayerPrefs.Forget();
			}
		}

		#region Runtime state
		class SceneLoad
		{
			public string name;
			public bool additive;
			public AsyncOperation operation;
		}

		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

		/// <summary>Live scene objects in creation order (dead ones are dropped at the end of a frame).</summary>
		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<GameObject> _assetObjects = new List<GameObject>();
		internal static readonly List<ScriptableObject> scriptableObjects = new List<ScriptableObject>();
		/// <summary>Behaviours of scene objects in creation order.</summary>
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly List<SceneLoad> _toLoad = new List<SceneLoad>();

		static int _assetDepth;
		static int _deferDepth;
		static readonly List<GameObject> _deferred = new List<GameObject>();

		internal static bool inFixedStep;
		static double _fixedTime;
		static bool _inFrame;

		internal static bool buildingAsset
		{
			get { return _assetDepth > 0; }
		}
		#endregion

		#region Host API
		/// <summary>
		/// pBuilder makes the scene's objects when the scene is loaded. Their Awake/OnEnable run once the
		/// builder has returned (as after a scene is read), in creation order.
		/// </summary>
		public static void RegisterScene(string pName, Action pBuilder)
		{
			_scenes[pName] = pBuilder;
		}

		/// <summary>
		/// Resources.Load(pPath) returns pAsset.
		/// </summary>
		public static void RegisterResource(string pPath, Object pAsset)
		{
			resources[pPath] = pAsset;
		}

		/// <summary>
		/// Every GameObject (and ScriptableObject) made inside pBuild is an asset: no scene, no lifecycle
		/// messages, not found by Find/FindObjectOfType, not destroyed by scene loads. Instantiate of one
		/// gives a live copy.
		/// </summary>
		public static T BuildAsset<T>(Func<T> pBuild) where T : Object
		{
			_assetDepth++;
			try
			{
				return pBuild();
			}
			finally
			{
				_assetDepth--;
			}
		}

		/// <summary>
		/// Runs one frame (see the class summary).
		/// </summary>
		public static void Frame()
		{
			if (_inFrame)
			{
				throw new InvalidOperationException("StandIn.Frame was called inside a frame");
			}
			_inFrame = true;
			try
			{
				Time.BeginFrame();
				Input.BeginFrame();

				foreach (MonoBehaviour b in behaviours.ToArray())
				{
					if (!b._started && b.isRunning)
					{
						b._started = true;
						Messages.Send(b, "Start");
					}
				}

				_fixedTime += Time.deltaTime;
				double step = Time.fixedDeltaTime;
				while (step > 0 && _fixedTime >= step - 1e-9)
				{
					_fixedTime -= step;
					inFixedStep = true;
					try
					{
						SendToRunning("FixedUpdate");
						Physics.Simulate(Time.fixedDeltaTime);
					}
					finally
					{
						inFixedStep = false;
					}
				}

				SendToRunning("Update");
				StepCoroutines();
				SendToRunning("LateUpdate");
				LoadScenes();
				DestroyQueued();
				Input.EndFrame();
			}
			finally
			{
				_inFrame = false;
			}
		}

		/// <summary>
		/// Runs frames until pSeconds of real time have passed.
		/// </summary>
		public static void Run(float pSeconds)
		{
			int frames = (int)Math.Ceiling(pSeconds / frameTime - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
		}

		/// <summary>
		/// The key is held from the next frame on (GetKeyDown in that frame).
		/// </summary>
		public static void PressKey(KeyCode pKey)
		{
			Input.Press(pKey);
		}

		/// <summary>
		/// The key is up from the next frame on (GetKeyUp in that frame); a key pressed since the last
		/// frame is first held for one frame.
		/// </summary>
		public static void ReleaseKey(KeyCode pKey)
		{
			Input.Release(pKey);
		}

		/// <summary>
		/// OnApplicationPause(pPaused) on every behaviour of an active object.
		/// </summary>
		public static void Pause(bool pPaused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b._destroyed && b._awoken && b._gameObject.activeInHierarchy)
				{
					Messages.Send(b, "OnApplicationPause", pPaused);
				}
			}
		}

		/// <summary>
		/// Destroys everything at once (scene objects and assets, without messages), forgets scenes and
		/// resources, and resets time, input, physics contacts, the random seed (0), AudioListener.pause,
		/// quitRequested, exceptionCount and the loaded scene. The PlayerPrefs file is kept but read again
		/// on next use.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects)
			{
				Kill(go);
			}
			foreach (GameObject go in _assetObjects)
			{
				Kill(go);
			}
			foreach (ScriptableObject so in scriptableObjects)
			{
				so._destroyed = true;
			}
			foreach (Coroutine c in coroutines)
			{
				c._done = true;
			}
			sceneObjects.Clear();
			_assetObjects.Clear();
			scriptableObjects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			_toDestroy.Clear();
			_toLoad.Clear();
			_deferred.Clear();
			_scenes.Clear();
			resources.Clear();
			Resources.Reset();
			_assetDepth = 0;
			_deferDepth = 0;
			_fixedTime = 0;
			inFixedStep = false;
			_inFrame = false;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Random.seed = 0;
			AudioListener.pause = false;
			PlayerPrefs.Forget();
			quitRequested = false;
			exceptionCount = 0;
			loadedScene = null;
		}
		#endregion

		#region Frame steps
		static void SendToRunning(string pMessage)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b._started && b.isRunning)
				{
					Messages.Send(b, pMessage);
				}
			}
		}

		/// <summary>
		/// Advances each coroutine that did not advance in this frame and is not waiting; repeats for
		/// those whose wait ended meanwhile. Coroutines of dead or inactive behaviours end.
		/// </summary>
		static void StepCoroutines()
		{
			bool advanced = true;
			while (advanced)
			{
				advanced = false;
				foreach (Coroutine c in coroutines.ToArray())
				{
					if (c._done || c._lastFrame == Time.frameCount)
					{
						continue;
					}
					if (c._owner._destroyed || !c._owner._gameObject.activeInHierarchy)
					{
						c._done = true;
						advanced = true;
					}
					else if (!c.isWaiting)
					{
						c.Step();
						advanced = true;
					}
				}
			}
			coroutines.RemoveAll(c => c._done);
		}

		internal static AsyncOperation QueueLoad(string pName, bool pAdditive)
		{
			var load = new SceneLoad { name = pName, additive = pAdditive, operation = new AsyncOperation() };
			_toLoad.Add(load);
			return load.operation;
		}

		static void LoadScenes()
		{
			SceneLoad[] loads = _toLoad.ToArray();
			_toLoad.Clear();
			foreach (SceneLoad load in loads)
			{
				Action builder;
				if (!_scenes.TryGetValue(load.name, out builder))
				{
					Debug.LogError("Scene '" + load.name + "' can't be loaded: no builder is registered for it");
					load.operation.isDone = true;
					continue;
				}
				if (!load.additive)
				{
					foreach (GameObject go in sceneObjects.ToArray())
					{
						if (!go._destroyed && go.transform._parent == null && !KeptOnLoad(go))
						{
							DestroyNow(go);
						}
					}
					loadedScene = load.name;
				}
				BeginDefer();
				try
				{
					builder();
				}
				finally
				{
					EndDefer();
				}
				load.operation.isDone = true;
			}
		}

		static bool KeptOnLoad(GameObject pObject)
		{
			if (pObject._keepOnLoad)
			{
				return true;
			}
			foreach (Transform child in pObject.transform._children)
			{
				if (KeptOnLoad(child._gameObject))
				{
					return true;
				}
			}
			return false;
		}

		static void DestroyQueued()
		{
			while (_toDestroy.Count > 0)
			{
				Object[] batch = _toDestroy.ToArray();
				_toDestroy.Clear();
				foreach (Object o in batch)
				{
					DestroyNow(o);
				}
			}
			sceneObjects.RemoveAll(go => go._destroyed);
			behaviours.RemoveAll(b => b._destroyed);
			scriptableObjects.RemoveAll(so => so._destroyed);
		}
		#endregion

		#region Object registry and lifecycle
		internal static void Register(GameObject pObject)
		{
			(pObject._asset ? _assetObjects : sceneObjects).Add(pObject);
		}

		internal static void BeginDefer()
		{
			_deferDepth++;
		}

		/// <summary>
		/// Ends a deferral; at the outermost end the objects touched meanwhile get their Awake/OnEnable.
		/// </summary>
		internal static void EndDefer()
		{
			if (--_deferDepth > 0)
			{
				return;
			}
			_deferDepth = 0;
			while (_deferred.Count > 0)
			{
				GameObject[] touched = _deferred.ToArray();
				_deferred.Clear();
				foreach (GameObject go in touched)
				{
					RefreshActivation(go);
				}
			}
		}

		/// <summary>
		/// Brings the lifecycle of every behaviour on pRoot and below in line with the active states;
		/// audio sources on inactive objects stop.
		/// </summary>
		internal static void RefreshActivation(GameObject pRoot)
		{
			if (pRoot._asset || pRoot._destroyed)
			{
				return;
			}
			if (_deferDepth > 0)
			{
				_deferred.Add(pRoot);
				return;
			}
			foreach (Component c in pRoot._components.ToArray())
			{
				var behaviour = c as MonoBehaviour;
				if (behaviour != null && ReferenceEquals(behaviour._gameObject, pRoot))
				{
					behaviour.UpdateState();
				}
				else if (c is AudioSource && !pRoot.activeInHierarchy)
				{
					((AudioSource)c).Stop();
				}
			}
			foreach (Transform child in pRoot.transform._children.ToArray())
			{
				if (!child._destroyed && ReferenceEquals(child._parent, pRoot.transform))
				{
					RefreshActivation(child._gameObject);
				}
			}
		}

		internal static void RefreshBehaviour(MonoBehaviour pBehaviour)
		{
			if (pBehaviour._asset || pBehaviour._destroyed)
			{
				return;
			}
			if (_deferDepth > 0)
			{
				_deferred.Add(pBehaviour._gameObject);
				return;
			}
			pBehaviour.UpdateState();
		}

		internal static void QueueDestroy(Object pObject)
		{
			if (pObject != null && !_toDestroy.Contains(pObject))
			{
				_toDestroy.Add(pObject);
			}
		}

		/// <summary>
		/// Destroys at once: OnDisable, then OnDestroy (for behaviours that were awake), then the
		/// object is dead. A GameObject takes its whole hierarchy; assets can't be destroyed.
		/// </summary>
		internal static void DestroyNow(Object pObject)
		{
			if (pObject == null)
			{
				return;
			}
			if (pObject._asset)
			{
				Debug.LogError("An asset can not be destroyed, only scene objects: " + pObject.name);
				return;
			}
			var go = pObject as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			if (pObject is Transform)
			{
				Debug.LogError("A Transform can't be destroyed; destroy its GameObject " + pObject.name);
				return;
			}
			var component = pObject as Component;
			var behaviour = pObject as MonoBehaviour;
			if (behaviour != null)
			{
				if (behaviour._onEnabled)
				{
					behaviour._onEnabled = false;
					Messages.Send(behaviour, "OnDisable");
				}
				if (behaviour._awoken)
				{
					Messages.Send(behaviour, "OnDestroy");
				}
				behaviour.StopAllCoroutines();
			}
			else if (pObject is ScriptableObject)
			{
				Messages.Send(pObject, "OnDisable");
				Messages.Send(pObject, "OnDestroy");
			}
			pObject._destroyed = true;
			if (component != null)
			{
				component._gameObject._components.Remove(component);
			}
		}

		static void DestroyGameObject(GameObject pObject)
		{
			var tree = new List<GameObject>();
			Collect(pObject, tree);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go._components.ToArray())
				{
					var behaviour = c as MonoBehaviour;
					if (behaviour != null && behaviour._onEnabled && !behaviour._destroyed)
					{
						behaviour._onEnabled = false;
						Messages.Send(behaviour, "OnDisable");
					}
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go._components.ToArray())
				{
					var behaviour = c as MonoBehaviour;
					if (behaviour != null && behaviour._awoken && !behaviour._destroyed)
					{
						Messages.Send(behaviour, "OnDestroy");
					}
				}
			}
			tree.Clear();
			Collect(pObject, tree);
			foreach (GameObject go in tree)
			{
				Kill(go);
			}
			Transform parent = pObject.transform._parent;
			if (parent != null)
			{
				parent._children.Remove(pObject.transform);
			}
		}

		static void Collect(GameObject pObject, List<GameObject> pTree)
		{
			if (pObject._destroyed)
			{
				return;
			}
			pTree.Add(pObject);
			foreach (Transform child in pObject.transform._children)
			{
				Collect(child._gameObject, pTree);
			}
		}

		/// <summary>
		/// Marks the object and its components dead, without messages.
		/// </summary>
		static void Kill(GameObject pObject)
		{
			pObject._destroyed = true;
			foreach (Component c in pObject._components)
			{
				c._destroyed = true;
				var behaviour = c as MonoBehaviour;
				if (behaviour != null)
				{
					behaviour.StopAllCoroutines();
				}
			}
		}
		#endregion
	}
}
