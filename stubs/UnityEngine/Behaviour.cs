// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// Behaviour, MonoBehaviour with its lifecycle state and coroutines, and the messages called by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A component that can be enabled and disabled.
	/// </summary>
	public class Behaviour : Component
	{
		internal bool _enabled = true;

		/// <summary>
		/// Changing it on an active object calls OnEnable or OnDisable.
		/// </summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
				{
					return;
				}
				_enabled = value;
				var behaviour = this as MonoBehaviour;
				if (behaviour != null)
				{
					StandIn.RefreshBehaviour(behaviour);
				}
			}
		}
	}

	/// <summary>
	/// Base of the game's scripts: gets the lifecycle messages by name and runs coroutines.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;
		/// <summary>OnEnable was called and OnDisable not since.</summary>
		internal bool _onEnabled;
		List<Coroutine> _coroutines;

		/// <summary>
		/// Alive, awake, enabled and on an object active in the hierarchy.
		/// </summary>
		internal bool isRunning
		{
			get { return !_destroyed && _awoken && _enabled && _gameObject.activeInHierarchy; }
		}

		/// <summary>
		/// Brings the lifecycle in line with the current state: Awake the first time the object is
		/// active, then OnEnable or OnDisable when the effective enabled state changed. Coroutines stop
		/// when the object is no longer active.
		/// </summary>
		internal void UpdateState()
		{
			if (_destroyed || _asset || _gameObject == null)
			{
				return;
			}
			if (!_awoken && _gameObject.activeInHierarchy)
			{
				_awoken = true;
				Messages.Send(this, "Awake");
			}
			if (_destroyed)
			{
				return;
			}
			bool active = _gameObject.activeInHierarchy;
			bool wanted = _enabled && active;
			if (wanted && !_onEnabled)
			{
				_onEnabled = true;
				Messages.Send(this, "OnEnable");
			}
			else if (!wanted && _onEnabled)
			{
				_onEnabled = false;
				Messages.Send(this, "OnDisable");
			}
			if (!active)
			{
				StopAllCoroutines();
			}
		}

		#region Coroutines
		/// <summary>
		/// Runs pRoutine at once up to its first yield, then once a frame after Update. `yield return null`
		/// waits a frame; a yielded IEnumerator runs to its end first; a yielded Coroutine (or
		/// AsyncOperation) is waited for.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator pRoutine)
		{
			if (pRoutine == null)
			{
				throw new ArgumentNullException("pRoutine");
			}
			var coroutine = new Coroutine(this, pRoutine);
			if (_destroyed || _asset || !_gameObject.activeInHierarchy)
			{
				Debug.LogError("No coroutine runs on " + name + " while its object is inactive");
				coroutine._done = true;
				return coroutine;
			}
			if (_coroutines == null)
			{
				_coroutines = new List<Coroutine>();
			}
			_coroutines.RemoveAll(c => c._done);
			_coroutines.Add(coroutine);
			StandIn.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			if (_coroutines != null)
			{
				foreach (Coroutine c in _coroutines)
				{
					c._done = true;
				}
				_coroutines.Clear();
			}
		}
		#endregion
	}

	/// <summary>
	/// A running coroutine, as StartCoroutine returns it; can be yielded to wait for its end.
	/// </summary>
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour _owner;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		Coroutine _waitFor;
		AsyncOperation _waitOperation;
		internal bool _done;
		/// <summary>The frame in which it last advanced.</summary>
		internal int _lastFrame = -1;

		internal Coroutine(MonoBehaviour pOwner, IEnumerator pRoutine)
		{
			_owner = pOwner;
			_stack.Push(pRoutine);
		}

		internal bool isWaiting
		{
			get { return (_waitFor != null && !_waitFor._done) || (_waitOperation != null && !_waitOperation.isDone); }
		}

		/// <summary>
		/// Advances to the next yield that waits (or to the end). An exception is logged and ends it.
		/// </summary>
		internal void Step()
		{
			_lastFrame = Time.frameCount;
			_waitFor = null;
			_waitOperation = null;
			while (!_done)
			{
				IEnumerator top = _stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					_done = true;
					Messages.Report(e);
					return;
				}
				if (_done)
				{
					return;
				}
				if (!more)
				{
					_stack.Pop();
					_done = _stack.Count == 0;
					continue;
				}
				object yielded = top.Current;
				var nested = yielded as IEnumerator;
				if (nested != null)
				{
					_stack.Push(nested);
					continue;
				}
				var coroutine = yielded as Coroutine;
				if (coroutine != null && !coroutine._done)
				{
					_waitFor = coroutine;
					return;
				}
				var operation = yielded as AsyncOperation;
				if (operation != null && !operation.isDone)
				{
					_waitOperation = operation;
					return;
				}
				if (coroutine == null && operation == null)
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// Messages called by name, as the engine does: a method of any visibility found up the class chain
	/// (up to the engine's base classes), taking no parameter or one. Exceptions are logged and counted.
	/// </summary>
	static class Messages
	{
		const BindingFlags METHODS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly object[] _noArguments = new object[0];

		static MethodInfo Find(Type pType, string pName)
		{
			Dictionary<string, MethodInfo> methods;
			if (!_cache.TryGetValue(pType, out methods))
			{
				methods = new Dictionary<string, MethodInfo>();
				_cache[pType] = methods;
			}
			MethodInfo method;
			if (!methods.TryGetValue(pName, out method))
			{
				for (Type t = pType; method == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(METHODS))
					{
						if (m.Name == pName && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
							&& (method == null || m.GetParameters().Length < method.GetParameters().Length))
						{
							method = m;
						}
					}
				}
				methods[pName] = method;
			}
			return method;
		}

		/// <summary>
		/// Calls pName on pTarget if it has such a method; false when it has none. A returned IEnumerator
		/// (e.g. `IEnumerator Start()`) runs as a coroutine.
		/// </summary>
		internal static bool Send(Object pTarget, string pName, object pArgument = null)
		{
			MethodInfo method = Find(pTarget.GetType(), pName);
			if (method == null)
			{
				return false;
			}
			object result = null;
			try
			{
				result = method.Invoke(pTarget, method.GetParameters().Length == 0 ? _noArguments : new object[] { pArgument });
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Report(e);
			}
			var routine = result as IEnumerator;
			var behaviour = pTarget as MonoBehaviour;
			if (routine != null && behaviour != null && !behaviour._destroyed)
			{
				behaviour.StartCoroutine(routine);
			}
			return true;
		}

		internal static void Report(Exception pException)
		{
			StandIn.exceptionCount++;
			Debug.LogException(pException);
		}
	}
}
