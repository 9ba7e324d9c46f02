// Stand-in for the Unity engine: Unity is not on these machines.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A 2D texture: its size, and the pixels written to it (white where none were written). An image loaded with
    /// LoadImage gives its size from the PNG or JPEG header; its pixels are not decoded.
    /// </summary>
    public class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public Color GetPixel(int x, int y)
        {
            if (_pixels == null || m_Width <= 0 || m_Height <= 0)
            {
                return Color.white;
            }
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return _pixels[y * m_Width + x];
        }

        public void SetPixels(Color[] colors)
        {
            EnsurePixels();
            Array.Copy(colors, _pixels, Math.Min(colors.Length, _pixels.Length));
        }

        /// <summary>Uploads the pixels to the graphics card: nothing to do here.</summary>
        public void Apply()
        {
        }

        /// <summary>Compresses the texture in video memory: nothing to do here.</summary>
        public void Compress(bool highQuality)
        {
        }

        /// <summary>Takes the size of a PNG or JPEG image; false when the data is neither.</summary>
        public bool LoadImage(byte[] data)
        {
            int imageWidth;
            int imageHeight;
            if (!ReadImageSize(data, out imageWidth, out imageHeight))
            {
                return false;
            }
            m_Width = imageWidth;
            m_Height = imageHeight;
            _pixels = null;
            return true;
        }

        private void EnsurePixels()
        {
            int count = Math.Max(m_Width, 0) * Math.Max(m_Height, 0);
            if (_pixels == null || _pixels.Length != count)
            {
                _pixels = new Color[count];
                for (int i = 0; i < count; i++)
                {
                    _pixels[i] = Color.white;
                }
            }
        }

        private static bool ReadImageSize(byte[] data, out int imageWidth, out int imageHeight)
        {
            imageWidth = 0;
            imageHeight = 0;
            if (data == null)
            {
                return false;
            }
            // PNG: signature, then the IHDR chunk with the width and height, big-endian.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
            {
                imageWidth = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                imageHeight = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            // JPEG: walk the segments up to a start-of-frame marker.
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length)
                {
                    if (data[i] != 0xFF)
                    {
                        return false;
                    }
                    byte marker = data[i + 1];
                    int segmentLength = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        imageHeight = (data[i + 5] << 8) | data[i + 6];
                        imageWidth = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                    i += 2 + segmentLength;
                }
            }
            return false;
        }
    }
}
