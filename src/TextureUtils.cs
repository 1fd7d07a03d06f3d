/*
 * Loads PNG or JPG bytes into textures from a path, a streaming-asset copy or raw bytes.
 */
using System;
using System.IO;
using UnityEngine;

public class TextureUtils
{
	public static Texture2D LoadFromPath(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			// An empty path yields a 2x2 placeholder named with an Error_ prefix instead of
			// throwing.
			return new Texture2D(2, 2) { name = "Error_" + Guid.NewGuid() };
		}

		byte[] bytes = File.ReadAllBytes(path);
		var texture2D = LoadFromBytes(bytes);
		texture2D.name = Path.GetFileName(path);

		return texture2D;
	}
	
	public static Texture2D LoadFromStreamingPath(string path)
	{
		string the_path = GeneralUtils.getFilePath(path);
		try
		{
				// If getFilePath returned an empty string, this read throws and the catch returns
				// null.
				byte[] bytes = File.ReadAllBytes(the_path);
				var texture2D = LoadFromBytes(bytes);
				texture2D.name = Path.GetFileName(the_path);
				return texture2D;
		}
		catch (Exception e)
		{
			Log.d(the_path + "  "+e.Message + "\n" + e.StackTrace);
		}
		return null;
	}

	public static Texture2D LoadFromBytes(byte[] bytes)
	{
		Texture2D texture2D = new Texture2D(2, 2);
		// LoadImage resizes the 2x2 texture to the decoded image's size.
		texture2D.LoadImage(bytes);
		texture2D.name = "bytes_" + Guid.NewGuid().ToString();
		return texture2D;
	}
}
