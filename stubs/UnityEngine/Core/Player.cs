// Stand-in for the Unity player (not Unity API): scene builders, boot, frames, what the app asked of the phone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Player
	{
		static readonly object s_LogLock = new object();

		/// <summary>Raised every frame after Update and before coroutines resume.</summary>
		public static event Action FrameUpdate;
		/// <summary>Every Debug line, as printed.</summary>
		public static event Action<string> Logged;
		public static List<string> OpenedUrls = new List<string>();
		public static List<string> PlayedMovies = new List<string>();
		public static bool QuitRequested;

		public static void RegisterScene(string name, Action build) { Lifecycle.Builders[name] = build; }

		/// <summary>Loads the first scene as the player does at launch (built and awake), then runs one frame.</summary>
		public static void Boot(string firstScene)
		{
			SceneManagement.SceneManager.LoadScene(firstScene);
			Lifecycle.RunLoads();
			Frame();
		}

		/// <summary>One frame of 1/60 s.</summary>
		public static void Frame() { Lifecycle.Frame(); }

		public static void RunSeconds(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds * 60f - 1e-3f); n > 0; n--) Frame();
		}

		/// <summary>Destroys everything, unloads all scenes, clears pending work and caches; time back to 0.</summary>
		public static void Reset()
		{
			Lifecycle.Reset();
			OpenedUrls.Clear();
			PlayedMovies.Clear();
			QuitRequested = false;
		}

		internal static List<GameObject> ActiveObjects() { return Lifecycle.ActiveObjects(); }

		internal static void RaiseFrameUpdate()
		{
			var handlers = FrameUpdate;
			if (handlers == null) return;
			foreach (Action a in handlers.GetInvocationList()) Lifecycle.Guard(a);
		}

		internal static void Log(string line)
		{
			lock (s_LogLock) Console.WriteLine(line);
			Logged?.Invoke(line);
		}
	}
}
