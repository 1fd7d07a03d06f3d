using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the main camera and captures a part of the screen once the frame has been drawn.
/// </summary>
public class GrabFaceScript : MonoBehaviour
{
    public Texture2D screenshot;

    /// <summary>
    /// Raised after each capture, when screenshot holds the new picture.
    /// </summary>
    public event Action ScreenReadyEvent;

    /// <summary>
    /// rect is in screen pixels with the origin at the bottom left.
    /// </summary>
    public void TakeScreenshot(Rect rect)
    {
        StartCoroutine(Capture(rect));
    }

    private IEnumerator Capture(Rect rect)
    {
        // The screen can only be read once rendering has finished.
        yield return new WaitForEndOfFrame();
        if (screenshot != null)
        {
            Destroy(screenshot);
        }
        Screenshot.ShotByRect(rect, null, t => { screenshot = t; });
        if (ScreenReadyEvent != null)
        {
            ScreenReadyEvent();
        }
    }
}
