// Stand-in for Unity's asset types: TextAsset, Sprite, Texture/Texture2D (+ImageConversion), AudioClip, Material,
// Shader, Font, RuntimeAnimatorController. Art is a blank placeholder (no pixels, no sound).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }

        public byte[] bytes => (byte[])m_Bytes.Clone();
        /// <summary>The bytes as UTF-8 text (a byte order mark dropped).</summary>
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() => text;
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        /// <summary>The encoded image last loaded (LoadImage), given back by EncodeToPNG.</summary>
        internal byte[] m_Encoded;

        Texture2D() : this(64, 64) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The format and mipChain arguments are ignored. The texture keeps only a width and
        /// height, with no pixels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
        }

    }

    /// <summary>PNG/JPEG data: the size is read from the header and the bytes are kept.</summary>
    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);
        /// <summary>
        /// markNonReadable is ignored. Only the header's size is read and the encoded bytes are
        /// kept; nothing is decoded into pixels as Unity does.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (data == null || !TryReadSize(data, out int w, out int h))
            {
                tex.m_Width = tex.m_Height = 8;
                tex.m_Encoded = null;
                return false;
            }
            tex.m_Width = w;
            tex.m_Height = h;
            tex.m_Encoded = (byte[])data.Clone();
            return true;
        }

        static bool TryReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return w > 0 && h > 0;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            for (int i = 2; i + 9 < d.Length;)
            {
                if (d[i] != 0xFF) return false;
                byte marker = d[i + 1];
                int len = d[i + 2] << 8 | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = d[i + 5] << 8 | d[i + 6];
                    w = d[i + 7] << 8 | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + len;
            }
            return false;
        }

        /// <summary>The loaded PNG bytes, else a blank (transparent) PNG of the texture's size.</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            // Unity encodes the texture's current pixels. This stub gives back a loaded PNG file
            // unchanged, and a texture loaded from JPEG or never loaded becomes a fully
            // transparent PNG of its size.
            byte[] e = tex.m_Encoded;
            if (e != null && e.Length > 3 && e[1] == (byte)'P') return (byte[])e.Clone();
            int w = Math.Max(1, tex.width), h = Math.Max(1, tex.height);
            var raw = new byte[(w * 4 + 1) * h];
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            Put(ihdr, 0, w);
            Put(ihdr, 4, h);
            ihdr[8] = 8;
            ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            Put(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            var tail = new byte[4];
            Put(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }
    }

    public class Sprite : Object
    {
        Texture2D m_Texture;
        Sprite() { rect = new Rect(0f, 0f, 100f, 100f); }

        public Texture2D texture => m_Texture ?? (m_Texture = new Texture2D((int)rect.width, (int)rect.height) { name = name });
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) { Debug.LogError("Sprite.Create: texture is null"); return null; }
            return new Sprite { m_Texture = texture, rect = rect };
        }
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }
        /// <summary>
        /// This stub always reports 1 second, whereas Unity gives the clip's real length.
        /// </summary>
        public float length { get; private set; } = 1f;
    }

    public class Material : Object
    {
        Material() { }
    }

    public class RuntimeAnimatorController : Object
    {
        protected RuntimeAnimatorController() { }
    }
}
