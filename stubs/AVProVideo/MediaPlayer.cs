// Stand-in for AVPro Video (RenderHeads, namespace RenderHeads.Media.AVProVideo): the MediaPlayer
// component that opens a video by path or URL, its events, Control (play position, seek) and Info
// (duration). There is no decoder: opening reads the file (a URL is fetched with UnityWebRequest) and
// takes the duration from its MP4 header ('moov'/'mvhd'); playing moves the position on with the frame
// loop's Time.deltaTime up to the end, raising ReadyToPlay, Started, FirstFrameReady and
// FinishedPlaying as the plug-in does. A file that can't be read or isn't MP4 raises Error.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode
    {
        None = 0,
        LoadFailed = 100,
        DecodeFailed = 200,
    }

    public enum MediaPathType
    {
        AbsolutePathOrURL,
    }

    /// <summary>Where a video is: a path or URL and how to read it.</summary>
    [Serializable]
    public class MediaPath
    {
        public MediaPath(string path, MediaPathType pathType)
        {
            Path = path;
            PathType = pathType;
        }

        internal string Path { get; private set; }
        internal MediaPathType PathType { get; private set; }
    }

    /// <summary>The events of a MediaPlayer: (player, event, error code).</summary>
    [Serializable]
    public class MediaPlayerEvent
    {
        public enum EventType
        {
            MetaDataReady,
            ReadyToPlay,
            Started,
            FirstFrameReady,
            FinishedPlaying,
            Error,
        }

        readonly List<UnityAction<MediaPlayer, EventType, ErrorCode>> m_Listeners = new List<UnityAction<MediaPlayer, EventType, ErrorCode>>();

        public void AddListener(UnityAction<MediaPlayer, EventType, ErrorCode> call) { if (call != null) m_Listeners.Add(call); }

        internal void Invoke(MediaPlayer player, EventType type, ErrorCode code)
        {
            foreach (var l in m_Listeners.ToArray()) l(player, type, code);
        }
    }

    /// <summary>Playback control of the open video.</summary>
    public interface IMediaControl
    {
        bool IsPlaying();
        bool IsFinished();
        /// <summary>Position in seconds.</summary>
        double GetCurrentTime();
        /// <summary>Moves the position to the given seconds (clamped to the video).</summary>
        void Seek(double time);
    }

    /// <summary>Facts about the open video.</summary>
    public interface IMediaInfo
    {
        /// <summary>Length in seconds (0 until it is known).</summary>
        double GetDuration();
    }

    public class MediaPlayer : MonoBehaviour, IMediaControl, IMediaInfo
    {
        [SerializeField] MediaPlayerEvent m_Events = new MediaPlayerEvent();

        MediaPath m_Path;
        UnityWebRequest m_Request;
        bool m_Loaded;
        bool m_Playing;
        bool m_Finished;
        bool m_FirstFrameSent;
        bool m_PlayWhenLoaded;
        double m_Duration;
        double m_Time;

        public MediaPlayerEvent Events { get { return m_Events; } }

        /// <summary>Control of the open video; null while nothing is open.</summary>
        public IMediaControl Control { get { return m_Loaded ? this : null; } }

        /// <summary>Facts of the open video; null while nothing is open.</summary>
        public IMediaInfo Info { get { return m_Loaded ? this : null; } }

        /// <summary>Opens the video (a local path now, a URL over the next frames); autoPlay starts it once ready.</summary>
        public bool OpenMedia(MediaPath path, bool autoPlay = true)
        {
            CloseMedia();
            if (path == null || string.IsNullOrEmpty(path.Path)) return false;
            m_Path = path;
            m_PlayWhenLoaded = autoPlay;
            string p = path.Path;
            if (p.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || p.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                m_Request = UnityWebRequest.Get(p);
                m_Request.SendWebRequest();
                return true;
            }
            if (p.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) p = new Uri(p).LocalPath;
            byte[] data = null;
            try { data = File.ReadAllBytes(p); }
            catch (Exception e) { Debug.LogWarning("[AVProVideo] cannot read " + p + ": " + e.Message); }
            Loaded(data);
            return data != null;
        }

        internal void CloseMedia()
        {
            if (m_Request != null) { m_Request.Dispose(); m_Request = null; }
            m_Loaded = m_Playing = m_Finished = m_FirstFrameSent = false;
            m_Duration = m_Time = 0;
        }

        public void Play()
        {
            if (!m_Loaded) { m_PlayWhenLoaded = true; return; }
            if (m_Finished) { m_Finished = false; m_Time = 0; }
            if (m_Playing) return;
            m_Playing = true;
            m_Events.Invoke(this, MediaPlayerEvent.EventType.Started, ErrorCode.None);
        }

        public void Pause()
        {
            m_PlayWhenLoaded = false;
            m_Playing = false;
        }

        bool IMediaControl.IsPlaying() { return m_Playing; }
        bool IMediaControl.IsFinished() { return m_Finished; }
        double IMediaControl.GetCurrentTime() { return m_Time; }

        void IMediaControl.Seek(double time)
        {
            if (double.IsNaN(time)) return;
            m_Time = Math.Max(0, Math.Min(m_Duration, time));
            m_Finished = false;
        }

        double IMediaInfo.GetDuration() { return m_Duration; }

        void Loaded(byte[] data)
        {
            double seconds;
            if (data == null || !Mp4Duration(data, out seconds))
            {
                if (data != null) Debug.LogWarning("[AVProVideo] not an MP4 video: " + m_Path.Path);
                m_Events.Invoke(this, MediaPlayerEvent.EventType.Error, data == null ? ErrorCode.LoadFailed : ErrorCode.DecodeFailed);
                return;
            }
            m_Duration = seconds;
            m_Loaded = true;
            m_Events.Invoke(this, MediaPlayerEvent.EventType.MetaDataReady, ErrorCode.None);
            m_Events.Invoke(this, MediaPlayerEvent.EventType.ReadyToPlay, ErrorCode.None);
            if (m_PlayWhenLoaded) Play();
        }

        void Update()
        {
            if (m_Request != null && m_Request.isDone)
            {
                var r = m_Request;
                m_Request = null;
                bool ok = string.IsNullOrEmpty(r.error);
                if (!ok) Debug.LogWarning("[AVProVideo] cannot load " + m_Path.Path + ": " + r.error);
                Loaded(ok ? r.downloadHandler.data : null);
                r.Dispose();
            }
            if (!m_Loaded) return;
            if (!m_FirstFrameSent)
            {
                m_FirstFrameSent = true;
                m_Events.Invoke(this, MediaPlayerEvent.EventType.FirstFrameReady, ErrorCode.None);
            }
            if (!m_Playing) return;
            m_Time += Time.deltaTime;
            if (m_Time >= m_Duration)
            {
                m_Time = m_Duration;
                m_Playing = false;
                m_Finished = true;
                m_Events.Invoke(this, MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
            }
        }

        void OnDestroy() { CloseMedia(); }

        /// <summary>Reads the duration from an MP4/QuickTime file's movie header (moov/mvhd).</summary>
        internal static bool Mp4Duration(byte[] d, out double seconds)
        {
            seconds = 0;
            long moovStart, moovEnd;
            if (!FindBox(d, 0, d.Length, "moov", out moovStart, out moovEnd)) return false;
            long s, e;
            if (!FindBox(d, moovStart, moovEnd, "mvhd", out s, out e)) return false;
            if (e - s < 20) return false;
            int version = d[s];
            ulong timescale, duration;
            if (version == 1)
            {
                if (e - s < 32) return false;
                timescale = BE(d, s + 20, 4);
                duration = BE(d, s + 24, 8);
            }
            else
            {
                timescale = BE(d, s + 12, 4);
                duration = BE(d, s + 16, 4);
            }
            if (timescale == 0) return false;
            seconds = (double)duration / timescale;
            return true;
        }

        // Finds a box of that type among the boxes in [start, end); gives its content range.
        static bool FindBox(byte[] d, long start, long end, string type, out long contentStart, out long contentEnd)
        {
            contentStart = contentEnd = 0;
            long pos = start;
            while (pos + 8 <= end)
            {
                long size = (long)BE(d, pos, 4);
                long header = 8;
                if (size == 1)
                {
                    if (pos + 16 > end) return false;
                    size = (long)BE(d, pos + 8, 8);
                    header = 16;
                }
                else if (size == 0) size = end - pos;
                if (size < header || pos + size > end) return false;
                if (d[pos + 4] == type[0] && d[pos + 5] == type[1] && d[pos + 6] == type[2] && d[pos + 7] == type[3])
                {
                    contentStart = pos + header;
                    contentEnd = pos + size;
                    return true;
                }
                pos += size;
            }
            return false;
        }

        static ulong BE(byte[] d, long at, int n)
        {
            ulong v = 0;
            for (int i = 0; i < n; i++) v = (v << 8) | d[at + i];
            return v;
        }
    }
}
