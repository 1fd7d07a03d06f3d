// Stand-in for Unity's Time (UnityEngine): every frame is 1/60 s of game time.
namespace UnityEngine
{
	public static class Time
	{
		const float Step = 1f / 60f;
		internal static double s_Time;
		static int s_Frame;

		public static float deltaTime { get { return Step; } }
		public static float unscaledDeltaTime { get { return Step; } }
		public static float time { get { return (float)s_Time; } }
		public static float unscaledTime { get { return (float)s_Time; } }
		public static float fixedTime { get { return (float)s_Time; } }
		public static int frameCount { get { return s_Frame; } }
		/// <summary>Kept only: frames stay 1/60 s.</summary>
		public static float timeScale { get; set; } = 1f;

		internal static void Advance() { s_Frame++; s_Time = s_Frame / 60.0; }
		internal static void Reset() { s_Frame = 0; s_Time = 0; timeScale = 1f; }
	}
}
