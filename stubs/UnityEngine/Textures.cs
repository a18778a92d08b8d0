// Stand-in for Unity's textures: Texture, Texture2D with real pixels (get/set, bilinear sampling,
// resize on Reinitialize, PackTextures), RenderTexture (blank targets, active, temporaries), Sprite,
// and ImageConversion (real PNG and JPG encode/decode: see ImageCodecs).
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14
    }

    public enum FilterMode { Bilinear = 1, Trilinear = 2 }

    internal enum TextureWrapMode { Repeat = 0 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;

        internal Texture() { }

        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
        public FilterMode filterMode { internal get; set; } = FilterMode.Bilinear;
        internal TextureWrapMode wrapMode { get; set; }
        public virtual int mipmapCount { get { return 1; } }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] m_Pixels;          // row 0 is the bottom row, as in the engine
        TextureFormat m_Format;
        bool m_MipChain;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Init(width, height, textureFormat, mipChain);
            // a new texture is not blank in the engine either, but the stand-in starts it transparent black
        }

        void Init(int w, int h, TextureFormat format, bool mipChain)
        {
            if (w < 0 || h < 0) throw new ArgumentException("Texture dimensions must be non-negative");
            m_Width = w;
            m_Height = h;
            m_Format = format;
            m_MipChain = mipChain;
            m_Pixels = new Color32[w * h];
        }

        public TextureFormat format { get { return m_Format; } }

        public override int mipmapCount
        {
            get
            {
                if (!m_MipChain) return 1;
                int n = 1, s = Math.Max(m_Width, m_Height);
                while (s > 1) { s >>= 1; n++; }
                return n;
            }
        }

        bool HasAlpha { get { return m_Format != TextureFormat.RGB24 && m_Format != TextureFormat.RGB565 && m_Format != TextureFormat.DXT1; } }

        Color32 Store(Color32 c)
        {
            if (!HasAlpha) c.a = 255;
            if (m_Format == TextureFormat.Alpha8) { c.r = c.g = c.b = 255; }
            return c;
        }

        internal Color32[] RawPixels { get { return m_Pixels; } }

        internal void SetRaw(int w, int h, Color32[] pixels, TextureFormat format)
        {
            m_Width = w;
            m_Height = h;
            m_Pixels = pixels;
            m_Format = format;
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return new Color(0, 0, 0, 0);
            x = Wrap(x, m_Width);
            y = Wrap(y, m_Height);
            return m_Pixels[y * m_Width + x];
        }

        int Wrap(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Repeat) { v %= size; return v < 0 ? v + size : v; }
            return v < 0 ? 0 : v >= size ? size - 1 : v;
        }

        /// <summary>Bilinear sample at normalized (u, v), texel centres at (i + 0.5) / size.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            if (m_Width == 0 || m_Height == 0) return new Color(0, 0, 0, 0);
            float fx = u * m_Width - 0.5f, fy = v * m_Height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color c00 = GetPixel(x0, y0), c10 = GetPixel(x0 + 1, y0), c01 = GetPixel(x0, y0 + 1), c11 = GetPixel(x0 + 1, y0 + 1);
            return Color.Lerp(Color.Lerp(c00, c10, tx), Color.Lerp(c01, c11, tx), ty);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = Store(color);
        }

        public Color[] GetPixels() { return GetPixels(0); }

        /// <summary>
        /// The mip level is ignored: the full-size pixels come back for any level, unlike Unity,
        /// which returns the smaller array of the requested level.
        /// </summary>
        public Color[] GetPixels(int miplevel)
        {
            var r = new Color[m_Pixels.Length];
            for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i];
            return r;
        }

        public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }

        public void SetPixels(Color[] colors) { SetPixels(colors, 0); }

        /// <summary>
        /// The mip level is ignored here too, so level 0 is always written, whereas Unity writes
        /// the pixels of the requested level.
        /// </summary>
        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors == null) throw new ArgumentNullException("colors");
            if (colors.Length < m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Store(colors[i]);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least blockWidth*blockHeight");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Store(colors[i]);
        }

        /// <summary>The pixel bytes in the texture's format (RGBA32/ARGB32/BGRA32/RGB24/Alpha8), bottom row first.</summary>
        public byte[] GetRawTextureData()
        {
            // RGB565, DXT1 and DXT5 fall to the default case and come out as four uncompressed
            // RGBA bytes per pixel. Unity returns their packed or block-compressed bytes instead.
            // Only level 0 is written here even with a mip chain, where Unity appends the bytes of
            // every mip level.
            int bpp = BytesPerPixel;
            var data = new byte[m_Pixels.Length * bpp];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                var c = m_Pixels[i];
                int o = i * bpp;
                switch (m_Format)
                {
                    case TextureFormat.ARGB32: data[o] = c.a; data[o + 1] = c.r; data[o + 2] = c.g; data[o + 3] = c.b; break;
                    case TextureFormat.BGRA32: data[o] = c.b; data[o + 1] = c.g; data[o + 2] = c.r; data[o + 3] = c.a; break;
                    case TextureFormat.RGB24: data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; break;
                    case TextureFormat.Alpha8: data[o] = c.a; break;
                    default: data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; data[o + 3] = c.a; break;
                }
            }
            return data;
        }

        public T[] GetRawTextureData<T>() where T : struct
        {
            // Only byte is accepted, unlike Unity, which reinterprets the raw data as any struct
            // type, such as Color32.
            if (typeof(T) != typeof(byte)) throw new ArgumentException("GetRawTextureData<T>: only byte data here");
            return (T[])(object)GetRawTextureData();
        }

        public void SetPixelData<T>(T[] data, int mipLevel, int sourceDataStartIndex = 0) where T : struct
        {
            var bytes = data as byte[];
            // Only byte arrays are accepted and mipLevel is not used, so the bytes always fill
            // level 0. Unity accepts any struct array and writes the given level.
            if (bytes == null) throw new ArgumentException("SetPixelData<T>: only byte data here");
            LoadRawTextureData(bytes, sourceDataStartIndex);
        }

        void LoadRawTextureData(byte[] data, int start)
        {
            int bpp = BytesPerPixel;
            if (data.Length - start < m_Pixels.Length * bpp) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                int o = start + i * bpp;
                Color32 c;
                switch (m_Format)
                {
                    case TextureFormat.ARGB32: c = new Color32(data[o + 1], data[o + 2], data[o + 3], data[o]); break;
                    case TextureFormat.BGRA32: c = new Color32(data[o + 2], data[o + 1], data[o], data[o + 3]); break;
                    case TextureFormat.RGB24: c = new Color32(data[o], data[o + 1], data[o + 2], 255); break;
                    case TextureFormat.Alpha8: c = new Color32(255, 255, 255, data[o]); break;
                    default: c = new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]); break;
                }
                m_Pixels[i] = c;
            }
        }

        int BytesPerPixel { get { return m_Format == TextureFormat.RGB24 ? 3 : m_Format == TextureFormat.Alpha8 ? 1 : 4; } }

        /// <summary>Uploads to the GPU in the engine; here the pixels are already where they are read from.</summary>
        public void Apply() { }

        /// <summary>
        /// Both flags are ignored. In Unity, makeNoLongerReadable set to true makes later GetPixels
        /// calls fail; here those calls keep working.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        /// <summary>Reads a rectangle of the active RenderTexture (or the screen: blank) into the texture at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            var rt = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                {
                    int dx = destX + i, dy = destY + j;
                    if (dx < 0 || dy < 0 || dx >= m_Width || dy >= m_Height) continue;
                    Color32 c = rt != null ? rt.Read(sx + i, sy + j) : new Color32(0, 0, 0, 255);
                    m_Pixels[dy * m_Width + dx] = Store(c);
                }
        }

        /// <summary>Packs the textures side by side in rows (shelf packing) into this texture; returns their UV rects.</summary>
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            var rects = new Rect[textures.Length];
            var pos = new Vector2[textures.Length];
            int x = 0, y = 0, rowH = 0, w = 0, h = 0;
            for (int i = 0; i < textures.Length; i++)
            {
                var t = textures[i];
                int tw = t == null ? 0 : t.width, th = t == null ? 0 : t.height;
                if (x > 0 && x + tw > maximumAtlasSize) { x = 0; y += rowH + padding; rowH = 0; }
                pos[i] = new Vector2(x, y);
                x += tw + padding;
                rowH = Math.Max(rowH, th);
                w = Math.Max(w, x - padding);
                h = Math.Max(h, y + th);
            }
            // Textures that reach past maximumAtlasSize are cropped at the atlas edge here, while
            // their rects keep their full size and can run past 1. Unity scales the textures down
            // to fit instead.
            w = Math.Max(1, Math.Min(w, maximumAtlasSize));
            h = Math.Max(1, Math.Min(h, maximumAtlasSize));
            Init(w, h, TextureFormat.RGBA32, m_MipChain);
            for (int i = 0; i < textures.Length; i++)
            {
                var t = textures[i];
                if (t == null) continue;
                int px = (int)pos[i].x, py = (int)pos[i].y;
                for (int j = 0; j < t.height; j++)
                    for (int k = 0; k < t.width; k++)
                        if (px + k < w && py + j < h) m_Pixels[(py + j) * w + px + k] = t.m_Pixels[j * t.width + k];
                rects[i] = new Rect((float)px / w, (float)py / h, (float)t.width / w, (float)t.height / h);
            }
            return rects;
        }

        internal override Object CloneAsset()
        {
            var t = new Texture2D(m_Width, m_Height, m_Format, m_MipChain);
            Array.Copy(m_Pixels, t.m_Pixels, m_Pixels.Length);
            t.filterMode = filterMode;
            t.wrapMode = wrapMode;
            t.name = name + "(Clone)";
            return t;
        }
    }

    public enum RenderTextureFormat { Default = 7 }

    public enum RenderTextureReadWrite { Default = 0, Linear = 1 }

    /// <summary>A render target: no renderer draws into it, so it holds what Graphics.Blit copied (else blank black).</summary>
    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_Pool = new List<RenderTexture>();
        internal Color32[] m_Pixels;

        public static RenderTexture active { get; set; }

        internal RenderTexture(int width, int height, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.format = format;
            Clear();
        }

        internal RenderTextureFormat format { get; set; }

        internal void Clear()
        {
            m_Pixels = new Color32[Math.Max(0, m_Width * m_Height)];
            m_FilledWith = null;
            Fill(new Color32(0, 0, 0, 255));
        }

        Color32? m_FilledWith;

        /// <summary>Fills the whole target with one colour (skipped when it already holds just that).</summary>
        internal void Fill(Color32 c)
        {
            if (m_FilledWith.HasValue && m_FilledWith.Value.r == c.r && m_FilledWith.Value.g == c.g && m_FilledWith.Value.b == c.b && m_FilledWith.Value.a == c.a) return;
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = c;
            m_FilledWith = c;
        }

        internal void Touched() { m_FilledWith = null; }

        internal Color32 Read(int x, int y)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return new Color32(0, 0, 0, 255);
            return m_Pixels[y * m_Width + x];
        }

        public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Default); }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default, RenderTextureReadWrite.Default); }

        /// <summary>
        /// A pooled target is reused when its width, height and format match; depthBuffer and
        /// readWrite play no part. Unity also tells temporaries apart by depth buffer and
        /// read/write mode.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            lock (s_Pool)
                for (int i = 0; i < s_Pool.Count; i++)
                {
                    var rt = s_Pool[i];
                    if (rt.m_Width == width && rt.m_Height == height && rt.format == format)
                    {
                        s_Pool.RemoveAt(i);
                        rt.Clear();
                        return rt;
                    }
                }
            return new RenderTexture(width, height, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null) return;
            lock (s_Pool) if (!s_Pool.Contains(temp)) s_Pool.Add(temp);
        }
    }

    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;

        Sprite() { }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }

        /// <summary>The pivot places the sprite in the world (no renderer here): it is not kept.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) throw new ArgumentNullException("texture");
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
                return null;
            }
            return new Sprite { m_Texture = texture, m_Rect = rect, name = texture.name };
        }
    }

    /// <summary>Real PNG and JPG encoding/decoding of Texture2D pixels.</summary>
    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            return ImageCodecs.EncodePng(tex.width, tex.height, tex.RawPixels);
        }

        public static byte[] EncodeToJPG(this Texture2D tex) { return EncodeToJPG(tex, 75); }

        public static byte[] EncodeToJPG(this Texture2D tex, int quality)
        {
            return ImageCodecs.EncodeJpg(tex.width, tex.height, tex.RawPixels, quality);
        }

        /// <summary>Replaces the texture's size and pixels with the PNG/JPG image; false if the data is no such image.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data) { return LoadImage(tex, data, false); }

        /// <summary>
        /// markNonReadable is ignored, so the texture stays readable, unlike Unity, which frees the
        /// CPU copy when it is true.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            int w, h;
            Color32[] px;
            bool png;
            if (!ImageCodecs.Decode(data, out w, out h, out px, out png)) return false;
            tex.SetRaw(w, h, px, png ? TextureFormat.RGBA32 : TextureFormat.RGB24);
            return true;
        }
    }
}
