// Stand-in for Unity's Debug (UnityEngine): lines printed to the console and raised on Player.Logged.
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Player.Log(Text(message)); }
		public static void LogWarning(object message) { Player.Log("Warning: " + Text(message)); }
		public static void LogError(object message) { Player.Log("Error: " + Text(message)); }
		public static void LogException(Exception exception) { Player.Log("Exception: " + exception); }

		static string Text(object message)
		{
			return message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture);
		}
	}
}
