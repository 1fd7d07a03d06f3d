// Stand-in for the dlib face landmark detector (DlibFaceLandmarkDetector): plain; keeps the model path and a copy of the image it is given, detects nothing.
using System;
using System.Runtime.InteropServices;

namespace DlibFaceLandmarkDetector
{
    public class FaceLandmarkDetector
    {
        public string ModelPath { get; private set; }
        public byte[] Image { get; private set; }
        public int ImageWidth { get; private set; }
        public int ImageHeight { get; private set; }
        public int ImageBytesPerPixel { get; private set; }

        public FaceLandmarkDetector(string modelPath) { ModelPath = modelPath; }

        public void SetImage(IntPtr addr, int width, int height, int bytesPerPixel)
        {
            var image = new byte[width * height * bytesPerPixel];
            Marshal.Copy(addr, image, 0, image.Length);
            Image = image;
            ImageWidth = width;
            ImageHeight = height;
            ImageBytesPerPixel = bytesPerPixel;
        }
    }
}
