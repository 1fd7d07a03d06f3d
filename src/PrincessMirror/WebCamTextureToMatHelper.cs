using System;
using System.Collections;
using UnityEngine;

namespace PrincessMirror
{
    /// <summary>
    /// Owns the WebCamTexture of the front or back camera. Init opens the camera asked for by
    /// requestedIsFrontFacing and calls OnInited once the first frame has its real size.
    /// </summary>
    public class WebCamTextureToMatHelper : MonoBehaviour
    {
        private const int RequestedWidth = 640;
        private const int RequestedHeight = 480;

        /// <summary>
        /// Called each time a camera is ready, also after a switch.
        /// </summary>
        public Action OnInited;

        private bool m_RequestedIsFrontFacing = true;
        private WebCamTexture m_WebCamTexture;
        private WebCamDevice m_WebCamDevice;
        private bool m_IsInited;
        private bool m_IsIniting;

        /// <summary>
        /// Setting another value while a camera is open opens the other camera.
        /// </summary>
        public bool requestedIsFrontFacing
        {
            get { return m_RequestedIsFrontFacing; }
            set
            {
                if (m_RequestedIsFrontFacing == value)
                {
                    return;
                }
                m_RequestedIsFrontFacing = value;
                if (m_IsInited)
                {
                    Init();
                }
            }
        }

        public void Init()
        {
            if (m_IsIniting)
            {
                return;
            }
            Dispose();
            StartCoroutine(DoInit());
        }

        private IEnumerator DoInit()
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            if (devices.Length == 0)
            {
                Log.e("No camera found");
                yield break;
            }
            m_IsIniting = true;
            // Falls back to the first camera when none faces the requested way.
            m_WebCamDevice = devices[0];
            for (int i = 0; i < devices.Length; i++)
            {
                if (devices[i].isFrontFacing == m_RequestedIsFrontFacing)
                {
                    m_WebCamDevice = devices[i];
                    break;
                }
            }
            m_WebCamTexture = new WebCamTexture(m_WebCamDevice.name, RequestedWidth, RequestedHeight);
            m_WebCamTexture.Play();

            // The size stays 16x16 until the camera delivers its first frame.
            while (m_WebCamTexture.width <= 16)
            {
                yield return null;
            }
            m_IsIniting = false;
            m_IsInited = true;
            Log.d("camera " + m_WebCamDevice.name + " " + m_WebCamTexture.width + "x" + m_WebCamTexture.height);
            if (OnInited != null)
            {
                OnInited();
            }
        }

        public void Play()
        {
            if (m_IsInited)
            {
                m_WebCamTexture.Play();
            }
        }

        public void Pause()
        {
            if (m_IsInited)
            {
                m_WebCamTexture.Pause();
            }
        }

        public bool IsPlaying()
        {
            return m_IsInited && m_WebCamTexture.isPlaying;
        }

        public bool IsInited()
        {
            return m_IsInited;
        }

        public WebCamTexture GetWebCamTexture()
        {
            return m_IsInited ? m_WebCamTexture : null;
        }

        private void Dispose()
        {
            m_IsInited = false;
            if (m_WebCamTexture != null)
            {
                m_WebCamTexture.Stop();
                Destroy(m_WebCamTexture);
                m_WebCamTexture = null;
            }
        }

        void OnDestroy()
        {
            Dispose();
        }
    }
}
