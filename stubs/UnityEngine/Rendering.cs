// Stands in for Unity's rendering types (renderers, meshes, materials, sprites, fonts, cameras, canvas,
// textures, screen, particles). Nothing is drawn; they keep the state the game sets and reads.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material mMaterial;
        [System.NonSerialized] private bool mOwnsMaterial;

        public bool enabled = true;

        public Material sharedMaterial
        {
            get { return mMaterial; }
            set { mMaterial = value; mOwnsMaterial = false; }
        }

        // As in Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!mOwnsMaterial && mMaterial != null)
                {
                    mMaterial = new Material(mMaterial.name + " (Instance)");
                    mOwnsMaterial = true;
                }
                return mMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        private Mesh mMesh;
        [System.NonSerialized] private bool mOwnsMesh;

        public Mesh sharedMesh
        {
            get { return mMesh; }
            set { mMesh = value; mOwnsMesh = false; }
        }

        // As in Unity, the first read gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (!mOwnsMesh && mMesh != null)
                {
                    mMesh = new Mesh { name = mMesh.name + " Instance", bounds = mMesh.bounds };
                    mOwnsMesh = true;
                }
                return mMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class Material : Object
    {
        // Stand-in only: a named material for the host's scene.
        public Material(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        // Stand-in only: a named sprite for the host's scene.
        public Sprite(string name) { this.name = name; }
    }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public RenderTexture targetTexture;

        /// <summary>
        /// Nothing is rendered, so a camera with a targetTexture leaves that texture untouched,
        /// unlike Unity.
        /// </summary>
        public void Render() { }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RenderSettings
    {
        public static Color fogColor;
        public static Color ambientEquatorColor;
        public static Color ambientSkyColor;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 720 by 1280 here; Unity reports the real size of the
        /// device's screen.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
    }

    public enum TextureFormat { RGB24 }

    public class RenderTexture : Object
    {
        public static RenderTexture active;

        /// <summary>
        /// The size and depth are ignored, so this texture holds no pixels.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Texture2D : Object
    {
        readonly int width, height;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }

        /// <summary>
        /// ReadPixels reads nothing from the screen here, unlike Unity, which copies the given
        /// rectangle into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        // A valid PNG of this size, every pixel black (8-bit RGB).
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8; header[9] = 2;
            WriteChunk(png, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row);
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(chunk, 4);
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < chunk.Length - 4; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(chunk.Length - 4), ~crc);
            s.Write(chunk);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }
}
