// Stand-in for the Unity player: the scene's objects, the frames at a fixed step (Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate found by name), coroutines, Invoke, Destroy at the end
// of the frame, and scenes loaded through builders registered by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		/// <summary>Seconds of game time in one frame.</summary>
		public const float Step = 0.02f;

		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float resumeAt;
			public Coroutine handle = new Coroutine();
		}

		class Pending
		{
			public MonoBehaviour owner;
			public Object target;
			public string method;
			public float at;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<Pending> destroys = new List<Pending>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static int loading;
		static string pendingScene;

		/// <summary>The scene builders, by name; their order gives the scene indices.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = builder;
		}
		public static string SceneName(int index) { return sceneOrder[index]; }
		public static string loadedScene { get; private set; }

		/// <summary>Clears every object not kept by DontDestroyOnLoad and builds the named scene.</summary>
		public static void LoadScene(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.m_KeepOnLoad && !go.m_IsAsset) DestroyNow(go);
			loadedScene = name;
			loading++;
			try { builder(); }
			finally { loading--; }
			foreach (GameObject go in objects.ToArray()) if (!go.m_Destroyed) WakeTree(go);
		}
		internal static void RequestScene(string name) { pendingScene = name; }

		/// <summary>Everything made while a scene is built, or under a kept-aside object, is an asset:
		/// never updated nor found, only copied by Instantiate.</summary>
		public static void MakeAsset(GameObject go)
		{
			go.m_IsAsset = true;
			foreach (Transform child in go.transform.m_Children) MakeAsset(child.gameObject);
		}

		/// <summary>Removes every object, routine and pending call: a fresh player for a new run.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			destroys.Clear();
			pendingScene = null;
			loadedScene = null;
			Time.Reset();
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		public static List<GameObject> SceneObjects() { return objects.FindAll(go => !go.m_IsAsset && !go.m_Destroyed); }

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && loading == 0 && !c.gameObject.m_IsAsset && c.gameObject.activeInHierarchy) Wake(b);
		}

		internal static void Instantiated(GameObject copy) { if (loading == 0) WakeTree(copy); }

		internal static void ActiveChanged(GameObject go)
		{
			if (go.m_IsAsset) return;
			if (go.activeInHierarchy)
			{
				if (loading == 0) WakeTree(go);
				return;
			}
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				routines.RemoveAll(r => r.owner == (object)b);
				if (b.m_OnEnableCalled) { b.m_OnEnableCalled = false; Call(b, "OnDisable"); }
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour b = behaviour as MonoBehaviour;
			if (b == null || !b.m_Awoken || !b.gameObject.activeInHierarchy) return;
			if (b.enabled && !b.m_OnEnableCalled) { b.m_OnEnableCalled = true; Call(b, "OnEnable"); }
			else if (!b.enabled && b.m_OnEnableCalled) { b.m_OnEnableCalled = false; Call(b, "OnDisable"); }
		}

		static void WakeTree(GameObject go)
		{
			if (go.m_IsAsset || !go.activeInHierarchy) return;
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>()) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
			{
				b.m_OnEnableCalled = true;
				Call(b, "OnEnable");
			}
		}

		static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (!byName.TryGetValue(name, out m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				byName[name] = m;
			}
			return m;
		}

		/// <summary>Calls a message method with no parameter, if the script has one; one that returns
		/// IEnumerator is started as a coroutine.</summary>
		internal static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return;
			object result;
			// A script's exception leaves Frame at once, with its own stack trace, so the rest of
			// that frame is skipped; Unity logs such an exception and goes on with the other
			// scripts.
			try { result = m.Invoke(b, null); }
			catch (TargetInvocationException e) { throw Rethrow(e); }
			if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
		}

		static Exception Rethrow(TargetInvocationException e)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			return e;
		}

		/// <summary>Runs one frame of the game.</summary>
		public static void Frame()
		{
			Time.Advance();
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToArray())
						if (c is MonoBehaviour && !c.m_Destroyed) live.Add((MonoBehaviour)c);
			foreach (MonoBehaviour b in live) if (!b.m_Awoken) Wake(b);
			foreach (MonoBehaviour b in live)
				if (Runs(b) && !b.m_Started) { b.m_Started = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once a frame here, just before Update, while Unity runs it
			// zero or more times per frame at its own fixed time step.
			foreach (MonoBehaviour b in live) if (Runs(b) && b.m_Started) Call(b, "FixedUpdate");
			Physics.Step();
			foreach (MonoBehaviour b in live) if (Runs(b) && b.m_Started) Call(b, "Update");
			foreach (Routine r in routines.ToArray()) if (routines.Contains(r) && Ready(r)) Advance(r);
			foreach (Pending p in invokes.ToArray())
			{
				if (p.at > Time.time + 1E-4f) continue;
				invokes.Remove(p);
				if (p.owner) Call(p.owner, p.method);
			}
			foreach (MonoBehaviour b in live) if (Runs(b) && b.m_Started) Call(b, "LateUpdate");
			foreach (Pending p in destroys.ToArray())
			{
				if (p.at > Time.time + 1E-4f) continue;
				destroys.Remove(p);
				if (p.target is GameObject) DestroyNow((GameObject)p.target);
				else if (p.target) DestroyComponent((Component)p.target);
			}
			// Prefs are saved after every frame here, while Unity writes them only when
			// PlayerPrefs.Save is called or the application quits.
			PlayerPrefs.Save();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		static bool Runs(MonoBehaviour b) { return !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / Step);
			for (int i = 0; i < frames; i++) Frame();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner) { routines.RemoveAll(r => r.owner == (object)owner); }

		static bool Ready(Routine r)
		{
			if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); return false; }
			if (r.wait is WaitForSeconds) return Time.time + 1E-4f >= r.resumeAt;
			if (r.wait is WWW) return ((WWW)r.wait).isDone;
			if (r.wait is Coroutine) return ((Coroutine)r.wait).m_Done;
			if (r.wait is AsyncOperation) return ((AsyncOperation)r.wait).isDone;
			return true;
		}

		static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				// A coroutine that throws is dropped and its exception leaves Frame, whereas Unity
				// logs it, ends only that coroutine and carries on with the frame.
				try { more = top.MoveNext(); }
				catch { routines.Remove(r); r.handle.m_Done = true; throw; }
				if (!more) { r.stack.Pop(); continue; }
				r.wait = top.Current;
				if (r.wait is IEnumerator) { r.stack.Push((IEnumerator)r.wait); continue; }
				if (r.wait is WaitForSeconds) r.resumeAt = Time.time + ((WaitForSeconds)r.wait).m_Seconds;
				return;
			}
			routines.Remove(r);
			r.handle.m_Done = true;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new Pending { owner = owner, method = method, at = Time.time + time });
		}

		internal static void Destroy(Object obj, float t) { destroys.Add(new Pending { target = obj, at = Time.time + t }); }

		static void DestroyComponent(Component c)
		{
			c.m_Destroyed = true;
			c.gameObject.m_Components.Remove(c);
			routines.RemoveAll(r => r.owner == (object)c);
		}

		static void DestroyNow(GameObject go)
		{
			// Neither OnDisable nor OnDestroy is called when an object or component is removed
			// here, whereas Unity calls them on the scripts it destroys.
			if (go.m_Destroyed) return;
			foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			routines.RemoveAll(r => r.owner != null && r.owner.m_GameObject == go);
			if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
			objects.Remove(go);
		}
	}

	public class WaitForSeconds
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>Game time: each frame lasts PlayerLoop.Step seconds, scaled by timeScale.</summary>
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance()
		{
			// Every frame lasts the same 0.02 seconds times timeScale, however long it takes to
			// run, whereas in Unity deltaTime is the measured length of the last frame.
			deltaTime = PlayerLoop.Step * timeScale;
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset() { time = 0f; deltaTime = 0f; frameCount = 0; timeScale = 1f; }
	}
}
