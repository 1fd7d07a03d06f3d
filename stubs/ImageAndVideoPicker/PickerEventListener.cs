// Stand-in for the image picker plug-in's PickerEventListener (ImageAndVideoPicker): receives the picker's messages and raises its static events.
using System;
using System.IO;
using UnityEngine;

namespace ImageAndVideoPicker
{
    public class PickerEventListener : MonoBehaviour
    {
        public static event Action<string, ImageOrientation> onImageSelect;
        public static event Action<string, Texture2D, ImageOrientation> onImageLoad;
        public static event Action<string> onVideoSelect;
        public static event Action<string> onError;
        public static event Action onCancel;

        void OnImageSelect(string path)
        {
            if (onImageSelect != null) onImageSelect(path, ImageOrientation.Up);
            Texture2D tex;
            try
            {
                tex = new Texture2D(2, 2);
                if (!tex.LoadImage(File.ReadAllBytes(path))) throw new IOException("not an image: " + path);
            }
            catch (Exception e)
            {
                if (onError != null) onError(e.Message);
                return;
            }
            if (onImageLoad != null) onImageLoad(path, tex, ImageOrientation.Up);
        }

        void OnCancel(string message)
        {
            if (onCancel != null) onCancel();
        }
    }
}
