// Stand-in for OpenCV for Unity's Mat, CvType, Point and Scalar (OpenCVForUnity): a real 8-bit image in one pinned, continuous block.
using System;
using System.Runtime.InteropServices;

namespace OpenCVForUnity
{
    public static class CvType
    {
        public const int CV_8UC1 = 0, CV_8UC3 = 16, CV_8UC4 = 24;
    }

    public class Point
    {
        public double x, y;
        public Point(double x, double y) { this.x = x; this.y = y; }
    }

    public class Scalar
    {
        public double[] val = new double[4];
        public Scalar(double v0, double v1 = 0, double v2 = 0, double v3 = 0) { val[0] = v0; val[1] = v1; val[2] = v2; val[3] = v3; }
    }

    public class Mat
    {
        readonly int m_Rows, m_Cols, m_Channels;
        // Allocated on the pinned object heap: the address stays valid for the detector.
        internal readonly byte[] data;

        public Mat(int rows, int cols, int type)
        {
            // Only these three 8-bit types are accepted, while OpenCV's Mat takes other depths and
            // channel counts.
            if (type != CvType.CV_8UC1 && type != CvType.CV_8UC3 && type != CvType.CV_8UC4)
                throw new ArgumentException("only CV_8UC1, CV_8UC3 and CV_8UC4 are supported");
            m_Rows = rows;
            m_Cols = cols;
            m_Channels = type / 8 + 1;
            data = GC.AllocateArray<byte>(rows * cols * m_Channels, pinned: true);
        }

        public int rows() { return m_Rows; }
        public int cols() { return m_Cols; }
        public int width() { return m_Cols; }
        public int height() { return m_Rows; }
        internal int channels() { return m_Channels; }
        public long elemSize() { return m_Channels; }
        public bool isContinuous() { return true; }
        public long dataAddr() { return (long)Marshal.UnsafeAddrOfPinnedArrayElement(data, 0); }

        public double[] get(int row, int col)
        {
            var v = new double[m_Channels];
            for (int c = 0; c < m_Channels; c++) v[c] = data[(row * m_Cols + col) * m_Channels + c];
            return v;
        }
    }
}
