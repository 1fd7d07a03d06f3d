// Stand-in for Unity's SceneManager, Scene and LoadSceneMode (UnityEngine.SceneManagement): scenes built by registered builders.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly Lifecycle.SceneRecord m_Record;
		internal Scene(Lifecycle.SceneRecord record) { m_Record = record; }
		public string name { get { return m_Record?.name; } }
	}

	public static class SceneManager
	{
		/// <summary>Applied at the end of the frame.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (Lifecycle.CanLoad(sceneName)) Lifecycle.QueueLoad(sceneName, mode, null);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!Lifecycle.CanLoad(sceneName)) return null;
			var op = new AsyncOperation();
			Lifecycle.QueueLoad(sceneName, mode, op);
			return op;
		}

		public static bool UnloadScene(string sceneName) { return Lifecycle.Unload(sceneName); }

		/// <summary>The scene loaded last that is still loaded.</summary>
		public static Scene GetActiveScene()
		{
			var scenes = Lifecycle.Scenes;
			return new Scene(scenes.Count > 0 ? scenes[scenes.Count - 1] : null);
		}
	}
}
