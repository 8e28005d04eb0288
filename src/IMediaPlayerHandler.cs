using System;

/// <summary>
/// The video player as VideoController drives it; times are in milliseconds.
/// </summary>
public interface IMediaPlayerHandler
{
    event Action OnReadyToPlay;
    event Action OnEnd;

    void Load(string pathOrUrl);
    void Play();
    void Pause();
    void Stop();
    void SeekTo(int ms);
    float GetDurationInMs();
    float GetCurrentTimeMs();
}
