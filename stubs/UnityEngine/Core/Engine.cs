// The engine stand-in's frame loop (no Unity counterpart: Unity runs this itself). It keeps the
// live objects, calls the scripts' Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnDisable and OnDestroy as Unity does, runs coroutines and Invoke, and advances Time. The host
// and the tests call Frame/Run; Reset clears the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float DefaultDeltaTime = 1f / 30f;

		static readonly List<GameObject> gameObjects = new List<GameObject>();

		static readonly HashSet<Component> awoken = new HashSet<Component>();

		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();

		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		static readonly List<Coroutine> coroutines = new List<Coroutine>();

		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>A level was loaded since the last frame: the next sends OnLevelWasLoaded.</summary>
		static bool levelLoaded;

		/// <summary>Called at the end of each frame's FixedUpdate step (physics triggers).</summary>
		public static event Action AfterFixedUpdate;

		class InvokeEntry
		{
			public MonoBehaviour target;

			public string method;

			public float time;

			public float repeat;
		}

		internal static IEnumerable<GameObject> AllGameObjects()
		{
			return gameObjects.Where(go => !go.destroyed).ToArray();
		}

		internal static void Register(GameObject go)
		{
			gameObjects.Add(go);
		}

		/// <summary>Destroys every object and clears all timers; Time starts again at zero.</summary>
		public static void Reset()
		{
			// Root objects, newest first, so the scene's objects go before the services they were made by.
			foreach (GameObject go in Enumerable.Reverse(gameObjects.Where(g => g.transform.parent == null).ToArray()))
			{
				if (!go.destroyed)
				{
					DestroyNow(go);
				}
			}
			gameObjects.Clear();
			awoken.Clear();
			pendingStart.Clear();
			started.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			levelLoaded = false;
			Time.Reset();
		}

		/// <summary>A new level: every root object not kept by DontDestroyOnLoad is destroyed.</summary>
		internal static void UnloadScene()
		{
			levelLoaded = true;
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad)
				{
					DestroyNow(go);
				}
			}
		}

		/// <summary>The end of the run: OnApplicationQuit to every script, as Unity does.</summary>
		public static void Quit()
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour b && !b.destroyed)
					{
						Call(b, "OnApplicationQuit", null, false);
					}
				}
			}
		}

		/// <summary>Runs frames until the given number of seconds of game time have passed.</summary>
		public static void RunFor(float seconds, float deltaTime = DefaultDeltaTime)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end - 1e-5f)
			{
				Frame(Math.Min(deltaTime, end - Time.unscaledTime));
			}
		}

		public static void Run(int frames, float deltaTime = DefaultDeltaTime)
		{
			for (int i = 0; i < frames; i++)
			{
				Frame(deltaTime);
			}
		}

		/// <summary>One frame: Start, FixedUpdate, Update, coroutines and Invoke, LateUpdate, the
		/// end of the frame, then the objects destroyed during it.</summary>
		public static void Frame(float deltaTime = DefaultDeltaTime)
		{
			Time.Advance(deltaTime);
			if (levelLoaded)
			{
				// As Unity, once the new level's objects are awake and before they start.
				levelLoaded = false;
				foreach (GameObject go in AllGameObjects().Where(g => g.activeInHierarchy))
				{
					SendMessage(go, "OnLevelWasLoaded", 0, SendMessageOptions.DontRequireReceiver);
				}
			}
			RunStarts();
			Time.inFixedTimeStep = true;
			CallAll("FixedUpdate");
			Time.inFixedTimeStep = false;
			AfterFixedUpdate?.Invoke();
			CallAll("Update");
			RunInvokes();
			RunCoroutines(c => !(c.waitingFor is WaitForEndOfFrame));
			CallAll("LateUpdate");
			RunCoroutines(c => c.waitingFor is WaitForEndOfFrame);
			RunDestroys();
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] batch = pendingStart.Where(b => b.isActiveAndEnabled || b.destroyed).ToArray();
				if (batch.Length == 0)
				{
					return;
				}
				foreach (MonoBehaviour b in batch)
				{
					// One that an earlier Start of the batch deactivated starts once it is active again.
					if (!b.destroyed && !b.isActiveAndEnabled)
					{
						continue;
					}
					pendingStart.Remove(b);
					if (b.destroyed)
					{
						continue;
					}
					started.Add(b);
					object result = Call(b, "Start", null, false);
					if (result is IEnumerator routine)
					{
						StartCoroutine(b, routine);
					}
				}
			}
		}

		static void CallAll(string method)
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour b && b.enabled && !b.destroyed && started.Contains(b) && go.activeInHierarchy)
					{
						Call(b, method, null, false);
					}
				}
			}
		}

		// ---- lifecycle ----

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(false))
			{
				foreach (Component c in t.gameObject.components.ToArray())
				{
					if (t.gameObject.activeInHierarchy)
					{
						Awaken(c);
					}
				}
			}
		}

		/// <summary>Awake once, then OnEnable when enabled; Start waits for the next frame.</summary>
		internal static void Awaken(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.destroyed)
			{
				awoken.Add(c);
				return;
			}
			if (awoken.Add(c))
			{
				Call(b, "Awake", null, false);
				if (!started.Contains(b))
				{
					pendingStart.Add(b);
				}
			}
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				Call(b, "OnEnable", null, false);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.owner == null || !b.owner.activeInHierarchy || b.destroyed)
			{
				return;
			}
			if (b.enabled)
			{
				if (!awoken.Contains(b))
				{
					Awaken(b);
				}
				else if (b is MonoBehaviour mb)
				{
					Call(mb, "OnEnable", null, false);
				}
			}
			else if (b is MonoBehaviour mb)
			{
				Call(mb, "OnDisable", null, false);
			}
		}

		/// <summary>After a SetActive or a reparenting: OnEnable/Awake for what became active,
		/// OnDisable (and the end of its coroutines) for what became inactive.</summary>
		internal static void HierarchyActivityChanged(GameObject root, bool wasActive)
		{
			if (root.activatePending)
			{
				return;
			}
			bool nowActive = root.activeInHierarchy;
			if (wasActive == nowActive)
			{
				return;
			}
			if (nowActive)
			{
				Activate(root);
				return;
			}
			foreach (Transform t in root.transform.GetComponentsInChildren<Transform>(true))
			{
				if (t != root.transform && !t.gameObject.activeSelf)
				{
					continue;
				}
				foreach (Component c in t.gameObject.components.ToArray())
				{
					if (c is MonoBehaviour b && awoken.Contains(b))
					{
						StopCoroutines(b, x => true);
						if (b.enabled)
						{
							Call(b, "OnDisable", null, false);
						}
					}
				}
			}
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : float.NegativeInfinity));
		}

		static void RunDestroys()
		{
			KeyValuePair<Object, float>[] due = destroyQueue.Where(p => p.Value <= Time.time).ToArray();
			foreach (KeyValuePair<Object, float> pair in due)
			{
				destroyQueue.Remove(pair);
				if (!pair.Key.destroyed)
				{
					DestroyNow(pair.Key);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
				{
					// As in Unity, the whole hierarchy is disabled, parents first, before any of it
					// is destroyed.
					foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(false))
					{
						foreach (Component c in t.gameObject.components.ToArray())
						{
							if (c is MonoBehaviour b && awoken.Contains(b) && b.enabled && !b.destroyed)
							{
								Call(b, "OnDisable", null, false);
							}
						}
					}
				}
				DestroyTree(go);
			}
			else if (obj is Transform t)
			{
				DestroyNow(t.gameObject);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c, c.owner != null && c.owner.activeInHierarchy);
				c.owner?.Detach(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			// The object's own scripts first, while its children still stand.
			foreach (Component c in go.components.ToArray())
			{
				DestroyComponent(c, false);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
			go.destroyed = true;
			go.transform.SetParentRaw(null);
			gameObjects.Remove(go);
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed)
			{
				return;
			}
			if (c is MonoBehaviour b)
			{
				StopCoroutines(b, x => true);
				CancelInvoke(b, null);
				if (awoken.Contains(b))
				{
					if (active && b.enabled)
					{
						Call(b, "OnDisable", null, false);
					}
					Call(b, "OnDestroy", null, false);
				}
				pendingStart.Remove(b);
				started.Remove(b);
			}
			awoken.Remove(c);
			c.destroyed = true;
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + "." + name + "/" + argCount;
			MethodInfo m;
			if (methods.TryGetValue(key, out m))
			{
				return m;
			}
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
			}
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a script's method by name (with its argument when it takes one); an
		/// exception in the script is logged, as Unity does, and the loop goes on.</summary>
		internal static object Call(Component target, string name, object arg, bool rethrow)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 1);
			object[] args = new object[] { arg };
			if (m == null || arg == null && m.GetParameters()[0].ParameterType.IsValueType)
			{
				m = FindMethod(target.GetType(), name, 0);
				args = null;
			}
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				if (rethrow)
				{
					throw e.InnerException;
				}
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed && (FindMethod(c.GetType(), name, 1) != null || FindMethod(c.GetType(), name, 0) != null))
				{
					received = true;
					Call(c, name, value, false);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName == name);
				if (t != null && typeof(Component).IsAssignableFrom(t))
				{
					return t;
				}
			}
			return null;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(x => x.owner == (object)owner && which(x)).ToArray())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitingFor;
			if (w is WaitForSeconds s)
			{
				return Time.time >= s.seconds;
			}
			if (w is Coroutine other)
			{
				return other.done;
			}
			if (w is WWW www)
			{
				return www.isDone;
			}
			if (w is IEnumerator nested)
			{
				return !nested.MoveNext();
			}
			return true;
		}

		static void RunCoroutines(Func<Coroutine, bool> phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && phase(c) && Ready(c))
				{
					Step(c);
				}
			}
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || c.done)
			{
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			object current = c.routine.Current;
			if (current is WaitForSeconds s)
			{
				// Held as the absolute time at which the wait ends.
				current = new WaitForSeconds(Time.time + s.seconds);
			}
			else if (current is IEnumerator nested)
			{
				current = StartCoroutine(c.owner, nested);
			}
			c.waitingFor = current;
		}

		// ---- Invoke ----

		internal static void Invoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.OrderBy(x => x.time).ToArray())
			{
				if (i.time > Time.time || !invokes.Contains(i))
				{
					continue;
				}
				if (i.target.destroyed)
				{
					invokes.Remove(i);
					continue;
				}
				if (i.repeat > 0f)
				{
					i.time += i.repeat;
				}
				else
				{
					invokes.Remove(i);
				}
				if (i.target.gameObject.activeInHierarchy)
				{
					Call(i.target, i.method, null, false);
				}
			}
		}
	}
}
