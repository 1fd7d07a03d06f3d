// Stand-in for Unity's Resources (UnityEngine): assets from the repo's Resources/ folder; prefabs are JSON files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly (string ext, Type type)[] s_Kinds =
		{
			(".prefab", typeof(GameObject)), (".png", typeof(Texture2D)), (".jpg", typeof(Texture2D)),
			(".png", typeof(Sprite)), (".jpg", typeof(Sprite)), (".wav", typeof(AudioClip)), (".mat", typeof(Material)),
			(".json", typeof(TextAsset)), (".txt", typeof(TextAsset)), (".bytes", typeof(TextAsset)),
		};

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (typeof(Component).IsAssignableFrom(systemTypeInstance))
				return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(systemTypeInstance);
			foreach (var (ext, kind) in s_Kinds)
			{
				if (!systemTypeInstance.IsAssignableFrom(kind)) continue;
				var key = kind.Name + ":" + path;
				if (s_Cache.TryGetValue(key, out var hit) && hit != null) return hit;
				var file = Find(path + ext);
				if (file == null) continue;
				var asset = Make(kind, file, path);
				if (asset != null) s_Cache[key] = asset;
				return asset;
			}
			return null;
		}

		/// <summary>
		/// Only this stub's cache entries for the object are dropped, so the next Load builds a new
		/// one. Unity instead frees the asset's loaded data and does not accept GameObjects or
		/// components.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var key in s_Cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) s_Cache.Remove(key);
		}

		/// <summary>
		/// The cache is emptied at once and the returned operation is already done. Unity's unloads
		/// in the background and finishes in a later frame.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			s_Cache.Clear();
			return new AsyncOperation { isDone = true, progress = 1f };
		}

		internal static void Clear() { s_Cache.Clear(); }

		static Object Make(Type kind, string file, string path)
		{
			var name = Path.GetFileNameWithoutExtension(file);
			if (kind == typeof(GameObject)) return Prefabs.Load(File.ReadAllText(file), name);
			if (kind == typeof(Texture2D))
			{
				var tex = new Texture2D(2, 2);
				tex.LoadImage(File.ReadAllBytes(file));
				tex.name = name;
				return tex;
			}
			if (kind == typeof(Sprite))
			{
				var tex = (Texture2D)Load(path, typeof(Texture2D));
				// Any png or jpg becomes a sprite covering the whole image with a centred pivot.
				// Unity gives a Sprite only for a texture imported as one.
				var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				sprite.name = name;
				return sprite;
			}
			if (kind == typeof(AudioClip)) return AudioClip.FromWav(name, File.ReadAllBytes(file));
			if (kind == typeof(Material)) return Material.FromFile(name, File.ReadAllText(file));
			return new TextAsset(File.ReadAllText(file)) { name = name };
		}

		// Resources/REL, matched without regard to case as Unity does.
		static string Find(string rel)
		{
			var root = Application.RepoPath("Resources");
			var full = Path.Combine(root, rel);
			if (File.Exists(full)) return full;
			foreach (var part in rel.Split('/'))
			{
				if (!Directory.Exists(root)) return null;
				root = Directory.EnumerateFileSystemEntries(root).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
				if (root == null) return null;
			}
			return File.Exists(root) ? root : null;
		}
	}

	// Builds a prefab template (in no scene, never awake) from its JSON: see DESIGN section 5.
	internal static class Prefabs
	{
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		internal static GameObject Load(string json, string fileName)
		{
			using (var doc = JsonDocument.Parse(json, s_Options))
			{
				var sets = new List<(object target, JsonElement values)>();
				bool outer = Lifecycle.Template;
				Lifecycle.Template = true;
				try
				{
					var root = Node(doc.RootElement, null, sets);
					if (!doc.RootElement.TryGetProperty("name", out _)) root.name = fileName;
					foreach (var (target, values) in sets)
						foreach (var p in values.EnumerateObject())
							if (p.Name != "type") Lifecycle.Guard(() => Set(target, p.Name, p.Value, root));
					return root;
				}
				finally { Lifecycle.Template = outer; }
			}
		}

		static GameObject Node(JsonElement node, Transform parent, List<(object target, JsonElement values)> sets)
		{
			var go = new GameObject(node.TryGetProperty("name", out var name) ? name.GetString() : "GameObject", true);
			if (node.TryGetProperty("active", out var active) && active.ValueKind == JsonValueKind.False) go.m_ActiveSelf = false;
			if (parent != null) go.transform.SetParent(parent, false);
			if (node.TryGetProperty("components", out var comps))
				foreach (var c in comps.EnumerateArray())
				{
					var type = FindType(c.GetProperty("type").GetString());
					if (type == null) continue;
					// A component a RequireComponent already added is the one this entry describes.
					var comp = typeof(Transform).IsAssignableFrom(type) ? go.transform
						: go.m_Components.Find(x => x.GetType() == type && !sets.Exists(s => ReferenceEquals(s.target, x))) ?? go.AddComponent(type);
					if (comp != null) sets.Add((comp, c));
				}
			if (node.TryGetProperty("children", out var children))
				foreach (var child in children.EnumerateArray()) Node(child, go.transform, sets);
			return go;
		}

		// A field of that name (public or [SerializeField], base chain), else a settable public property;
		// an exact name first, then one that differs only in case.
		static void Set(object target, string key, JsonElement value, GameObject root)
		{
			foreach (var flags in new[] { BindingFlags.Default, BindingFlags.IgnoreCase })
			{
				var all = flags | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (var t = target.GetType(); t != null; t = t.BaseType)
				{
					var f = t.GetField(key, all);
					if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) { f.SetValue(target, Value(value, f.FieldType, root)); return; }
				}
				for (var t = target.GetType(); t != null; t = t.BaseType)
				{
					var p = t.GetProperty(key, all);
					if (p != null && p.GetSetMethod() != null) { p.SetValue(target, Value(value, p.PropertyType, root)); return; }
				}
			}
			Debug.LogWarning("Prefab " + root.name + ": " + target.GetType().Name + " has no field or property '" + key + "'");
		}

		static object Value(JsonElement v, Type t, GameObject root)
		{
			switch (v.ValueKind)
			{
				case JsonValueKind.Null: return null;
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number:
					if (t.IsEnum) return Enum.ToObject(t, v.GetInt64());
					return Convert.ChangeType(v.GetDouble(), t == typeof(object) ? typeof(double) : t, CultureInfo.InvariantCulture);
				case JsonValueKind.String:
					var s = v.GetString();
					if (t == typeof(string) || t == typeof(object)) return s;
					if (t.IsEnum) return Enum.Parse(t, s, true);
					if (s.StartsWith("res:")) return Resources.Load(s.Substring(4), t);
					if (s.StartsWith("#")) return Ref(root, s.Substring(1), t);
					return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
				case JsonValueKind.Array:
					if (t.IsArray)
					{
						var arr = Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
						int i = 0;
						foreach (var x in v.EnumerateArray()) arr.SetValue(Value(x, t.GetElementType(), root), i++);
						return arr;
					}
					if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					{
						var list = (IList)Activator.CreateInstance(t);
						foreach (var x in v.EnumerateArray()) list.Add(Value(x, t.GetGenericArguments()[0], root));
						return list;
					}
					var n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
					if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
					if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
					if (t == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
					if (t == typeof(Color32)) return new Color32((byte)n[0], (byte)n[1], (byte)n[2], n.Length > 3 ? (byte)n[3] : (byte)255);
					if (t == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
					throw new NotSupportedException("Prefab: no array form for " + t.Name);
				default:
					var obj = Activator.CreateInstance(t, true);
					foreach (var p in v.EnumerateObject()) Set(obj, p.Name, p.Value, root);
					return obj;
			}
		}

		// "#a/b": the object at that path below the prefab's root ("#" = the root), as the wanted type.
		static object Ref(GameObject root, string path, Type t)
		{
			var go = root;
			foreach (var part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				GameObject next = null;
				for (int i = 0; i < go.transform.childCount && next == null; i++)
					if (go.transform.GetChild(i).gameObject.name == part) next = go.transform.GetChild(i).gameObject;
				if (next == null) { Debug.LogWarning("Prefab " + root.name + ": nothing at #" + path); return null; }
				go = next;
			}
			if (t.IsAssignableFrom(typeof(GameObject))) return go;
			if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
			return go.GetComponent(t);
		}

		// A component type by full or simple name; the app's Game assembly is searched first.
		internal static Type FindType(string name)
		{
			if (s_Types.TryGetValue(name, out var found)) return found;
			found = Search(name);
			if (found == null)
			{
				try { Assembly.Load(new AssemblyName("Game")); found = Search(name); }
				catch (Exception) { }
			}
			if (found == null) Debug.LogError("Prefab: unknown component type " + name);
			return s_Types[name] = found;
		}

		static Type Search(string name)
		{
			var stubs = typeof(Object).Assembly;
			var assemblies = AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a == stubs || a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name))
				.OrderBy(a => a.GetName().Name == "Game" ? 0 : 1).ToList();
			foreach (var a in assemblies)
			{
				var t = a.GetType(name);
				if (t != null) return t;
			}
			foreach (var a in assemblies)
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				var t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null) return t;
			}
			return null;
		}
	}
}
