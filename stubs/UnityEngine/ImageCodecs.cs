// Stand-in for the engine's image codecs: an own PNG encoder/decoder (zlib through DeflateStream with
// its 2-byte header and Adler-32) and JPG through System.Drawing (libgdiplus under Mono).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using UnityEngine;

namespace StandIn
{
    /// <summary>
    /// Turns PNG and JPG bytes into Color32 arrays stored bottom row first, and back again. Decode
    /// chooses the PNG reader when the data starts with the PNG signature, or the System.Drawing
    /// reader when it starts with 0xFF 0xD8. Any exception becomes a logged warning and a false
    /// result. The PNG reader collects the IHDR, PLTE, tRNS and IDAT chunks and inflates the joined
    /// IDAT data after skipping its 2-byte zlib header. It then undoes each row's filter and
    /// samples every pixel, whether plain or Adam7-interlaced. EncodePng writes 8-bit RGBA rows
    /// with the Sub filter, and EncodeJpg saves through a GDI+ JPEG encoder with quality clamped to
    /// 1..100.
    /// </summary>
    internal static class ImageCodecs
    {
        static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        internal static bool Decode(byte[] data, out int w, out int h, out Color32[] pixels, out bool png)
        {
            w = h = 0;
            pixels = null;
            png = data.Length > 8 && StartsWith(data, PngSignature);
            try
            {
                if (png) return DecodePng(data, out w, out h, out pixels);
                if (data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8) return DecodeWithDrawing(data, out w, out h, out pixels);
            }
            catch (Exception e)
            {
                Debug.LogWarning("image decode failed: " + e.Message);
            }
            return false;
        }

        static bool StartsWith(byte[] data, byte[] prefix)
        {
            for (int i = 0; i < prefix.Length; i++) if (data[i] != prefix[i]) return false;
            return true;
        }

        // ---------------- PNG ----------------

        internal static byte[] EncodePng(int w, int h, Color32[] px)
        {
            var ms = new MemoryStream();
            ms.Write(PngSignature, 0, 8);
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)w);
            WriteBE(ihdr, 4, (uint)h);
            ihdr[8] = 8; ihdr[9] = 6; ihdr[10] = 0; ihdr[11] = 0; ihdr[12] = 0;
            WriteChunk(ms, "IHDR", ihdr);
            // raw scanlines, top row first (the texture keeps the bottom row first), filter "Sub"
            var raw = new byte[(w * 4 + 1) * h];
            int o = 0;
            for (int y = h - 1; y >= 0; y--)
            {
                raw[o++] = 1;
                int rowStart = o;
                for (int x = 0; x < w; x++)
                {
                    var c = px[y * w + x];
                    raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b; raw[o++] = c.a;
                }
                for (int i = w * 4 - 1; i >= 4; i--) raw[rowStart + i] = (byte)(raw[rowStart + i] - raw[rowStart + i - 4]);
            }
            WriteChunk(ms, "IDAT", Zlib(raw));
            WriteChunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        static byte[] Zlib(byte[] raw)
        {
            var ms = new MemoryStream();
            ms.WriteByte(0x78); ms.WriteByte(0x9C);
            using (var ds = new DeflateStream(ms, CompressionMode.Compress, true)) ds.Write(raw, 0, raw.Length);
            uint adler = Adler32(raw);
            var a = new byte[4];
            WriteBE(a, 0, adler);
            ms.Write(a, 0, 4);
            return ms.ToArray();
        }

        static uint Adler32(byte[] data)
        {
            uint s1 = 1, s2 = 0;
            foreach (byte b in data)
            {
                s1 = (s1 + b) % 65521;
                s2 = (s2 + s1) % 65521;
            }
            return (s2 << 16) | s1;
        }

        static void WriteBE(byte[] buf, int off, uint v)
        {
            buf[off] = (byte)(v >> 24); buf[off + 1] = (byte)(v >> 16); buf[off + 2] = (byte)(v >> 8); buf[off + 3] = (byte)v;
        }

        static uint ReadBE(byte[] buf, int off) { return (uint)(buf[off] << 24 | buf[off + 1] << 16 | buf[off + 2] << 8 | buf[off + 3]); }

        static uint[] s_CrcTable;

        static uint Crc(byte[] type, byte[] data)
        {
            if (s_CrcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_CrcTable = t;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (var b in type) crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            foreach (var b in data) crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            WriteBE(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            var t = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(t, 0, 4);
            s.Write(data, 0, data.Length);
            var crc = new byte[4];
            WriteBE(crc, 0, Crc(t, data));
            s.Write(crc, 0, 4);
        }

        static bool DecodePng(byte[] data, out int w, out int h, out Color32[] pixels)
        {
            w = h = 0;
            pixels = null;
            int pos = 8, bitDepth = 0, colorType = 0, interlace = 0;
            byte[] palette = null, trns = null;
            var idat = new MemoryStream();
            while (pos + 8 <= data.Length)
            {
                int len = (int)ReadBE(data, pos);
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                int start = pos + 8;
                if (start + len > data.Length) return false;
                switch (type)
                {
                    case "IHDR":
                        w = (int)ReadBE(data, start); h = (int)ReadBE(data, start + 4);
                        bitDepth = data[start + 8]; colorType = data[start + 9]; interlace = data[start + 12];
                        break;
                    case "PLTE": palette = Slice(data, start, len); break;
                    case "tRNS": trns = Slice(data, start, len); break;
                    case "IDAT": idat.Write(data, start, len); break;
                }
                pos = start + len + 4;
                if (type == "IEND") break;
            }
            if (w <= 0 || h <= 0) return false;
            int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
            if (channels == 0) return false;
            byte[] raw = Inflate(idat.ToArray());
            int bitsPerPixel = channels * bitDepth;
            int bpp = Math.Max(1, bitsPerPixel / 8);
            var outPx = new Color32[w * h];
            if (interlace == 0)
            {
                int stride = (w * bitsPerPixel + 7) / 8;
                byte[] img = Unfilter(raw, 0, w, h, stride, bpp);
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                        outPx[(h - 1 - y) * w + x] = Sample(img, y * stride, x, bitDepth, colorType, palette, trns);
            }
            else
            {
                // Adam7
                int[] sx = { 0, 4, 0, 2, 0, 1, 0 }, sy = { 0, 0, 4, 0, 2, 0, 1 }, dx = { 8, 8, 4, 4, 2, 2, 1 }, dy = { 8, 8, 8, 4, 4, 2, 2 };
                int offset = 0;
                for (int p = 0; p < 7; p++)
                {
                    int pw = (w - sx[p] + dx[p] - 1) / dx[p], ph = (h - sy[p] + dy[p] - 1) / dy[p];
                    if (pw <= 0 || ph <= 0) continue;
                    int stride = (pw * bitsPerPixel + 7) / 8;
                    byte[] img = Unfilter(raw, offset, pw, ph, stride, bpp);
                    offset += (stride + 1) * ph;
                    for (int y = 0; y < ph; y++)
                        for (int x = 0; x < pw; x++)
                        {
                            int X = sx[p] + x * dx[p], Y = sy[p] + y * dy[p];
                            outPx[(h - 1 - Y) * w + X] = Sample(img, y * stride, x, bitDepth, colorType, palette, trns);
                        }
                }
            }
            pixels = outPx;
            return true;
        }

        static byte[] Slice(byte[] d, int s, int n) { var r = new byte[n]; Array.Copy(d, s, r, 0, n); return r; }

        static byte[] Inflate(byte[] z)
        {
            using (var input = new MemoryStream(z, 2, z.Length - 2))
            using (var ds = new DeflateStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                ds.CopyTo(output);
                return output.ToArray();
            }
        }

        static byte[] Unfilter(byte[] raw, int offset, int w, int h, int stride, int bpp)
        {
            var img = new byte[stride * h];
            for (int y = 0; y < h; y++)
            {
                int f = raw[offset + y * (stride + 1)];
                int src = offset + y * (stride + 1) + 1, dst = y * stride, prev = dst - stride;
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? img[dst + i - bpp] : 0;
                    int b = y > 0 ? img[prev + i] : 0;
                    int c = y > 0 && i >= bpp ? img[prev + i - bpp] : 0;
                    int x = raw[src + i];
                    switch (f)
                    {
                        case 1: x += a; break;
                        case 2: x += b; break;
                        case 3: x += (a + b) / 2; break;
                        case 4:
                            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                            x += pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
                            break;
                    }
                    img[dst + i] = (byte)x;
                }
            }
            return img;
        }

        static int Value(byte[] img, int rowOff, int index, int bitDepth)
        {
            switch (bitDepth)
            {
                case 8: return img[rowOff + index];
                case 16: return img[rowOff + index * 2];     // high byte
                default:
                    int bit = index * bitDepth;
                    int b = img[rowOff + bit / 8];
                    int shift = 8 - bitDepth - bit % 8;
                    int v = (b >> shift) & ((1 << bitDepth) - 1);
                    return v;
            }
        }

        static Color32 Sample(byte[] img, int rowOff, int x, int bitDepth, int colorType, byte[] palette, byte[] trns)
        {
            int scale = bitDepth < 8 ? 255 / ((1 << bitDepth) - 1) : 1;
            switch (colorType)
            {
                case 0:
                    {
                        int raw = Value(img, rowOff, x, bitDepth);
                        byte g = (byte)(raw * scale);
                        byte a = 255;
                        if (trns != null && trns.Length >= 2 && ((trns[0] << 8 | trns[1]) >> (bitDepth == 16 ? 8 : 0)) == raw) a = 0;
                        return new Color32(g, g, g, a);
                    }
                case 2:
                    return new Color32((byte)Value(img, rowOff, x * 3, bitDepth), (byte)Value(img, rowOff, x * 3 + 1, bitDepth), (byte)Value(img, rowOff, x * 3 + 2, bitDepth), 255);
                case 3:
                    {
                        int i = Value(img, rowOff, x, bitDepth);
                        if (palette == null || i * 3 + 2 >= palette.Length) return new Color32(0, 0, 0, 255);
                        byte a = trns != null && i < trns.Length ? trns[i] : (byte)255;
                        return new Color32(palette[i * 3], palette[i * 3 + 1], palette[i * 3 + 2], a);
                    }
                case 4:
                    {
                        byte g = (byte)Value(img, rowOff, x * 2, bitDepth);
                        return new Color32(g, g, g, (byte)Value(img, rowOff, x * 2 + 1, bitDepth));
                    }
                default:
                    return new Color32((byte)Value(img, rowOff, x * 4, bitDepth), (byte)Value(img, rowOff, x * 4 + 1, bitDepth), (byte)Value(img, rowOff, x * 4 + 2, bitDepth), (byte)Value(img, rowOff, x * 4 + 3, bitDepth));
            }
        }

        // ---------------- JPG (System.Drawing) ----------------

        static bool DecodeWithDrawing(byte[] data, out int w, out int h, out Color32[] pixels)
        {
            using (var ms = new MemoryStream(data))
            using (var src = new Bitmap(ms))
            using (var bmp = new Bitmap(src.Width, src.Height, PixelFormat.Format32bppArgb))
            {
                using (var g = System.Drawing.Graphics.FromImage(bmp)) g.DrawImage(src, 0, 0, src.Width, src.Height);
                w = bmp.Width;
                h = bmp.Height;
                var bd = bmp.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                var buf = new byte[bd.Stride * h];
                Marshal.Copy(bd.Scan0, buf, 0, buf.Length);
                int stride = bd.Stride;
                bmp.UnlockBits(bd);
                pixels = new Color32[w * h];
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                    {
                        int o = y * stride + x * 4;
                        pixels[(h - 1 - y) * w + x] = new Color32(buf[o + 2], buf[o + 1], buf[o], 255);
                    }
                return true;
            }
        }

        internal static byte[] EncodeJpg(int w, int h, Color32[] px, int quality)
        {
            if (w <= 0 || h <= 0) return new byte[0];
            using (var bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb))
            {
                var bd = bmp.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                var buf = new byte[bd.Stride * h];
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                    {
                        var c = px[(h - 1 - y) * w + x];
                        int o = y * bd.Stride + x * 3;
                        buf[o] = c.b; buf[o + 1] = c.g; buf[o + 2] = c.r;
                    }
                Marshal.Copy(buf, 0, bd.Scan0, buf.Length);
                bmp.UnlockBits(bd);
                ImageCodecInfo codec = null;
                foreach (var ci in ImageCodecInfo.GetImageEncoders())
                    if (ci.FormatID == ImageFormat.Jpeg.Guid) codec = ci;
                var ps = new EncoderParameters(1);
                ps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Mathf.Clamp(quality, 1, 100));
                using (var ms = new MemoryStream())
                {
                    if (codec != null) bmp.Save(ms, codec, ps);
                    else bmp.Save(ms, ImageFormat.Jpeg);
                    return ms.ToArray();
                }
            }
        }
    }
}
