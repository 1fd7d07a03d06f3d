/*
 * Per-page story data: image, audio and voice-over names, plus the face region in the content
 * image. The face's saved rotation, size and position sit in private fields behind getter and
 * setter methods. FaceRect holds the region in content-texture pixels, with a rotation angle in
 * degrees.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 单页没有表情的页面数据
/// </summary>
public class StoryPage {
	public int Index;
	public FaceRect FaceRect;
	public string ContentImage;
	public string ContentImageNoFace;
	public string ContentAudio;
	public string VoiceOVer;
	[System.NonSerialized]
	public FaceComicData FaceComicData;
	private Vector3 Euler;
	private Vector2 Size;
	private Vector2 Position;

    /// <summary>
    /// StoryItemScript.Init sets this to true once a face is applied.
    /// </summary>
    [System.NonSerialized]
    public bool IsSet;

	public Vector3 GetEuler(){
		return Euler;
	}
	public Vector2 GetSize(){
		return Size;
	}
	public Vector2 GetPosition(){
		return Position;
	}
	/// <summary>
	/// Each setter returns the value it just stored.
	/// </summary>
	public Vector3 SetEuler(Vector3 val){
		this.Euler = val;
		return this.Euler;
	}
	public Vector2 SetSize(Vector2 val){
		this.Size = val;
		return this.Size;
	}
	public Vector2 SetPosition(Vector2 val){
		this.Position = val;
		return this.Position;
	}

}

public class FaceRect {
	public int x;
	public int y;
	public int width;
	public int height;
	public int angle;
}
