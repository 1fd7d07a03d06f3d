/*
 * Draws face-detection results onto an OpenCV Mat and hands a Mat's pixel buffer to the landmark
 * detector. SetImage passes raw memory, so it is the one method that checks the Mat's layout
 * first. The two drawing methods write straight into the Mat they are given: a rectangle for a
 * detection, and for landmarks either connected contours (exactly 68 points) or dots (any other
 * count).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OpenCVForUnity;
using DlibFaceLandmarkDetector;

namespace PrincessMirror
{
	public static class OpenCVForUnityUtils
	{
        /// <summary>
        /// The detector receives a bare data pointer with width, height and bytes per pixel, so it
        /// reads the rows as one packed block. A Mat that is a sub-region of a larger Mat has gaps
        /// between its rows, which is why continuity is checked first. For an 8-bit three-channel
        /// Mat, elemSize is 3.
        /// </summary>
        public static void SetImage(FaceLandmarkDetector faceLandmarkDetector, Mat imgMat)
        {
            if (!imgMat.isContinuous())
            {
                throw new ArgumentException("imgMat.isContinuous() must be true.");
            }
            faceLandmarkDetector.SetImage((IntPtr)imgMat.dataAddr(), imgMat.width(), imgMat.height(), (int)imgMat.elemSize());
        }

        /// <summary>
        /// The Unity Rect's min and max corners become the OpenCV corners, so Rect(10, 20, 30, 40)
        /// draws from (10, 20) to (40, 60).
        /// </summary>
        public static void DrawFaceRect(Mat imgMat, Rect rect, Scalar color, int thickness)
        {
            Imgproc.rectangle(imgMat, new Point(rect.xMin, rect.yMin), new Point(rect.xMax, rect.yMax), color, thickness);
        }

        public static void DrawFaceLandmark(Mat imgMat, List<Vector2> points, Scalar color, int thickness)
        {
            // With 68 points, each loop joins point i to point i-1 along one feature, and each
            // single line closes a loop. The chains are 0-16, 27-30, 17-21, 22-26 and 30-35, plus
            // the closed rings 36-41, 42-47, 48-59 and 60-67.
            if (points.Count == 68)
            {
                for (int i = 1; i <= 16; ++i)
                    Imgproc.line(imgMat, new Point(points[i].x, points[i].y), new Point(points[i - 1].x, points[i - 1].y), color, thickness);

                for (int i = 28; i <= 30; ++i)
                    Imgproc.line(imgMat, new Point(points[i].x, points[i].y), new Point(points[i - 1].x, points[i - 1].y), color, thickness);

                for (int i = 18; i <= 21; ++i)
                    Imgproc.line(imgMat, new Point(points[i].x, points[i].y), new Point(points[i - 1].x, points[i - 1].y), color, thickness);
                for (int i = 23; i <= 26; ++i)
                    Imgproc.line(imgMat, new Point(points[i].x, points[i].y), new Point(points[i - 1].x, points[i - 1].y), color, thickness);
                for (int i = 31; i <= 35; ++i)
                    Imgproc.line(imgMat, new Point(points[i].x, points[i].y), new Point(points[i - 1].x, points[i - 1].y), color, thickness);
                Imgproc.line(imgMat, new Point(points[30].x, points[30].y), new Point(points[35].x, points[35].y), color, thickness);

                for (int i = 37; i <= 41; ++i)
                    Imgproc.line(imgMat, new Point(points[i].x, points[i].y), new Point(points[i - 1].x, points[i - 1].y), color, thickness);
                Imgproc.line(imgMat, new Point(points[36].x, points[36].y), new Point(points[41].x, points[41].y), color, thickness);

                for (int i = 43; i <= 47; ++i)
                    Imgproc.line(imgMat, new Point(points[i].x, points[i].y), new Point(points[i - 1].x, points[i - 1].y), color, thickness);
                Imgproc.line(imgMat, new Point(points[42].x, points[42].y), new Point(points[47].x, points[47].y), color, thickness);

                for (int i = 49; i <= 59; ++i)
                    Imgproc.line(imgMat, new Point(points[i].x, points[i].y), new Point(points[i - 1].x, points[i - 1].y), color, thickness);
                Imgproc.line(imgMat, new Point(points[48].x, points[48].y), new Point(points[59].x, points[59].y), color, thickness);

                for (int i = 61; i <= 67; ++i)
                    Imgproc.line(imgMat, new Point(points[i].x, points[i].y), new Point(points[i - 1].x, points[i - 1].y), color, thickness);
                Imgproc.line(imgMat, new Point(points[60].x, points[60].y), new Point(points[67].x, points[67].y), color, thickness);
            }
            else
            {
                // Any other count gets one filled dot of radius 2 per point, because a thickness
                // of -1 fills the circle in OpenCV. An empty list draws nothing.
                for (int i = 0; i < points.Count; i++)
                    Imgproc.circle(imgMat, new Point(points[i].x, points[i].y), 2, color, -1);
            }
        }
    }
}
