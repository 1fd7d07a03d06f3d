/*
 * Static logging switch: d and e forward to Debug.Log and Debug.LogError when enabled, ignoring
 * null messages.
 */
using UnityEngine;

public class Log
{
	public static bool isLogEnable = true;

	public static void d(object msg)
	{
		if (msg == null) return;

		if (isLogEnable)
		{
			Debug.Log(msg);
		}
	}

	public static void e(object msg)
	{
		if (msg == null) return;

		if (isLogEnable)
		{
			Debug.LogError(msg);
		}
	}
}
