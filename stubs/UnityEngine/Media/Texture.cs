// Stand-in for UnityEngine.Texture, Texture2D, TextureFormat (Unity engine).
// Texture2D keeps its pixels in memory as Color32, row 0 at the bottom as Unity does. LoadImage decodes
// PNG/JPG (and the other formats stb reads) with StbImageSharp into RGBA32; EncodeToJPG writes
// with StbImageWriteSharp. Apply() has no GPU to upload to, so it does nothing.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// Texture2D keeps its pixels as a bottom-up Color32 array, where index y * width + x counts
    /// from the bottom row. Decode flips stb's top-down rows when an image is loaded, and Raw flips
    /// them back for the JPG writer. WebCamTexture reads its pixels through the shared Decode and
    /// Block helpers.
    /// </summary>
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, BGRA32 = 14 }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }

        internal static Color ToColor(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

        internal static Color32 ToColor32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        private static byte ToByte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }

        // Decodes an encoded image into RGBA pixels, row 0 at the bottom; null if the bytes are no image.
        internal static Color32[] Decode(byte[] bytes, out int w, out int h)
        {
            w = h = 0;
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }
            ImageResult img;
            try
            {
                img = ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return null;
            }
            w = img.Width;
            h = img.Height;
            var px = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int src = (h - 1 - y) * w * 4;
                for (int x = 0; x < w; x++, src += 4)
                {
                    px[y * w + x] = new Color32(img.Data[src], img.Data[src + 1], img.Data[src + 2], img.Data[src + 3]);
                }
            }
            return px;
        }

        // The block (x, y, bw, bh) of an image of width w, as Colors, row by row from the bottom.
        internal static Color[] Block(Color32[] px, int w, int h, int x, int y, int bw, int bh)
        {
            if (x < 0 || y < 0 || bw < 0 || bh < 0 || x + bw > w || y + bh > h)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            var res = new Color[bw * bh];
            for (int j = 0; j < bh; j++)
            {
                for (int i = 0; i < bw; i++)
                {
                    res[j * bw + i] = ToColor(px[(y + j) * w + x + i]);
                }
            }
            return res;
        }
    }

    public class Texture2D : Texture
    {
        private int m_Width, m_Height;
        private Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// mipChain is ignored, and textureFormat only sets format, so pixels are always stored as
        /// Color32; Unity keeps the pixels in the given format and builds mip levels when mipChain
        /// is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Reallocate(width, height);
        }

        public override int width { get { return m_Width; } }
        public override int height { get { return m_Height; } }
        public TextureFormat format { get; private set; }

        private void Reallocate(int w, int h)
        {
            if (w < 0 || h < 0)
            {
                throw new ArgumentException("Texture dimensions must not be negative");
            }
            m_Width = w;
            m_Height = h;
            m_Pixels = new Color32[w * h];
        }

        public bool LoadImage(byte[] data) { return LoadImage(data, false); }

        /// <summary>
        /// markNonReadable is ignored, so GetPixels32 still works after loading; in Unity a texture
        /// marked non-readable keeps no CPU copy and reading its pixels fails.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            int w, h;
            var px = Decode(data, out w, out h);
            if (px == null)
            {
                return false;
            }
            m_Width = w;
            m_Height = h;
            m_Pixels = px;
            format = TextureFormat.RGBA32;
            return true;
        }

        // Top row first, as the image writers expect.
        private byte[] Raw(int comp)
        {
            var raw = new byte[m_Width * m_Height * comp];
            int k = 0;
            for (int y = m_Height - 1; y >= 0; y--)
            {
                for (int x = 0; x < m_Width; x++)
                {
                    var c = m_Pixels[y * m_Width + x];
                    raw[k++] = c.r;
                    raw[k++] = c.g;
                    raw[k++] = c.b;
                    if (comp == 4)
                    {
                        raw[k++] = c.a;
                    }
                }
            }
            return raw;
        }

        public byte[] EncodeToJPG() { return EncodeToJPG(75); }

        public byte[] EncodeToJPG(int quality)
        {
            using (var ms = new MemoryStream())
            {
                new ImageWriter().WriteJpg(Raw(3), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, Math.Clamp(quality, 1, 100));
                return ms.ToArray();
            }
        }

        public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("SetPixels called with invalid number of pixels in the array");
            }
            if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    m_Pixels[(y + j) * m_Width + x + i] = ToColor32(colors[j * blockWidth + i]);
                }
            }
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length)
            {
                throw new ArgumentException("SetPixels32 called with invalid number of pixels in the array");
            }
            Array.Copy(colors, m_Pixels, m_Pixels.Length);
        }

        public void Apply() { }
    }
}
