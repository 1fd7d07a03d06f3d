// Stand-in for the phone's video encoder AndroidVideoCapture (global namespace): plain; keeps size, rate and path, and on stop writes a placeholder file (not a video) there.
using System.IO;
using UnityEngine;

public class AndroidVideoCapture : MonoBehaviour
{
    public int Width { get; private set; }
    public int Height { get; private set; }
    public int FrameRate { get; private set; }
    public int BitRate { get; private set; }
    public string FilePath { get; private set; }
    public bool IsCapturing { get; private set; }
    float m_StartTime;

    public void StartCapturing(int width, int height, int frameRate, int bitRate, string path)
    {
        Width = width;
        Height = height;
        FrameRate = frameRate;
        BitRate = bitRate;
        FilePath = path;
        IsCapturing = true;
        m_StartTime = Time.time;
        Debug.Log("AndroidVideoCapture: start " + width + "x" + height + " to " + path);
    }

    public void StopCapturing()
    {
        if (!IsCapturing) return;
        IsCapturing = false;
        File.WriteAllText(FilePath, "STAND-IN CAPTURE, NOT A REAL VIDEO\nsize " + Width + "x" + Height + "\nframeRate " + FrameRate
            + "\nbitRate " + BitRate + "\nseconds " + (Time.time - m_StartTime).ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n");
        Debug.Log("AndroidVideoCapture: stop, wrote " + FilePath);
    }
}
