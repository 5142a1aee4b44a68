// Stand-in for UnityEngine's assets and rendering: textures, sprites, clips, materials, text assets, cameras. Nothing is drawn.
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; internal set; }
        public virtual int height { get; internal set; }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5
    }

    public class Texture2D : Texture
    {
        internal byte[] encoded = new byte[0];

        internal Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>
        /// Takes the size from a PNG header; other data leaves the texture as it was and answers false.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
            {
                return false;
            }
            width = ReadBigEndian(data, 16);
            height = ReadBigEndian(data, 20);
            encoded = data;
            return true;
        }

        static int ReadBigEndian(byte[] data, int offset)
        {
            return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
        }

        /// <summary>
        /// Nothing is rendered here, so the pixels read are the blank ones the texture already has.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// Empty here; Unity uploads the pixels to the graphics card.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Gives back the bytes LoadImage last accepted, or an empty array, where Unity encodes the
        /// current pixels.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return encoded;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// Always a new texture, and depthBuffer is ignored; Unity reuses pooled textures.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture { width = width, height = height };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing in this stub, while Unity renders source into dest.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture == null ? string.Empty : texture.name };
        }
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public float depth;

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public bool overrideSorting;
        public int sortingOrder;
        public float scaleFactor = 1f;
    }

    public class CanvasRenderer : Component
    {
    }
}
