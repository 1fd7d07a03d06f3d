// Stand-in for the Unity player's object world (UnityEngine): scenes, message dispatch, destroys, the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		internal sealed class SceneRecord { internal string name; }

		internal static readonly List<GameObject> Objects = new List<GameObject>();   // in creation order
		internal static readonly List<SceneRecord> Scenes = new List<SceneRecord>();  // in load order
		internal static readonly SceneRecord DontDestroyScene = new SceneRecord { name = "DontDestroyOnLoad" };
		internal static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
		internal static List<GameObject> Deferred; // while a scene or a copy is built: its objects wake after
		internal static bool Template;             // while a prefab is loaded: objects stay out of the world
		static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Loads = new List<(string, LoadSceneMode, AsyncOperation)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Messages = new Dictionary<(Type, string, int), MethodInfo>();

		internal static Component Create(Type type, GameObject go)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			return c;
		}

		internal static void Register(GameObject go)
		{
			if (Template) { go.m_Template = true; return; }
			if (Scenes.Count == 0) Scenes.Add(new SceneRecord { name = "Untitled" });
			go.m_Scene = Scenes[Scenes.Count - 1];
			Objects.Add(go);
			if (Deferred != null) Deferred.Add(go); else go.m_Live = true;
		}

		// ---- messages ----

		// The most derived method of that name, public or not, taking at most maxArgs arguments.
		internal static MethodInfo FindMessage(Type type, string name, int maxArgs)
		{
			var key = (type, name, maxArgs);
			if (s_Messages.TryGetValue(key, out var found)) return found;
			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxArgs) { found = m; break; }
			return s_Messages[key] = found;
		}

		internal static object Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		static object Send(Component c, string message)
		{
			var mb = c as MonoBehaviour;
			var m = mb == null ? null : FindMessage(mb.GetType(), message, 0);
			return m == null ? null : Call(mb, m, null);
		}

		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		// ---- activation ----

		internal static void Awaken(Component c)
		{
			if (c.m_Awoken || c.m_Destroyed || !c.m_GameObject.m_Live || !c.m_GameObject.activeInHierarchy) return;
			c.m_Awoken = true;
			Send(c, "Awake");
			if (c is Behaviour b) Refresh(b);
		}

		// Sends OnEnable/OnDisable when a behaviour starts or stops running (enabled on an active object).
		internal static void Refresh(Behaviour b)
		{
			var go = b.m_GameObject;
			bool run = b.m_Awoken && !b.m_Destroyed && b.m_Enabled && go.m_Live && go.activeInHierarchy;
			if (run == b.m_Running) return;
			b.m_Running = run;
			Send(b, run ? "OnEnable" : "OnDisable");
		}

		static void Sync(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray())
			{
				if (!c.m_Awoken) Awaken(c);
				else if (c is Behaviour b) Refresh(b);
			}
		}

		// After SetActive: Awake/OnEnable or OnDisable below it; deactivating stops coroutines.
		internal static void Activate(GameObject go)
		{
			var all = new List<GameObject>();
			CollectAll(go, all);
			foreach (var g in all)
			{
				if (g.m_Destroyed) continue;
				Sync(g);
				if (!g.activeInHierarchy) foreach (var c in g.m_Components) if (c is MonoBehaviour mb) Coroutines.Stop(mb, null, null);
			}
		}

		internal static void Wake(List<GameObject> made)
		{
			foreach (var g in made) g.m_Live = true;
			foreach (var g in made) foreach (var c in g.m_Components.ToArray()) Awaken(c);
		}

		static void CollectAll(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			for (int i = 0; i < go.transform.childCount; i++) CollectAll(go.transform.GetChild(i).gameObject, list);
		}

		static void CollectActive(GameObject go, List<GameObject> list)
		{
			if (!go.m_ActiveSelf) return;
			list.Add(go);
			for (int i = 0; i < go.transform.childCount; i++) CollectActive(go.transform.GetChild(i).gameObject, list);
		}

		internal static List<GameObject> ActiveObjects()
		{
			var list = new List<GameObject>();
			var scenes = new List<SceneRecord>(Scenes) { DontDestroyScene };
			foreach (var s in scenes)
				foreach (var g in Objects)
					if (g.m_Scene == s && (object)g.transform.parent == null) CollectActive(g, list);
			return list;
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var g in ActiveObjects()) foreach (var c in g.m_Components) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		// ---- destroying ----

		internal static void DestroyLater(Object obj, float delay)
		{
			if ((object)obj != null) s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, delay)));
		}

		static void RunDestroys()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				var due = s_Destroys.FindAll(d => d.Value <= Time.s_Time + 1e-6);
				if (due.Count == 0) return;
				s_Destroys.RemoveAll(d => d.Value <= Time.s_Time + 1e-6);
				foreach (var d in due) DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				var all = new List<GameObject>();
				CollectAll(go, all);
				foreach (var g in all) foreach (var c in g.m_Components.ToArray()) Stop(c);
				foreach (var g in all) foreach (var c in g.m_Components.ToArray()) if (c.m_Awoken) Send(c, "OnDestroy");
				if (go.m_Destroyed) return;
				if ((object)go.transform.parent != null) go.transform.SetParent(null, false);
				foreach (var g in all)
				{
					g.m_Destroyed = true;
					foreach (var c in g.m_Components) c.m_Destroyed = true;
				}
				Objects.RemoveAll(g => g.m_Destroyed);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead."); return; }
				Stop(c);
				if (c.m_Awoken) Send(c, "OnDestroy");
				c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else obj.m_Destroyed = true;
		}

		static void Stop(Component c)
		{
			if (c is Behaviour b && b.m_Running) { b.m_Running = false; Send(b, "OnDisable"); }
			if (c is MonoBehaviour mb) Coroutines.Stop(mb, null, null);
		}

		static void DestroyRoots(Predicate<SceneRecord> which)
		{
			foreach (var g in Objects.ToArray())
				if (!g.m_Destroyed && (object)g.transform.parent == null && which(g.m_Scene)) DestroyNow(g);
		}

		// ---- scenes ----

		internal static bool CanLoad(string name)
		{
			if (name != null && Builders.ContainsKey(name)) return true;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			return false;
		}

		internal static void QueueLoad(string name, LoadSceneMode mode, AsyncOperation op) { s_Loads.Add((name, mode, op)); }

		// Pending loads: an async one reaches 0.9 and waits there until allowSceneActivation.
		internal static void RunLoads()
		{
			var work = s_Loads.ToArray();
			s_Loads.Clear();
			var held = new List<(string, LoadSceneMode, AsyncOperation)>();
			foreach (var load in work)
			{
				if (load.op != null)
				{
					// Progress jumps straight to 0.9 within one frame, while Unity raises it as
					// loading proceeds. A held load here does not stall the loads queued after it;
					// in Unity, an async load waiting on allowSceneActivation holds back later
					// async operations.
					load.op.progress = Math.Max(load.op.progress, 0.9f);
					if (!load.op.allowSceneActivation) { held.Add(load); continue; }
				}
				Build(load.name, load.mode);
				if (load.op != null) { load.op.progress = 1f; load.op.isDone = true; }
			}
			s_Loads.InsertRange(0, held);
		}

		/// <summary>
		/// A scene's objects come from running the Action registered under its name in Builders,
		/// not from saved scene data as in Unity.
		/// </summary>
		static void Build(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				DestroyRoots(s => s != DontDestroyScene);
				Scenes.Clear();
			}
			Scenes.Add(new SceneRecord { name = name });
			var made = new List<GameObject>();
			var outer = Deferred;
			Deferred = made;
			try { Builders[name](); }
			catch (Exception e) { Debug.LogException(e); }
			finally { Deferred = outer; }
			Wake(made);
		}

		/// <summary>
		/// Unloading the only loaded scene is allowed here and leaves no scene at all. Unity
		/// refuses to unload the last loaded scene.
		/// </summary>
		internal static bool Unload(string name)
		{
			var rec = Scenes.FindLast(s => s.name == name);
			if (rec == null) return false;
			DestroyRoots(s => s == rec);
			Scenes.Remove(rec);
			return true;
		}

		// ---- frames ----

		internal static void Frame()
		{
			// Frame itself sends only Start, Update and LateUpdate. Unity's player loop also runs
			// fixed-timestep FixedUpdate calls and rendering each frame.
			Time.Advance();
			Guard(Input.BeginFrame);
			Guard(EventSystem.ProcessFrame);
			foreach (var g in Objects.ToArray()) if (g.m_Live && !g.m_Destroyed) Sync(g);
			foreach (var mb in Behaviours())
				if (mb.m_Running && !mb.m_Started)
				{
					mb.m_Started = true;
					var m = FindMessage(mb.GetType(), "Start", 0);
					if (m != null && Call(mb, m, null) is IEnumerator routine && mb.m_Running) mb.StartCoroutine(routine);
				}
			foreach (var mb in Behaviours()) if (mb.m_Started && mb.m_Running) Send(mb, "Update");
			Player.RaiseFrameUpdate();
			Coroutines.Run(false);
			foreach (var mb in Behaviours()) if (mb.m_Started && mb.m_Running) Send(mb, "LateUpdate");
			Coroutines.Run(true);
			RunDestroys();
			RunLoads();
			Guard(Input.EndFrame);
		}

		internal static void Reset()
		{
			DestroyRoots(s => true);
			Objects.Clear();
			Scenes.Clear();
			s_Loads.Clear();
			s_Destroys.Clear();
			Coroutines.Clear();
			Deferred = null;
			Template = false;
			Resources.Clear();
			PlayerPrefs.Clear();
			Time.Reset();
		}
	}
}
