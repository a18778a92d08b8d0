// Stands in for the maker's web service: its render farm has no stand-in, so a render is a blank PNG made here.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace StandInServer
{
    /// <summary>A tiny PNG encoder (8-bit RGB, filter 0, zlib = header + raw deflate + Adler-32).</summary>
    public static class Png
    {
        static readonly uint[] CrcTable = MakeCrcTable();

        static uint[] MakeCrcTable()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        public static uint Crc32(byte[] data, int offset, int count)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++) c = CrcTable[(c ^ data[i]) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }

        public static uint Adler32(byte[] data)
        {
            const uint Mod = 65521;
            uint a = 1, b = 0;
            foreach (var x in data) { a = (a + x) % Mod; b = (b + a) % Mod; }
            return (b << 16) | a;
        }

        /// <summary>A PNG of one plain colour (default light grey), width x height clamped to 1..8192.</summary>
        public static byte[] Blank(int width, int height, byte r = 230, byte g = 230, byte b = 230)
        {
            width = Math.Max(1, Math.Min(8192, width));
            height = Math.Max(1, Math.Min(8192, height));
            int stride = width * 3 + 1;
            var raw = new byte[stride * height];
            for (int y = 0; y < height; y++)
            {
                int o = y * stride;
                raw[o] = 0; // filter: none
                for (int x = 0; x < width; x++) { raw[o + 1 + x * 3] = r; raw[o + 2 + x * 3] = g; raw[o + 3 + x * 3] = b; }
            }
            return Encode(width, height, raw);
        }

        static byte[] Encode(int width, int height, byte[] filteredRgb)
        {
            byte[] deflated;
            using (var ms = new MemoryStream())
            {
                using (var ds = new DeflateStream(ms, CompressionLevel.Optimal, true)) ds.Write(filteredRgb, 0, filteredRgb.Length);
                deflated = ms.ToArray();
            }
            var zlib = new MemoryStream();
            zlib.WriteByte(0x78); zlib.WriteByte(0x9C);
            zlib.Write(deflated, 0, deflated.Length);
            WriteBE(zlib, Adler32(filteredRgb));

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream();
            WriteBE(ihdr, (uint)width); WriteBE(ihdr, (uint)height);
            ihdr.WriteByte(8); ihdr.WriteByte(2); ihdr.WriteByte(0); ihdr.WriteByte(0); ihdr.WriteByte(0);
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", zlib.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteBE(s, (uint)data.Length);
            var td = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, td, 0);
            Buffer.BlockCopy(data, 0, td, 4, data.Length);
            s.Write(td, 0, td.Length);
            WriteBE(s, Crc32(td, 0, td.Length));
        }

        static void WriteBE(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }
    }
}
