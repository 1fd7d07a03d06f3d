// Stand-in for Unity's Application, SystemInfo and Handheld (UnityEngine) on the Android phone stood in:
// folders, OpenURL and Quit recorded and printed, movies recorded.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		static string s_Root;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>The package name; a placeholder unless the host sets one.</summary>
		public static string identifier { get; set; } = "com.example.app";

		/// <summary>Env PERSISTENT_DATA_PATH, else a folder under the temp folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "selfie-app");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string streamingAssetsPath { get { return RepoPath("StreamingAssets"); } }

		// The repo: the first folder up from the program that holds both Resources and src.
		internal static string RepoPath(string folder)
		{
			if (s_Root == null)
			{
				var dir = new DirectoryInfo(AppContext.BaseDirectory);
				while (dir != null && !(Directory.Exists(Path.Combine(dir.FullName, "Resources")) && Directory.Exists(Path.Combine(dir.FullName, "src"))))
					dir = dir.Parent;
				s_Root = dir != null ? dir.FullName : Directory.GetCurrentDirectory();
			}
			return Path.Combine(s_Root, folder);
		}

		public static void OpenURL(string url)
		{
			Player.OpenedUrls.Add(url);
			Console.WriteLine("[Application] OpenURL " + url);
		}

		public static void Quit()
		{
			Player.QuitRequested = true;
			Console.WriteLine("[Application] Quit");
		}

		/// <summary>Writes a blank screen-sized PNG (nothing is rendered); relative paths go under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			var path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			try { File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG()); }
			catch (Exception e) { Debug.LogError("CaptureScreenshot failed: " + e.Message); }
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Android phone (stand-in)"; } }
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Player.PlayedMovies.Add(path);
			Console.WriteLine("[Handheld] PlayFullScreenMovie " + path);
			return true;
		}
	}
}
