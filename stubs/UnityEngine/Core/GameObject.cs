// Stand-in for Unity's GameObject (UnityEngine): components, activation, scene membership, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Live;      // lifecycle running: Awake/OnEnable are sent
		internal bool m_Template;  // a loaded prefab: in no scene, never awake
		internal Lifecycle.SceneRecord m_Scene;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
		{
			foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}
		internal GameObject(string name, bool rect)
		{
			this.name = name;
			transform = (Transform)Lifecycle.Create(rect ? typeof(RectTransform) : typeof(Transform), this);
			transform.m_Awoken = true;
			m_Components.Add(transform);
			Lifecycle.Register(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub. Unity throws when the tag is not defined
		/// in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (var t = transform; ; t = t.parent)
				{
					if (!t.m_GameObject.m_ActiveSelf) return false;
					if ((object)t.parent == null) return true;
				}
			}
		}
		public Scene scene { get { return new Scene(transform.root.gameObject.m_Scene); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool before = activeInHierarchy;
			m_ActiveSelf = value;
			if (m_Live && before != activeInHierarchy) Lifecycle.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform)) { EnsureRect(); return transform; }
			if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null)
			{
				Debug.LogWarning("Can't add component '" + type.Name + "' to " + name + " because it already has one.");
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t == typeof(RectTransform)) EnsureRect();
					else if (t != null && !typeof(Transform).IsAssignableFrom(t) && GetComponent(t) == null) AddComponent(t);
				}
			var c = Lifecycle.Create(type, this);
			m_Components.Add(c);
			Lifecycle.Awaken(c);
			return c;
		}

		// Turns the Transform into a RectTransform (uGUI objects need one).
		internal void EnsureRect()
		{
			if (transform is RectTransform) return;
			var old = transform;
			var rect = (RectTransform)Lifecycle.Create(typeof(RectTransform), this);
			rect.m_Awoken = true;
			Transform.Swap(old, rect);
			m_Components[0] = transform = rect;
			old.m_Destroyed = true;
		}

		public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { var list = new List<T>(); Collect(this, list, true, false); return list.ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var list = GetComponentsInChildren<T>(includeInactive);
			return list.Length > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive, true);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool includeInactive, bool children)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (var c in go.m_Components) if (c is T t) list.Add(t);
			if (!children) return;
			for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject, list, includeInactive, true);
		}

		// Finds an active object by name, or by a path of names ("a/b") ending at it.
		public static GameObject Find(string name)
		{
			var parts = name.Trim('/').Split('/');
			foreach (var go in Player.ActiveObjects())
			{
				var t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
			}
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		// Calls the method of that name on every script of an active object; no receiver is an error.
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (var c in m_Components.ToArray())
				{
					var mb = c as MonoBehaviour;
					MethodInfo m = mb == null ? null : Lifecycle.FindMessage(mb.GetType(), methodName, 1);
					if (m == null) continue;
					received = true;
					Lifecycle.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
