// Stands in for the maker's web service: the video file of a finished video render (ExportImageType 7/8/9).
// There is no renderer: the video is an MP4 (ISO base media file) of the requested size holding one
// Motion-JPEG track, one frame for each camera frame of the request (videoFramesList, 24 a second),
// each frame the same blank picture; so its length is the path's length that the program sent.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public sealed partial class Service
    {
        /// <summary>Frames a second of a video render (the program sends 24 camera frames a second).</summary>
        const int VideoFramesPerSecond = 24;

        /// <summary>Makes the finished video of a video render task and returns its URL.</summary>
        string VideoFileUrl(RenderTask t)
        {
            int frames = 0;
            try
            {
                var frameList = JObject.Parse(t.InputJson ?? "{}")["videoFramesList"] as JArray;
                frames = frameList == null ? 0 : frameList.Count;
            }
            catch (Newtonsoft.Json.JsonException) { }
            return Store.SaveFile("videos/render" + t.ID + ".mp4", Mp4Video.Write(Math.Max(1, t.Width), Math.Max(1, t.Height), Math.Max(1, frames), VideoFramesPerSecond));
        }
    }

    /// <summary>Writes an MP4 file of one Motion-JPEG video track whose frames all show one blank picture.</summary>
    public static class Mp4Video
    {
        public static byte[] Write(int width, int height, int frames, int fps)
        {
            byte[] jpeg = BlankJpeg(width, height);
            var ftyp = Box("ftyp", Ascii("isom"), U32(0x200), Ascii("isom"), Ascii("iso2"), Ascii("mp41"));
            var mdat = Box("mdat", jpeg);
            long frameAt = ftyp.Length + 8;      // the picture's bytes in mdat; every frame's sample points at them
            const int movieScale = 1000;
            uint movieDuration = (uint)((long)frames * movieScale / fps);
            var moov = Box("moov",
                FullBox("mvhd", 0, 0, U32(0), U32(0), U32(movieScale), U32(movieDuration), U32(0x00010000), U16(0x0100), new byte[10], Matrix(), new byte[24], U32(2)),
                Box("trak",
                    FullBox("tkhd", 0, 3, U32(0), U32(0), U32(1), U32(0), U32(movieDuration), new byte[8], U16(0), U16(0), U16(0), U16(0), Matrix(), U32((uint)width << 16), U32((uint)height << 16)),
                    Box("mdia",
                        FullBox("mdhd", 0, 0, U32(0), U32(0), U32((uint)fps), U32((uint)frames), U16(0x55C4), U16(0)),
                        FullBox("hdlr", 0, 0, U32(0), Ascii("vide"), new byte[12], Ascii("VideoHandler\0")),
                        Box("minf",
                            FullBox("vmhd", 0, 1, new byte[8]),
                            Box("dinf", FullBox("dref", 0, 0, U32(1), FullBox("url ", 0, 1))),
                            Box("stbl",
                                FullBox("stsd", 0, 0, U32(1), Box("jpeg", new byte[6], U16(1), new byte[16], U16((ushort)width), U16((ushort)height),
                                    U32(0x00480000), U32(0x00480000), U32(0), U16(1), CompressorName("Photo - JPEG"), U16(0x18), U16(0xFFFF))),
                                FullBox("stts", 0, 0, U32(1), U32((uint)frames), U32(1)),
                                FullBox("stsc", 0, 0, U32(1), U32(1), U32(1), U32(1)),
                                FullBox("stsz", 0, 0, U32((uint)jpeg.Length), U32((uint)frames)),
                                FullBox("stco", 0, 0, U32((uint)frames), Repeat(U32((uint)frameAt), frames)))))));
            var file = new MemoryStream();
            foreach (var b in new[] { ftyp, mdat, moov }) file.Write(b, 0, b.Length);
            return file.ToArray();
        }

        static byte[] BlankJpeg(int width, int height)
        {
            using (var bmp = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.FromArgb(200, 200, 200));
                bmp.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        static byte[] Box(string type, params byte[][] content)
        {
            var ms = new MemoryStream();
            int size = 8;
            foreach (var c in content) size += c.Length;
            ms.Write(U32((uint)size), 0, 4);
            ms.Write(Ascii(type), 0, 4);
            foreach (var c in content) ms.Write(c, 0, c.Length);
            return ms.ToArray();
        }

        static byte[] FullBox(string type, byte version, uint flags, params byte[][] content)
        {
            var all = new List<byte[]> { U32(((uint)version << 24) | flags) };
            all.AddRange(content);
            return Box(type, all.ToArray());
        }

        // the unity matrix of mvhd/tkhd
        static byte[] Matrix()
        {
            var m = new MemoryStream();
            foreach (uint v in new uint[] { 0x00010000, 0, 0, 0, 0x00010000, 0, 0, 0, 0x40000000 }) m.Write(U32(v), 0, 4);
            return m.ToArray();
        }

        static byte[] CompressorName(string name)
        {
            var b = new byte[32];
            var n = Encoding.ASCII.GetBytes(name);
            b[0] = (byte)n.Length;
            Array.Copy(n, 0, b, 1, n.Length);
            return b;
        }

        static byte[] Repeat(byte[] item, int count)
        {
            var b = new byte[item.Length * count];
            for (int i = 0; i < count; i++) Array.Copy(item, 0, b, i * item.Length, item.Length);
            return b;
        }

        static byte[] Ascii(string s) => Encoding.ASCII.GetBytes(s);

        static byte[] U16(ushort v) => new[] { (byte)(v >> 8), (byte)v };

        static byte[] U32(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
    }
}
