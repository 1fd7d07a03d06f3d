/*
 * Copies files from streaming assets into a folder under persistentDataPath, synchronously or as a
 * coroutine, and returns the copy's path; also gives a millisecond clock.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GeneralUtils
{
	private static char[] chTrims = new char[] { '.', Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

	/// <summary>
	/// Get File Path in persistentDataPath for saved data
	/// </summary>
	public static string getFilePath(string filepath, bool refresh = false, string folderName = "melvotro")
	{
		// Leading dots and directory separators are trimmed, so "./a.png" and "/a.png" both become
		// a.png.
		filepath = filepath.TrimStart(chTrims);
		var srcPath = Application.streamingAssetsPath + Path.AltDirectorySeparatorChar + filepath;
		var destPath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + folderName + Path.AltDirectorySeparatorChar + filepath;
    
        // An existing copy is reused unless refresh is set; otherwise the source is fetched and
        // overwrites it.
        if (!refresh && File.Exists(destPath))
        {
            return destPath;
        }

		using (WWW www = new WWW(srcPath))
		{
			// Spins until the request finishes, blocking the calling thread for the whole
			// transfer.
			while (!www.isDone)
			{

			}

			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogWarning(www.error);
				// On a failed fetch nothing is written and an empty string is returned instead of
				// a path.
				return string.Empty;
			}

			string dirPath = Path.GetDirectoryName(destPath);
			if (!Directory.Exists(dirPath))
			{
				Directory.CreateDirectory(dirPath);
			}

			File.WriteAllBytes(destPath, www.bytes);
		}

		return destPath;
	}

	/// <summary>
	/// Get File Path in persistentDataPath for saved data
	/// </summary>
	public static IEnumerator getFilePathAsync(string filepath, Action<string> callback, bool refresh = false, string folderName = "melvotro")
	{
		filepath = filepath.TrimStart(chTrims);
		var srcPath = Application.streamingAssetsPath + Path.AltDirectorySeparatorChar + filepath;
		var destPath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + folderName + Path.AltDirectorySeparatorChar + filepath;

	    if (!refresh && File.Exists(destPath))
	    {
	        // The callback runs exactly once on every path: cached copy, failed fetch (empty
	        // string) or fresh copy.
	        callback(destPath);
			yield break;
	    }
        else
		{
			using (WWW www = new WWW(srcPath))
			{
				yield return www;

				if (!string.IsNullOrEmpty(www.error))
				{
					Debug.LogWarning(www.error);
					callback(string.Empty);
					yield break;
				}

				string dirPath = Path.GetDirectoryName(destPath);
				if (!Directory.Exists(dirPath))
				{
					Directory.CreateDirectory(dirPath);
				}

				File.WriteAllBytes(destPath, www.bytes);
			}
	        callback(destPath);
		}
	}

	public static long CurrentMiliseconds
	{
		get
		{
			// Local-time ticks from DateTime's year-one origin, divided by 10,000 ticks per
			// millisecond; not a Unix timestamp.
			return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
		}
	}
}
