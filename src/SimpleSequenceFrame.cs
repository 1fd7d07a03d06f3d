/*
 * Plays a sprite-sheet animation on a mesh by switching its UVs to one grid cell per frame.
 * Initialize takes the frame layout from the decal, or else from the sequenceInfo JSON or the text
 * asset, and works out each frame's UVs in advance. Play, Pause and Stop only set flags, which the
 * RenderAnimation coroutine reads between frames. playCount tags each run, so a coroutine left
 * over from an earlier Play exits instead of competing with the new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class SimpleSequenceFrame : MonoBehaviour {

    public string sequenceInfo;
    public TextAsset textAsset;
    public Texture2D texture;

    private SequenceFrameInfo _sfInfo;

    private Rect[] rects;

    private List<List<Vector2>> uvs;

    /// <summary>
    /// Seconds per frame; the float cast makes it a float division, so a duration of 2 over 8
    /// frames gives 0.25.
    /// </summary>
    float interval;

    Renderer _RenderTarget;

    MeshFilter _RenderMesh;

    private bool isPause;
    /// <summary>
    /// Starts true so the first Play launches the coroutine instead of just clearing the pause.
    /// </summary>
    private bool isStop = true;
    private int playCount;

    private IEnumerator RenderAnimation()
    {
        int i = 0;
        int run = playCount;
        // A pause keeps the frame index but still waits one interval per pass. A non-looping sheet
        // ends after its last frame and counts as stopped, so Play starts it again. A later Play
        // ends this run.
        while (i < _sfInfo.totalframe && !isStop && run == playCount)
        {
            if (!isPause)
            {
                // Each UV list holds four points (bottom-left, top-right, bottom-right and
                // top-left of the cell), so the mesh needs four vertices in that order.
                _RenderMesh.mesh.SetUVs(0, uvs[i]);
                i++;
            }
            yield return new WaitForSeconds(interval);
            // Without looping, i stays at totalframe, and the while test ends the run with the
            // last frame still shown.
            if (i == _sfInfo.totalframe)
            {
                if (_sfInfo.isloop == 1)
                    i = 0;
            }
        }
        if (run == playCount)
        {
            // Only the newest run may set the stopped flag, so a stale run cannot stop one that
            // Play has just started.
            isStop = true;
        }
    }

    public void Initialize(DecalInfo decalInfo, Texture2D texture2D)
    {
        _sfInfo = decalInfo.sequence;
        texture = texture2D;
        if (_sfInfo == null)
        {
            if (!string.IsNullOrEmpty(sequenceInfo))
            {
                _sfInfo = JsonMapper.ToObject<SequenceFrameInfo>(sequenceInfo);
            }
            if (textAsset && _sfInfo == null)
            {
                _sfInfo = JsonMapper.ToObject<SequenceFrameInfo>(textAsset.text);
            }
            if (_sfInfo == null)
            {
                // Without any frame info, nothing is set up and the renderer is not fetched.
                return;
            }
        }
        interval = (float)_sfInfo.duration / _sfInfo.totalframe;
        rects = new Rect[_sfInfo.totalframe];
        uvs = new List<List<Vector2>>();
        for (int i = 0; i < rects.Length; i++)
        {
            int horizontal;
            int vertical;

            // Horizontal (isvertical 0): a row holds numX frames, so numX 4, frame 5 gives column 1,
            // row 1. Vertical (isvertical 1): a column holds numY frames, as RunSequence does.
            if (_sfInfo.isvertical != 1)
            {
                horizontal = i % _sfInfo.numX;
                vertical = i / _sfInfo.numX;
            }
            else
            {
                vertical = i % _sfInfo.numY;
                horizontal = i / _sfInfo.numY;
            }
            var horizontalSize = 1f / _sfInfo.numX;
            var verticalSize = 1f / _sfInfo.numY;
            // Cells are counted from the UV origin at the texture's bottom-left: with numX 4 and
            // numY 2, frame 5 gets Rect(0.25, 0.5, 0.25, 0.5).
            rects[i] = new Rect(horizontal * horizontalSize, vertical * verticalSize, horizontalSize, verticalSize);
            uvs.Add(new List<Vector2>
                        {
                            new Vector2(horizontal*horizontalSize, vertical*verticalSize), 
                            new Vector2((horizontal+1)*horizontalSize, (vertical+1)*verticalSize), 
                            new Vector2((horizontal+1)*horizontalSize, vertical*verticalSize), 
                            new Vector2(horizontal*horizontalSize, (vertical+1)*verticalSize),
                        });

            Log.d(horizontal + "  " + vertical+"  " + rects[i]);
        }
        _RenderTarget = GetComponent<Renderer>();

        // Without a Renderer, _RenderMesh stays unset and the material texture is not applied.
        if (_RenderTarget)
        {
            _RenderTarget.material.mainTexture = texture;
            _RenderMesh = _RenderTarget.GetComponent<MeshFilter>();
        }
    }   

    public void Play()
    {
        if (isStop)
        {
            isStop = false;
            isPause = false;
            playCount++;
            CoroutineManager.Instance.DoAction(RenderAnimation());
        }
        else
        {
            // Already running, so it only clears the pause, and playback resumes from the frame it
            // held.
            isPause = false;
        }
    }

    public void Pause()
    {
        isPause = true;
    }

    public void Stop()
    {
        isStop = true;
    }
}
