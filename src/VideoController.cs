/*
 * Plays one video through an IMediaPlayerHandler found at startup and reached by other scripts via
 * the static Instance. Start resolves the video name, attaches end and ready handlers, then loads;
 * when the handler reports ready, playback begins, the slider range and total-time label are set
 * and vidReady turns true. From then on Update copies the position into the controls each frame,
 * and that sampled seekPos is the base for fast-forward and rewind jumps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Common;

public class VideoController : MonoBehaviour
{
    public VideoControls controls;

    public VRStandardAssets.Utils.VRInput vrInput;

    public GameObject waitText;

    public Text debugText;
    
    public string VideoName;

    [Header("Fast Forward/Rewind in Miliseconds")]
    public int Speed;

    public IMediaPlayerHandler mediaHandler;

    //Just to tell other controllers vid is playing already
    [HideInInspector]
    public bool vidReady;

    string CategoryUrl;


    Coroutine GetAllByCategoryCoroutine;

    public Renderer sphereRenderer;

    Texture initialTexture;

    float seekPos;
    float totalDurationMs;

    public static VideoController Instance;


    /// <summary>
    /// The first instance wins; any later copy destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            GameObject.Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    void Start()
    {
        initialTexture = sphereRenderer.material.mainTexture;

        FindMediaPlayer();

        // A name stored in SessionData overrides the Inspector value.
        if (!string.IsNullOrEmpty(SessionData.VideoName))
        {
            VideoName = SessionData.VideoName;
        }

        mediaHandler.OnEnd += () =>
        {
            mediaHandler.SeekTo(0);
            mediaHandler.Stop();
            controls.Play.gameObject.SetActive(true);
            controls.Pause.gameObject.SetActive(false);
            debugText.text = "Video Ended!";


            SceneNavigator.Instance.LoadScene("VideosMenu");

        };

        mediaHandler.OnReadyToPlay += () =>
        {

            if (waitText != null)
            {
                waitText.gameObject.SetActive(false);
            }

            //play when ready
            mediaHandler.Play();

            //debug
            debugText.text = "Video Ready and Played!";

            //set time label
            totalDurationMs = mediaHandler.GetDurationInMs();
            string totalTime = GetTimeFromMiliseconds(totalDurationMs);
            controls.totalTime.text = totalTime;

            //setup the slider
            SetupSlider(totalDurationMs);

            vidReady = true;


        };

        LoadCurrentVideo();
    }


    void FindMediaPlayer()
    {
        // The first active object tagged MediaPlayer, in the returned order, supplies the handler.
        GameObject[] players = GameObject.FindGameObjectsWithTag("MediaPlayer");

        if (players != null )
        {

            foreach (var p in players)
            {
                if (p.activeSelf)
                {
                    mediaHandler = p.GetComponent<IMediaPlayerHandler>();
                    break;
                }
            }

        }

    }

    void Update()
    {
        // Nothing is read from the handler until the ready handler has set vidReady.
        if (vidReady)
        {
            seekPos = mediaHandler.GetCurrentTimeMs();
            //time strings
            string currentTime = GetTimeFromMiliseconds(seekPos);
            controls.currentTime.text = currentTime;

            //slider progress
            controls.slider.value = seekPos;
        }

    }


    void LoadCurrentVideo()
    {
        List<string> paths = SessionData.StoragePaths;

        string finalPath = string.Empty;

        // Names starting with http are used as URLs; others are searched as files under each
        // storage root's Videos folder, first match winning, e.g. root sdcard and name a.mp4 give
        // /sdcard/Videos/a.mp4.
        if (!VideoName.StartsWith("http"))
        {

            foreach (var path in paths)
            {

                string tmppath = string.Format("/{0}/Videos/{1}", path, VideoName);

                if (File.Exists(tmppath))
                {
                    finalPath = tmppath;
                    //we only support 1 video now, look break
                    break;
                }
            }
        }
        else
        {
            finalPath = VideoName;
        }

        if (!string.IsNullOrEmpty(finalPath))
        {
            mediaHandler.Load(finalPath);
        }
    }


    /// <summary>
    /// Only the minutes and seconds components are shown, so hours drop out: 3,725,000 ms (1 h 2
    /// min 5 s) displays as 02:05.
    /// </summary>
    string GetTimeFromMiliseconds(float ms)
    {
        TimeSpan t = TimeSpan.FromMilliseconds(ms);

        string formattedTime = string.Format("{0}:{1}",t.Minutes.ToString("00"),t.Seconds.ToString("00"));
        return formattedTime;

    }

    void SetupSlider(float totalTime)
    {
        // The slider works in milliseconds, matching the position Update writes.
        controls.slider.maxValue = totalTime;
    }

    public void PauseVideo()
    {
        mediaHandler.Pause();
    }
    public void PlayVideo()
    {
        mediaHandler.Play();
    }

    public void ReplayVideo()
    {
        mediaHandler.SeekTo(0);
        mediaHandler.Play();
    }



    public void FastForward()
    {
        if (vidReady)
        {
            //how many miliseconds to skip at a time
            int jumpMs = Speed;

            // Starts from the position sampled in the last Update and clamps at the duration:
            // Speed 10000 at 55,000 ms of a 60,000 ms video seeks to 60,000.
            int targetSeekPos = (int)seekPos;
            targetSeekPos += jumpMs;

            //make sure we do not exceed the duration
            if (targetSeekPos >= totalDurationMs)
            {
                targetSeekPos = (int)totalDurationMs;
            }

            mediaHandler.SeekTo(targetSeekPos);
        }
    }

    public void Rewind()
    {
        if (vidReady)
        {
            //how many miliseconds to skip at a time
            int jumpMs = Speed;

            // Same scheme backwards, clamped at zero: Speed 10000 at 4,000 ms seeks to 0.
            int targetSeekPos = (int)seekPos;
            targetSeekPos -= jumpMs;

            //make sure we do not go below the start
            if (targetSeekPos <= 0)
            {
                targetSeekPos = 0;
            }

            mediaHandler.SeekTo(targetSeekPos);
        }
    }

    public void LoadNextVideo()
    {
        // Steps cyclically through SessionData.videos: an unknown name gives -1 and so starts at
        // the first entry, and with three videos the one at index 2 wraps to index 0.
        int index = SessionData.videos.IndexOf(VideoName);
        if (index < 0)
        {
            index = -1;
        }
        index = index + 1;
        if (index >= SessionData.videos.Count)
        {
            index = 0;
        }
        VideoName = SessionData.videos[index];
        LoadCurrentVideo();
    }

}
