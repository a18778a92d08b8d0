// Stand-in for AVPro Movie Capture (RenderHeads, namespace RenderHeads.Media.AVProMovieCapture): the
// CaptureFromTexture component, which records a texture frame by frame into a video file in
// _outputFolderPath named after _autoFilenamePrefix. There is no H.264 encoder here: each captured
// frame (one per engine frame, at LateUpdate) is JPEG-encoded and the file is a Motion-JPEG AVI
// (extension .avi), which common players open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace RenderHeads.Media.AVProMovieCapture
{
    public class CaptureFromTexture : MonoBehaviour
    {
        /// <summary>Folder of the video file (created when missing); empty: the working folder.</summary>
        public string _outputFolderPath = "";

        /// <summary>Start of the video's file name (an extension on it is replaced by .avi).</summary>
        public string _autoFilenamePrefix = "MovieCapture";

        /// <summary>Frames per second written into the video.</summary>
        internal float _frameRate = 30f;

        /// <summary>JPEG quality of the frames, 1 to 100.</summary>
        internal int _jpegQuality = 85;

        Texture m_Source;
        MjpegAviWriter m_Writer;
        Texture2D m_ReadBack;

        /// <summary>The path of the video being (or last) written.</summary>
        internal string LastFilePath { get; private set; }

        /// <summary>Sets the texture (RenderTexture or Texture2D) that each frame is taken from.</summary>
        public void SetSourceTexture(Texture texture) { m_Source = texture; }

        /// <summary>Opens the video file; frames are added from the next LateUpdate on. False without a source texture.</summary>
        public bool StartCapture()
        {
            if (m_Writer != null) return true;
            if (m_Source == null || m_Source.width <= 0 || m_Source.height <= 0)
            {
                Debug.LogError("[AVProMovieCapture] no source texture to capture");
                return false;
            }
            string folder = string.IsNullOrEmpty(_outputFolderPath) ? Directory.GetCurrentDirectory() : _outputFolderPath;
            Directory.CreateDirectory(folder);
            string name = Path.GetFileNameWithoutExtension(string.IsNullOrEmpty(_autoFilenamePrefix) ? "MovieCapture" : _autoFilenamePrefix);
            LastFilePath = Path.Combine(folder, name + ".avi");
            m_Writer = new MjpegAviWriter(LastFilePath, m_Source.width, m_Source.height, _frameRate <= 0 ? 30f : _frameRate);
            return true;
        }

        /// <summary>Finishes the video file (skipPendingFrames: nothing is pending here, every frame is written at once).</summary>
        public void StopCapture(bool skipPendingFrames = false)
        {
            if (m_Writer == null) return;
            m_Writer.Close();
            m_Writer = null;
        }

        void LateUpdate()
        {
            if (m_Writer == null || m_Source == null) return;
            m_Writer.AddFrame(Grab().EncodeToJPG(Mathf.Clamp(_jpegQuality, 1, 100)));
        }

        Texture2D Grab()
        {
            var t2 = m_Source as Texture2D;
            if (t2 != null && t2.width == m_Writer.Width && t2.height == m_Writer.Height) return t2;
            if (m_ReadBack == null) m_ReadBack = new Texture2D(m_Writer.Width, m_Writer.Height, TextureFormat.RGBA32, false);
            var rt = m_Source as RenderTexture;
            if (rt != null)
            {
                var prev = RenderTexture.active;
                RenderTexture.active = rt;
                m_ReadBack.ReadPixels(new Rect(0, 0, m_Writer.Width, m_Writer.Height), 0, 0);
                RenderTexture.active = prev;
            }
            else if (t2 != null)
            {
                // Resized since capture started: sample it to the video's size.
                var px = new Color[m_Writer.Width * m_Writer.Height];
                for (int y = 0; y < m_Writer.Height; y++)
                    for (int x = 0; x < m_Writer.Width; x++)
                        px[y * m_Writer.Width + x] = t2.GetPixelBilinear((x + 0.5f) / m_Writer.Width, (y + 0.5f) / m_Writer.Height);
                m_ReadBack.SetPixels(px);
            }
            m_ReadBack.Apply();
            return m_ReadBack;
        }

        void OnDestroy() { StopCapture(); }
        void OnApplicationQuit() { StopCapture(); }
    }

    /// <summary>Writes a Motion-JPEG AVI (RIFF) file: header, 'movi' list of JPEG frames, 'idx1' index.</summary>
    internal sealed class MjpegAviWriter
    {
        readonly FileStream m_File;
        readonly BinaryWriter m_W;
        readonly List<KeyValuePair<uint, uint>> m_Index = new List<KeyValuePair<uint, uint>>();
        readonly float m_Fps;
        long m_MoviStart;
        uint m_MaxFrame;

        public int Width { get; private set; }
        public int Height { get; private set; }

        public MjpegAviWriter(string path, int width, int height, float fps)
        {
            Width = width; Height = height; m_Fps = fps;
            m_File = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
            m_W = new BinaryWriter(m_File, Encoding.ASCII);
            WriteHeaders(0);
            Tag("LIST"); m_W.Write(0u); Tag("movi");
            m_MoviStart = m_File.Position - 4;
        }

        void Tag(string s) { m_W.Write(Encoding.ASCII.GetBytes(s)); }

        void WriteHeaders(uint frames)
        {
            m_File.Position = 0;
            Tag("RIFF"); m_W.Write(0u); Tag("AVI ");
            Tag("LIST"); m_W.Write(4u + 8 + 56 + 8 + 4 + 8 + 56 + 8 + 40); Tag("hdrl");
            Tag("avih"); m_W.Write(56u);
            m_W.Write((uint)Math.Round(1000000.0 / m_Fps));
            m_W.Write((uint)(m_MaxFrame * m_Fps));
            m_W.Write(0u);
            m_W.Write(0x10u);                       // has an index
            m_W.Write(frames);
            m_W.Write(0u);
            m_W.Write(1u);                          // one stream
            m_W.Write(m_MaxFrame);
            m_W.Write((uint)Width); m_W.Write((uint)Height);
            m_W.Write(0u); m_W.Write(0u); m_W.Write(0u); m_W.Write(0u);
            Tag("LIST"); m_W.Write(4u + 8 + 56 + 8 + 40); Tag("strl");
            Tag("strh"); m_W.Write(56u);
            Tag("vids"); Tag("MJPG");
            m_W.Write(0u); m_W.Write((ushort)0); m_W.Write((ushort)0); m_W.Write(0u);
            m_W.Write(1000u);                       // scale
            m_W.Write((uint)Math.Round(m_Fps * 1000)); // rate: fps = rate / scale
            m_W.Write(0u);
            m_W.Write(frames);
            m_W.Write(m_MaxFrame);
            m_W.Write(uint.MaxValue);               // default quality
            m_W.Write(0u);
            m_W.Write((short)0); m_W.Write((short)0); m_W.Write((short)Width); m_W.Write((short)Height);
            Tag("strf"); m_W.Write(40u);
            m_W.Write(40u); m_W.Write(Width); m_W.Write(Height);
            m_W.Write((ushort)1); m_W.Write((ushort)24);
            Tag("MJPG");
            m_W.Write((uint)(Width * Height * 3));
            m_W.Write(0); m_W.Write(0); m_W.Write(0u); m_W.Write(0u);
        }

        public void AddFrame(byte[] jpeg)
        {
            uint offset = (uint)(m_File.Position - m_MoviStart);
            Tag("00dc"); m_W.Write((uint)jpeg.Length); m_W.Write(jpeg);
            if ((jpeg.Length & 1) != 0) m_W.Write((byte)0);
            m_Index.Add(new KeyValuePair<uint, uint>(offset, (uint)jpeg.Length));
            m_MaxFrame = Math.Max(m_MaxFrame, (uint)jpeg.Length);
        }

        public void Close()
        {
            long moviEnd = m_File.Position;
            Tag("idx1"); m_W.Write((uint)(m_Index.Count * 16));
            foreach (var e in m_Index) { Tag("00dc"); m_W.Write(0x10u); m_W.Write(e.Key); m_W.Write(e.Value); }
            long end = m_File.Position;
            WriteHeaders((uint)m_Index.Count);
            m_File.Position = 4; m_W.Write((uint)(end - 8));
            m_File.Position = m_MoviStart - 4; m_W.Write((uint)(moviEnd - m_MoviStart));
            m_W.Flush();
            m_File.Dispose();
        }
    }
}
