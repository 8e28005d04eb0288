// Stand-in for AVPro Video's MediaPlayer (RenderHeads.Media.AVProVideo): it plays on a clock, with
// no pixels. Opening reads the file, or downloads an http(s) URL, and takes the duration from the
// MP4 mvhd box; ReadyToPlay follows on a later frame, and FinishedPlaying once the time reaches it.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode { None }

    public class MediaPlayerEvent
    {
        /// <summary>
        /// This stub has only these two event types, whereas AVPro's EventType also includes Error,
        /// so when a video fails to open here the failure is only logged in Update and no event is
        /// raised.
        /// </summary>
        public enum EventType { ReadyToPlay, FinishedPlaying }

        event Action<MediaPlayer, EventType, ErrorCode> listeners;

        public void AddListener (Action<MediaPlayer, EventType, ErrorCode> call) => listeners += call;

        internal void Invoke (MediaPlayer player, EventType type) => listeners?.Invoke(player, type, ErrorCode.None);
    }

    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation { AbsolutePathOrURL }

        static readonly HttpClient web = new HttpClient();
        public readonly MediaPlayerEvent Events = new MediaPlayerEvent();
        Task<float> loading;
        float durationMs, timeMs;
        bool ready, playing, autoPlay;

        // The plug-in's control and info interfaces are this player itself.
        public MediaPlayer Control => this;
        public MediaPlayer Info => this;

        public bool OpenVideoFromFile (FileLocation location, string path, bool autoPlay)
        {
            this.autoPlay = autoPlay;
            ready = playing = false;
            durationMs = timeMs = 0;
            loading = Task.Run(() => ReadDurationMs(path.StartsWith("http") ? new MemoryStream(web.GetByteArrayAsync(path).Result) : File.OpenRead(path)));
            return true;
        }

        public void Play () => playing = ready;
        public void Pause () => playing = false;
        public void Stop () => playing = false;
        public void Seek (float timeMs) => this.timeMs = Math.Clamp(timeMs, 0, durationMs);
        public float GetCurrentTimeMs () => timeMs;
        public float GetDurationMs () => durationMs;
        public bool IsPlaying () => playing;

        void Update ()
        {
            if (loading != null && loading.IsCompleted)
            {
                if (loading.IsFaulted)
                {
                    Debug.Log("MediaPlayer: cannot open the video: " + loading.Exception.GetBaseException().Message);
                }
                else
                {
                    durationMs = loading.Result;
                    ready = true;
                    playing = autoPlay;
                    Events.Invoke(this, MediaPlayerEvent.EventType.ReadyToPlay);
                }
                loading = null;
            }
            if (playing)
            {
                timeMs = Math.Min(timeMs + Time.deltaTime * 1000, durationMs);
                if (timeMs >= durationMs)
                {
                    playing = false;
                    Events.Invoke(this, MediaPlayerEvent.EventType.FinishedPlaying);
                }
            }
        }

        /// <summary>Walks the boxes to moov's mvhd: version 1 has 64-bit times, version 0 32-bit ones.</summary>
        static float ReadDurationMs (Stream stream)
        {
            using (stream)
            {
                var reader = new BinaryReader(stream);
                long end = stream.Length;
                while (stream.Position + 8 <= end)
                {
                    long start = stream.Position;
                    long size = BinaryPrimitives.ReadUInt32BigEndian(reader.ReadBytes(4));
                    string type = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    size = size == 1 ? (long)BinaryPrimitives.ReadUInt64BigEndian(reader.ReadBytes(8)) : size == 0 ? end - start : size;
                    if (type == "moov")
                    {
                        end = start + size;
                        continue;
                    }
                    if (type == "mvhd")
                    {
                        bool wide = reader.ReadByte() == 1;
                        reader.ReadBytes(wide ? 19 : 11);
                        uint timescale = BinaryPrimitives.ReadUInt32BigEndian(reader.ReadBytes(4));
                        ulong duration = wide ? BinaryPrimitives.ReadUInt64BigEndian(reader.ReadBytes(8)) : BinaryPrimitives.ReadUInt32BigEndian(reader.ReadBytes(4));
                        return duration * 1000f / timescale;
                    }
                    stream.Position = start + size;
                }
                throw new InvalidDataException("no mvhd box");
            }
        }
    }
}
