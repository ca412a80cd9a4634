// Stand-in for the Unity engine: asset types (textures, sprites, sounds) that hold values and draw nothing.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }

        private Texture2D()
        {
        }

        internal static Texture2D FromBytes(byte[] data)
        {
            return new Texture2D();
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }
}
