// Stands in for the Unity engine: Texture2D, a texture holding its pixels (or the raw data loaded into it).
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Color[] pixels;
        private byte[] rawData;

        private TextureFormat format;

        internal Texture2D() : this(0, 0, TextureFormat.RGBA32, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            widthValue = width;
            heightValue = height;
            format = textureFormat;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length)
            {
                throw new UnityException("SetPixels called with invalid number of pixels in the array");
            }
            Array.Copy(colors, pixels, pixels.Length);
            rawData = null;
        }

        // Writes a block of blockWidth x blockHeight pixels, rows from the bottom, starting at (x, y).
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (x < 0 || y < 0 || x + blockWidth > widthValue || y + blockHeight > heightValue)
            {
                throw new UnityException("Texture rectangle is out of bounds");
            }
            if (colors.Length < blockWidth * blockHeight)
            {
                throw new UnityException("SetPixels called with invalid number of pixels in the array");
            }
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(colors, row * blockWidth, pixels, (y + row) * widthValue + x, blockWidth);
            }
            rawData = null;
        }

        public void Apply()
        {
            Apply(true);
        }

        // Uploads to the graphics card in Unity; the pixels set are already what the texture holds here.
        public void Apply(bool updateMipmaps)
        {
        }

        public void LoadRawTextureData(byte[] data)
        {
            rawData = (byte[])data.Clone();
        }

        // The raw data loaded, else the pixels as RGBA32 bytes.
        public byte[] GetRawTextureData()
        {
            if (rawData != null)
            {
                return (byte[])rawData.Clone();
            }
            byte[] bytes = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                Color32 c = pixels[i];
                bytes[i * 4] = c.r;
                bytes[i * 4 + 1] = c.g;
                bytes[i * 4 + 2] = c.b;
                bytes[i * 4 + 3] = c.a;
            }
            return bytes;
        }

        // Takes an encoded PNG or JPEG: its size comes from the file's header and the file is kept as the texture's data.
        internal bool LoadEncoded(byte[] data)
        {
            int w;
            int h;
            if (!ImageSize(data, out w, out h))
            {
                return false;
            }
            widthValue = w;
            heightValue = h;
            format = TextureFormat.RGBA32;
            pixels = new Color[w * h];
            rawData = (byte[])data.Clone();
            return true;
        }

        private static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = 0;
            h = 0;
            // PNG: signature, then the IHDR chunk with width and height big-endian.
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            // JPEG: walk the segments to the start-of-frame marker.
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        return false;
                    }
                    int marker = d[i + 1];
                    int length = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }
    }
}
