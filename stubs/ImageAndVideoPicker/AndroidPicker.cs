// Stand-in for the phone's image picker plug-in, AndroidPicker (ImageAndVideoPicker): plain; the gallery hands back the picture the host queued, else the user cancels.
using System.Collections.Generic;
using UnityEngine;

namespace ImageAndVideoPicker
{
    public enum ImageOrientation { Up, Down, Left, Right, UpMirrored, DownMirrored, LeftMirrored, RightMirrored }

    public static class AndroidPicker
    {
        static readonly Queue<string> s_Pictures = new Queue<string>();

        // The gallery's next picture for BrowseImage.
        public static void QueuePicture(string path) { s_Pictures.Enqueue(path); }

        // Like the native side, answers on the next frame by a message to the object named "PickerEventListener".
        public static void BrowseImage(bool cropping, int aspectX, int aspectY)
        {
            string path = s_Pictures.Count > 0 ? s_Pictures.Dequeue() : null;
            System.Action answer = null;
            answer = () =>
            {
                Player.FrameUpdate -= answer;
                var listener = GameObject.Find("PickerEventListener");
                if (listener == null)
                    Debug.Log("AndroidPicker: no object named PickerEventListener to answer");
                else if (path != null)
                    listener.SendMessage("OnImageSelect", path);
                else
                    listener.SendMessage("OnCancel", "");
            };
            Player.FrameUpdate += answer;
        }
    }
}
