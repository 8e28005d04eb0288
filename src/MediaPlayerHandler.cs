/*
 * Awake must run before any other member is used, since it is what fills player; every call and
 * query then goes through the player's Control or Info, with times passed in milliseconds and left
 * unchanged.
 */
using System;
using RenderHeads.Media.AVProVideo;
using UnityEngine;

/// <summary>
/// Sits beside AVPro's MediaPlayer on the object tagged MediaPlayer and hands each call to it; its
/// ReadyToPlay and FinishedPlaying events become OnReadyToPlay and OnEnd.
/// </summary>
public class MediaPlayerHandler : MonoBehaviour, IMediaPlayerHandler
{
    public event Action OnReadyToPlay;
    public event Action OnEnd;

    MediaPlayer player;

    void Awake()
    {
        player = GetComponent<MediaPlayer>();
        player.Events.AddListener(OnMediaPlayerEvent);
    }

    /// <summary>
    /// Any other event type, and the error code, are ignored; an event that arrives when nobody is
    /// subscribed is dropped, not kept for later.
    /// </summary>
    void OnMediaPlayerEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
    {
        if (et == MediaPlayerEvent.EventType.ReadyToPlay && OnReadyToPlay != null)
        {
            OnReadyToPlay();
        }
        else if (et == MediaPlayerEvent.EventType.FinishedPlaying && OnEnd != null)
        {
            OnEnd();
        }
    }

    public void Load(string pathOrUrl)
    {
        // Passing false for autoPlay means the video does not start on its own: playback waits for
        // a call to Play.
        player.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, pathOrUrl, false);
    }

    public void Play()
    {
        player.Control.Play();
    }

    public void Pause()
    {
        player.Control.Pause();
    }

    public void Stop()
    {
        player.Control.Stop();
    }

    public void SeekTo(int ms)
    {
        // The whole milliseconds are passed to Seek as a float time in milliseconds.
        player.Control.Seek(ms);
    }

    public float GetDurationInMs()
    {
        return player.Info.GetDurationMs();
    }

    public float GetCurrentTimeMs()
    {
        return player.Control.GetCurrentTimeMs();
    }
}
