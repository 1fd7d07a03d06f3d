// Stand-in for AVPro Video's MediaPlayer (RenderHeads.Media.AVProVideo): plain; opens a file only when it exists and keeps it and the play state, decodes nothing.
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation { AbsolutePathOrURL }

        public string VideoPath { get; private set; }
        public bool IsPlaying { get; private set; }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            IsPlaying = false;
            VideoPath = null;
            if (!File.Exists(path)) return false;
            VideoPath = path;
            IsPlaying = autoPlay;
            return true;
        }

        public void Play() { if (VideoPath != null) IsPlaying = true; }
    }
}
