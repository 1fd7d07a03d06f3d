// Stand-in for Unity's Texture, Texture2D, TextureFormat and RenderTexture (UnityEngine): real pixels, PNG/JPG through StbImageSharp and StbImageWriteSharp.
using System;
using System.IO;
using StbRead = StbImageSharp;
using StbWrite = StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public class Texture2D : Texture
    {
        int m_Width;
        int m_Height;
        // RGBA, 4 bytes a pixel, row 0 at the bottom as in Unity.
        byte[] m_Data;
        TextureFormat m_Format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored and only one level of pixels is kept, unlike Unity, which allocates
        /// mip levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Format = textureFormat;
            Resize(width, height);
        }

        public override int width { get { return m_Width; } }
        public override int height { get { return m_Height; } }

        bool HasAlpha { get { return m_Format != TextureFormat.RGB24; } }

        void Resize(int w, int h)
        {
            m_Width = Math.Max(w, 0);
            m_Height = Math.Max(h, 0);
            m_Data = new byte[m_Width * m_Height * 4];
            if (!HasAlpha)
                for (int i = 3; i < m_Data.Length; i += 4)
                    m_Data[i] = 255;
        }

        static byte ToByte(float v)
        {
            return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0)
                return new Color(0, 0, 0, 0);
            // Default wrap mode is Repeat.
            x = ((x % m_Width) + m_Width) % m_Width;
            y = ((y % m_Height) + m_Height) % m_Height;
            int i = (y * m_Width + x) * 4;
            return new Color(m_Data[i] / 255f, m_Data[i + 1] / 255f, m_Data[i + 2] / 255f, m_Data[i + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
                return;
            int i = (y * m_Width + x) * 4;
            m_Data[i] = ToByte(color.r);
            m_Data[i + 1] = ToByte(color.g);
            m_Data[i + 2] = ToByte(color.b);
            m_Data[i + 3] = HasAlpha ? ToByte(color.a) : (byte)255;
        }

        public Color32[] GetPixels32()
        {
            var result = new Color32[m_Width * m_Height];
            for (int p = 0; p < result.Length; p++)
                result[p] = new Color32(m_Data[p * 4], m_Data[p * 4 + 1], m_Data[p * 4 + 2], m_Data[p * 4 + 3]);
            return result;
        }

        /// <summary>
        /// Empty, because the pixels live only in m_Data, so every SetPixel is seen at once;
        /// Unity's Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        // The renderer is not rebuilt, so the screen is blank: the area read comes out black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, new Color(0, 0, 0, 1));
        }

        // PNG loads as RGBA32, other images as RGB24; the texture takes the image's size.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
                return false;
            StbRead.ImageResult image;
            try
            {
                image = StbRead.ImageResult.FromMemory(data, StbRead.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            if (image == null || image.Data == null)
                return false;
            m_Format = data.Length > 3 && data[0] == 0x89 && data[1] == 'P' ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            m_Width = image.Width;
            m_Height = image.Height;
            m_Data = FlipRows(image.Data, m_Width, m_Height, 4);
            return true;
        }

        static byte[] FlipRows(byte[] src, int w, int h, int comp)
        {
            var dst = new byte[src.Length];
            int stride = w * comp;
            for (int y = 0; y < h; y++)
                Buffer.BlockCopy(src, y * stride, dst, (h - 1 - y) * stride, stride);
            return dst;
        }

        byte[] TopDown(int comp)
        {
            var rows = FlipRows(m_Data, m_Width, m_Height, 4);
            if (comp == 4)
                return rows;
            var rgb = new byte[m_Width * m_Height * 3];
            for (int p = 0; p < m_Width * m_Height; p++)
            {
                rgb[p * 3] = rows[p * 4];
                rgb[p * 3 + 1] = rows[p * 4 + 1];
                rgb[p * 3 + 2] = rows[p * 4 + 2];
            }
            return rgb;
        }

        public byte[] EncodeToPNG()
        {
            int comp = HasAlpha ? 4 : 3;
            using (var stream = new MemoryStream())
            {
                new StbWrite.ImageWriter().WritePng(TopDown(comp), m_Width, m_Height,
                    comp == 4 ? StbWrite.ColorComponents.RedGreenBlueAlpha : StbWrite.ColorComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }

        public byte[] EncodeToJPG(int quality)
        {
            using (var stream = new MemoryStream())
            {
                new StbWrite.ImageWriter().WriteJpg(TopDown(3), m_Width, m_Height, StbWrite.ColorComponents.RedGreenBlue, stream, Math.Clamp(quality, 1, 100));
                return stream.ToArray();
            }
        }

        public byte[] EncodeToJPG()
        {
            return EncodeToJPG(75);
        }
    }

    public class RenderTexture : Texture
    {
        int m_Width;
        int m_Height;

        /// <summary>
        /// depth is not stored and no pixels are held, unlike Unity, which keeps the value as
        /// RenderTexture.depth.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
        }

        public override int width { get { return m_Width; } }
        public override int height { get { return m_Height; } }

        public static RenderTexture active { get; set; }
    }
}
