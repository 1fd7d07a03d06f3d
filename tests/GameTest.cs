// Shared set-up for the tests: one engine for the process, so tests run one at a time; each starts with a
// fresh engine, the app's statics and singletons as at launch, an empty phone and the host's scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "selfie-tests-" + Environment.ProcessId);
	static readonly List<(FieldInfo field, object value)> s_Statics = new List<(FieldInfo, object)>();
	protected readonly List<string> Logs = new List<string>();

	static GameTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
		Scenes.Register();
		foreach (Type t in typeof(GameMgr).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
		{
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) s_Statics.Add((f, f.GetValue(null)));
		}
	}

	protected GameTest()
	{
		if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
		Directory.CreateDirectory(DataPath);
		Player.Reset();
		foreach (var (field, value) in s_Statics) field.SetValue(null, value);
		foreach (Type t in typeof(GameMgr).Assembly.GetTypes())
		{
			Type singleton = t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>) ? t.BaseType : null;
			FieldInfo instance = singleton?.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
			if (instance == null) continue;
			(instance.GetValue(null) as ImagePickerUtils)?.Clear();
			instance.SetValue(null, null);
		}
		ResetFields(Plugin_Ext.PluginManager.Instance);
		Plugin_Ext.PluginManager.netAvailable = Plugin_Ext.PluginManager.permissionGranted = true;
		Player.SetCameraPicture(null);
		Player.Logged += Logs.Add;
	}

	public void Dispose() { Player.Logged -= Logs.Add; }

	// Plug-in state back to a new phone: no handlers, nothing recorded, nothing owned.
	static void ResetFields(object target)
	{
		foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.IsValueType) f.SetValue(target, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			else if (f.FieldType.Namespace == "Plugin_Ext") f.SetValue(target, Activator.CreateInstance(f.FieldType, true));
		}
	}

	protected static string SceneName { get { return SceneManager.GetActiveScene().name; } }

	/// <summary>Starts the app as the host does and waits for Home.</summary>
	protected void BootToHome()
	{
		Player.Boot("Launch");
		Player.RunSeconds(6f);
		Assert.Equal("Home", SceneName);
	}

	/// <summary>Typed commands, as a user gives them to the host.</summary>
	protected static void Run(params string[] commands)
	{
		foreach (string c in commands) Assert.True(Commands.Run(c), c);
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	protected static GameObject Go(string name) { return GameObject.Find(name); }

	/// <summary>A plain-coloured PNG of the given size, as a camera or gallery picture.</summary>
	protected static string Picture(int width, int height, Color color)
	{
		var tex = new Texture2D(width, height);
		for (int x = 0; x < width; x++)
			for (int y = 0; y < height; y++) tex.SetPixel(x, y, color);
		tex.Apply();
		string path = Path.Combine(DataPath, "pic_" + Guid.NewGuid() + ".png");
		File.WriteAllBytes(path, tex.EncodeToPNG());
		return path;
	}
}
