// Stand-in for UnityEngine.Video.VideoPlayer, VideoClip, VideoSource (Unity engine). Nothing is decoded
// or drawn: the player keeps its settings and runs a clock as a player would. Prepare() → the next frame
// prepareCompleted when the url is an existing file (path or file:// url) or an http(s) url (not fetched)
// or a clip is set, else errorReceived. Play() prepares first if needed, then started; after `length`
// (StandInLength, 1 s, as there is no decoder to read the real one) loopPointReached, then it loops or
// stops. Time advances by Time.deltaTime * playbackSpeed. Disabling stops; playOnAwake plays on enable.
using System;
using System.IO;

namespace UnityEngine.Video
{
    /// <summary>
    /// The player changes state through flags, with no real decoding. Prepare and Play only set
    /// m_Preparing, m_PlayWanted or m_Starting and record the current Time.frameCount. Update acts
    /// on those flags only on a later frame, so prepareCompleted and started never fire inside the
    /// call that asked for them. Setting url or clip returns the player to the unprepared state and
    /// resets the time to zero.
    /// </summary>
    public enum VideoSource { VideoClip = 0, Url = 1 }

    public class VideoClip : Object
    {
        public double length { get; set; } = VideoPlayer.StandInLength;
        public double frameRate { get; set; } = VideoPlayer.StandInFrameRate;
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public const double StandInLength = 1.0;
        public const float StandInFrameRate = 30f;

        private string m_Url;
        private VideoClip m_Clip;
        private bool m_Preparing, m_PlayWanted, m_Starting;
        private int m_RequestFrame;
        private double m_Time;

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        public string url { get { return m_Url; } set { m_Url = value; source = VideoSource.Url; Unprepare(); } }
        public VideoClip clip { get { return m_Clip; } set { m_Clip = value; source = VideoSource.VideoClip; Unprepare(); } }
        public VideoSource source { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isPrepared { get; private set; }
        public float playbackSpeed { get; set; } = 1f;

        public double length
        {
            get
            {
                if (!isPrepared) return 0.0;
                return source == VideoSource.VideoClip && m_Clip != null ? m_Clip.length : StandInLength;
            }
        }

        public float frameRate
        {
            get
            {
                if (!isPrepared) return 0f;
                return source == VideoSource.VideoClip && m_Clip != null ? (float)m_Clip.frameRate : StandInFrameRate;
            }
        }

        public ulong frameCount { get { return (ulong)Math.Round(length * frameRate); } }
        public double time { get { return m_Time; } set { m_Time = Math.Clamp(value, 0.0, Math.Max(0.0, length)); } }

        public long frame
        {
            get { return isPrepared ? (long)(m_Time * frameRate) : -1; }
            set { if (isPrepared) time = value / (double)frameRate; }
        }

        private void Unprepare()
        {
            isPrepared = isPlaying = isPaused = m_Preparing = m_PlayWanted = m_Starting = false;
            m_Time = 0.0;
        }

        public void Prepare()
        {
            if (isPrepared || m_Preparing)
            {
                return;
            }
            m_Preparing = true;
            m_RequestFrame = Time.frameCount;
        }

        public void Play()
        {
            if (isPlaying)
            {
                return;
            }
            if (isPrepared && m_Time >= length)
            {
                m_Time = 0.0;
            }
            m_PlayWanted = true;
            Prepare();
            if (isPrepared)
            {
                m_Starting = true;
                m_RequestFrame = Time.frameCount;
            }
        }

        public void Pause()
        {
            if (isPlaying || m_PlayWanted)
            {
                isPlaying = m_PlayWanted = m_Starting = false;
                isPaused = true;
            }
        }

        public void Stop() { Unprepare(); }

        private bool SourceExists()
        {
            if (source == VideoSource.VideoClip)
            {
                return m_Clip != null;
            }
            if (string.IsNullOrEmpty(m_Url))
            {
                return false;
            }
            Uri uri;
            if (Uri.TryCreate(m_Url, UriKind.Absolute, out uri))
            {
                if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    return true;
                }
                if (uri.IsFile)
                {
                    return File.Exists(uri.LocalPath);
                }
                return false;
            }
            return File.Exists(m_Url);
        }

        private void OnEnable()
        {
            if (playOnAwake && (source == VideoSource.Url ? !string.IsNullOrEmpty(m_Url) : m_Clip != null))
            {
                Play();
            }
        }

        private void OnDisable() { Stop(); }

        private void Update()
        {
            if (Time.frameCount <= m_RequestFrame)
            {
                return;
            }
            if (m_Preparing)
            {
                m_Preparing = false;
                if (!SourceExists())
                {
                    m_PlayWanted = false;
                    string msg = "VideoPlayer cannot play " + (source == VideoSource.Url ? "url : " + m_Url : "a missing clip");
                    Debug.LogError(msg);
                    errorReceived?.Invoke(this, msg);
                    return;
                }
                isPrepared = true;
                prepareCompleted?.Invoke(this);
                if (m_PlayWanted && !isPlaying)
                {
                    m_Starting = true;
                }
            }
            if (m_Starting)
            {
                m_Starting = m_PlayWanted = false;
                isPlaying = true;
                isPaused = false;
                started?.Invoke(this);
                return;
            }
            if (!isPlaying)
            {
                return;
            }
            m_Time += Time.deltaTime * playbackSpeed;
            if (m_Time >= length)
            {
                if (isLooping)
                {
                    m_Time = length > 0 ? m_Time % length : 0.0;
                }
                else
                {
                    m_Time = length;
                    isPlaying = false;
                }
                loopPointReached?.Invoke(this);
            }
        }
    }
}
