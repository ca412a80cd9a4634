// Stand-in for the Unity engine: asset types (textures, sprites, sounds) that hold values and draw nothing.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] internal int _width = 8;
        [SerializeField] internal int _height = 8;

        public int width { get { return _width; } }

        public int height { get { return _height; } }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            _width = width;
            _height = height;
        }

        private Texture2D()
        {
        }

        /// <summary>A blank texture with the size a PNG header gives, else 8x8.</summary>
        internal static Texture2D FromBytes(byte[] data)
        {
            var texture = new Texture2D();
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                texture._width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                texture._height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return texture;
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }
}
