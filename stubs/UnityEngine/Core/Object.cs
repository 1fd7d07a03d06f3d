// Stand-in for Unity's Object (UnityEngine): null once destroyed, Instantiate copies, deferred Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name;

		public string name
		{
			get
			{
				// Touching a destroyed object throws NullReferenceException in this stub. Unity
				// throws MissingReferenceException for the same access.
				if (m_Destroyed) throw new NullReferenceException("The object of type " + GetType().Name + " has been destroyed but you are still trying to access it.");
				var c = this as Component; return c != null ? c.m_GameObject?.m_Name : m_Name;
			}
			set { var c = this as Component; if (c != null) c.m_GameObject.m_Name = value; else m_Name = value; }
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xn = (object)x == null || x.m_Destroyed, yn = (object)y == null || y.m_Destroyed;
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays); }
		public static Object Instantiate(Object original) { return Clone(original, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return Clone(original, parent, worldPositionStays); }

		public static void Destroy(Object obj, float t = 0f) { Lifecycle.DestroyLater(obj, t); }
		public static void DestroyObject(Object obj, float t = 0f) { Lifecycle.DestroyLater(obj, t); }
		/// <summary>
		/// allowDestroyingAssets is ignored, so any object is destroyed at once. Unity refuses to
		/// destroy assets unless that argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { Lifecycle.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null || go.m_Template) return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_Scene = Lifecycle.DontDestroyScene;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			var all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Player.ActiveObjects())
			{
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		// Copies a game object hierarchy (or the one a component sits in); other objects are copied shallowly.
		static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// Objects outside a game object are copied member by member, so reference fields
				// such as lists stay shared with the original. Unity's Instantiate copies their
				// serialized data instead.
				var copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var outer = Lifecycle.Deferred;
			var made = outer ?? new List<GameObject>();
			bool template = Lifecycle.Template;
			Lifecycle.Deferred = made;
			Lifecycle.Template = false;
			GameObject root;
			try
			{
				root = CloneTree(src, map);
				foreach (var pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
			}
			finally { Lifecycle.Deferred = outer; Lifecycle.Template = template; }
			root.name = src.name + "(Clone)";
			if (parent != null)
			{
				root.transform.SetParent(parent, worldPositionStays);
				if (!worldPositionStays) root.transform.CopyLocalFrom(src.transform);
			}
			if (outer == null) Lifecycle.Wake(made);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocalFrom(src.transform);
			foreach (var c in src.m_Components)
			{
				if (c is Transform) continue;
				var copy = Lifecycle.Create(c.GetType(), go);
				if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
				go.m_Components.Add(copy);
				map[c] = copy;
			}
			for (int i = 0; i < src.transform.childCount; i++)
			{
				var child = src.transform.GetChild(i);
				var copy = CloneTree(child.gameObject, map);
				copy.transform.SetParent(go.transform, false);
				copy.transform.CopyLocalFrom(child);
			}
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		// Unity's serialized fields: public or [SerializeField], not [NonSerialized], readonly or delegates; base chain.
		internal static FieldInfo[] SerializedFields(Type type)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out var fields)) return fields;
				var list = new List<FieldInfo>();
				for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
							&& !typeof(Delegate).IsAssignableFrom(f.FieldType))
							list.Add(f);
				return s_Fields[type] = list.ToArray();
			}
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is Delegate) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsValueType || v is string || v is Type) return v;
			// Values nested past this depth become null. Unity's own serialization depth limit is
			// 10 levels.
			if (depth > 7) return null;
			if (v is Array a)
			{
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) r.Add(CopyValue(x, map, depth + 1));
				return r;
			}
			object copy;
			try { copy = Activator.CreateInstance(t, true); }
			catch (Exception) { return v; }
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}
}
