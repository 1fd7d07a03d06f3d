// Stand-in for Unity's WebCamTexture and WebCamDevice (UnityEngine): the phone's front and back camera; frames are the picture the host gave (Player.SetCameraPicture), else plain grey 640x480.
using System;

namespace UnityEngine
{
    public struct WebCamDevice
    {
        readonly string m_Name;
        readonly bool m_IsFrontFacing;

        internal WebCamDevice(string name, bool isFrontFacing)
        {
            m_Name = name;
            m_IsFrontFacing = isFrontFacing;
        }

        public string name { get { return m_Name; } }
        public bool isFrontFacing { get { return m_IsFrontFacing; } }
    }

    public class WebCamTexture : Texture
    {
        // The frame every camera shows, row 0 at the bottom.
        static Color32[] s_Picture;
        static int s_Width, s_Height;

        bool m_Playing;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            this.deviceName = string.IsNullOrEmpty(deviceName) ? devices[0].name : deviceName;
        }

        public static WebCamDevice[] devices
        {
            get { return new[] { new WebCamDevice("Camera 0", false), new WebCamDevice("Camera 1", true) }; }
        }

        // Sets the camera's picture: an image's pixels (row 0 at the bottom), or null for plain grey 640x480.
        internal static void SetPicture(Color32[] pixels, int width, int height)
        {
            s_Picture = pixels;
            s_Width = width;
            s_Height = height;
        }

        static void EnsurePicture()
        {
            if (s_Picture != null)
                return;
            s_Width = 640;
            s_Height = 480;
            s_Picture = new Color32[s_Width * s_Height];
            Array.Fill(s_Picture, new Color32(128, 128, 128, 255));
        }

        public string deviceName { get; private set; }

        public override int width { get { EnsurePicture(); return s_Width; } }
        public override int height { get { EnsurePicture(); return s_Height; } }

        public bool isPlaying { get { return m_Playing; } }
        public bool didUpdateThisFrame { get { return m_Playing; } }
        public int videoRotationAngle { get { return 0; } }
        public bool videoVerticallyMirrored { get { return false; } }

        public void Play()
        {
            m_Playing = true;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
