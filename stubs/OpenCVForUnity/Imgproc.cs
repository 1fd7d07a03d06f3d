// Stand-in for OpenCV for Unity's Imgproc drawing (OpenCVForUnity): line, circle and rectangle really draw into the Mat, clipped to it.
using System;

namespace OpenCVForUnity
{
    public static class Imgproc
    {
        static byte Saturate(double v) { return (byte)Math.Clamp(Math.Round(v), 0, 255); }

        static void Plot(Mat img, int x, int y, Scalar color)
        {
            if (x < 0 || y < 0 || x >= img.cols() || y >= img.rows()) return;
            int n = img.channels();
            for (int c = 0; c < n; c++) img.data[(y * img.cols() + x) * n + c] = Saturate(color.val[c]);
        }

        static void Disk(Mat img, int cx, int cy, double radius, Scalar color)
        {
            int r = (int)Math.Ceiling(radius);
            for (int y = -r; y <= r; y++)
                for (int x = -r; x <= r; x++)
                    if (x * x + y * y <= radius * radius) Plot(img, cx + x, cy + y, color);
        }

        // Thick lines have round ends, as in OpenCV.
        public static void line(Mat img, Point pt1, Point pt2, Scalar color, int thickness = 1)
        {
            // Endpoints are rounded to whole pixels. OpenCV's lineType and shift arguments are
            // absent, so nothing is anti-aliased or drawn at sub-pixel positions.
            int x0 = (int)Math.Round(pt1.x), y0 = (int)Math.Round(pt1.y), x1 = (int)Math.Round(pt2.x), y1 = (int)Math.Round(pt2.y);
            int dx = Math.Abs(x1 - x0), dy = -Math.Abs(y1 - y0), sx = x0 < x1 ? 1 : -1, sy = y0 < y1 ? 1 : -1, err = dx + dy;
            while (true)
            {
                if (thickness > 1) Disk(img, x0, y0, thickness / 2.0, color);
                else Plot(img, x0, y0, color);
                if (x0 == x1 && y0 == y1) break;
                int e2 = 2 * err;
                if (e2 >= dy) { err += dy; x0 += sx; }
                if (e2 <= dx) { err += dx; y0 += sy; }
            }
        }

        // A negative thickness fills the circle.
        public static void circle(Mat img, Point center, int radius, Scalar color, int thickness = 1)
        {
            int cx = (int)Math.Round(center.x), cy = (int)Math.Round(center.y);
            if (thickness < 0) { Disk(img, cx, cy, radius + 0.5, color); return; }
            if (thickness <= 1)
            {
                // Midpoint circle: a one-pixel ring.
                for (int x = radius, y = 0, err = 1 - radius; x >= y; y++)
                {
                    Plot(img, cx + x, cy + y, color); Plot(img, cx - x, cy + y, color); Plot(img, cx + x, cy - y, color); Plot(img, cx - x, cy - y, color);
                    Plot(img, cx + y, cy + x, color); Plot(img, cx - y, cy + x, color); Plot(img, cx + y, cy - x, color); Plot(img, cx - y, cy - x, color);
                    if (err < 0) err += 2 * y + 3;
                    else { x--; err += 2 * (y - x) + 3; }
                }
                return;
            }
            double half = thickness / 2.0;
            int r = radius + (int)Math.Ceiling(half);
            for (int y = -r; y <= r; y++)
                for (int x = -r; x <= r; x++)
                    if (Math.Abs(Math.Sqrt(x * x + y * y) - radius) < half) Plot(img, cx + x, cy + y, color);
        }

        // A negative thickness fills the rectangle.
        public static void rectangle(Mat img, Point pt1, Point pt2, Scalar color, int thickness = 1)
        {
            if (thickness >= 0)
            {
                var p2 = new Point(pt2.x, pt1.y);
                var p4 = new Point(pt1.x, pt2.y);
                line(img, pt1, p2, color, thickness);
                line(img, p2, pt2, color, thickness);
                line(img, pt2, p4, color, thickness);
                line(img, p4, pt1, color, thickness);
                return;
            }
            int xa = (int)Math.Round(Math.Min(pt1.x, pt2.x)), xb = (int)Math.Round(Math.Max(pt1.x, pt2.x));
            int ya = (int)Math.Round(Math.Min(pt1.y, pt2.y)), yb = (int)Math.Round(Math.Max(pt1.y, pt2.y));
            for (int y = ya; y <= yb; y++)
                for (int x = xa; x <= xb; x++) Plot(img, x, y, color);
        }
    }
}
