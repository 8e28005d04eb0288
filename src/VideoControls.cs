/*
 * Wires each button in SetupButtons to reset the activity timer and call the matching
 * VideoController method. Fast forward and rewind only raise a flag on selection; Update then
 * seeks every frame while that flag holds and gaze stays on the button, dropping the flag once
 * gaze leaves. CheckIsOver recomputes IsOver each frame, and ToggleControls reads it to decide
 * whether a gaze click should show or hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;

/// <summary>
/// VideoControls.cs
/// This class manages the video player controls state and transitions
/// Also gives access to the main VideoController.cs to play the methods on the video player
/// Manages the gaze controls panel, turning holds on fast forward and rewind into repeated
/// seeks and tracking whether the gaze is over any control.
/// </summary>
public class VideoControls : MonoBehaviour
{
    public GameObject Container;

    //pitch and yaw realtive to the main camera
    public RotateToCamera rotator;

    [Header("Buttons")]
    public VideoControlsButton Play;
    public VideoControlsButton Pause;
    public VideoControlsButton NextVideo;
    public VideoControlsButton Replay;
    public VideoControlsButton Fastforward;
    public VideoControlsButton Rewind;
    public VideoControlsButton HomeButton;
    public VideoControlsButton Close;

    public float JumpSeconds;

    [Header("Video Controls")]
    public Slider slider;
    public Text currentTime;
    public Text totalTime;
    public Text debugText;

    bool isDown;
    bool ffSelected;
    bool revSelected;

    /// <summary>
    /// Seconds since the last control interaction; every button handler except Close resets it.
    /// </summary>
    float timeSinceLastActivity;


    public bool IsOver
    {
        get; set;
    }

    void Start()
    {
        // Every gaze click from VRInput reaches ToggleControls, including clicks on buttons, which
        // is why it checks IsOver.
        VRStandardAssets.Utils.VRInput.Instance.OnClick += ToggleControls;
        SetupButtons();
    }

    void Update()
    {

        if (ffSelected)
        {
            // With Speed 1000 at 60 fps, holding gaze here advances about 60 seconds of video per
            // real second.
            if (Fastforward.IsOver)
            {
                ResetAcitvityTimer();
                VideoController.Instance.FastForward();
            }
            else
            {
                ffSelected = false;
            }
        }

        if (revSelected)
        {
            if (Rewind.IsOver)
            {
                ResetAcitvityTimer();
                VideoController.Instance.Rewind();
            }
            else
            {
                revSelected = false;
            }
        }

        CheckIsOver();

    }


    void CheckActivityTimer()
    {
        timeSinceLastActivity += Time.deltaTime;
        // Five seconds without interaction hides the panel, about 300 frames at 60 fps.
        if (timeSinceLastActivity >= 5f)
        {
            Container.SetActive(false);
        }
    }

    void CheckIsOver()
    {
        // Play and Pause count only while active, since just one of the pair is shown at a time.
        VRSliderEvent slider = this.slider.GetComponent<VRSliderEvent>();
        if(Play.gameObject.activeSelf && Play.IsOver 
        || (Pause.gameObject.activeSelf && Pause.IsOver)
        || NextVideo.IsOver
        || Replay.IsOver
        || Fastforward.IsOver
        || Rewind.IsOver
        || HomeButton.IsOver
        || slider.IsOver)
        {
            //stop counting activity
            IsOver = true;
        }
        else
        {
            IsOver = false;
        }

    }


    void SetupButtons()
    {
        Replay.ButtonSelected += () =>
        {
            ResetAcitvityTimer();
            ReplaySelected();
        };

        NextVideo.ButtonSelected += () =>
        {
            ResetAcitvityTimer();
            NextVideoSelected();
        };

        Play.ButtonSelected += () =>
        {
            ResetAcitvityTimer();
            PlaySelected();
        };
        Pause.ButtonSelected += () =>
        {
            ResetAcitvityTimer();
            PauseSelected();
        };

        //FastForward is a Long Press meaning it will operate only when the button is maintained
        //so we use the ffSelected boolean to validate it well in update.
        Fastforward.ButtonSelected += () =>{
            ResetAcitvityTimer();
            ffSelected = true;
        };

        
        Rewind.ButtonSelected += () =>{
            ResetAcitvityTimer();
            revSelected = true;
        };

        HomeButton.ButtonSelected += () =>{
            ResetAcitvityTimer();
            SceneNavigator.Instance.LoadScene("VideosMenu");
        };

        Close.ButtonSelected += () => {
            Hide();
        };

        // Seeking with the slider also counts as activity.
        slider.GetComponent<VRSliderEvent>().OnChange += () =>
        {
            ResetAcitvityTimer();
        };
    }


    public void ToggleControls()
    {
        // Ignored before the video is ready and while gaze is on any control, so a click aimed at
        // a control does not also toggle the panel.
        if(!VideoController.Instance.vidReady || IsOver )
            return;
        
        ResetAcitvityTimer();
        Container.SetActive(!Container.activeSelf);
        // Re-centres the panel on the camera's current yaw each time it is toggled.
        rotator.Position();
    }

    public void ResetAcitvityTimer()
    {
        timeSinceLastActivity = 0;
    }

    public void Show()
    {
        Container.SetActive(true);
        rotator.Position();
    }

    public void Hide()
    {
        Container.SetActive(false);
    }

    void PauseSelected()
    {
        // Play and Pause share one slot: showing one hides the other, so the visible button offers
        // the action not in effect.
        Play.gameObject.SetActive(true);
        Pause.gameObject.SetActive(false); 
        VideoController.Instance.PauseVideo();
    }

    void PlaySelected()
    {
        Play.gameObject.SetActive(false);
        Pause.gameObject.SetActive(true);
        VideoController.Instance.PlayVideo();
    }


    void ReplaySelected()
    {
        // Playback restarts, so the pair switches to showing Pause, as after Play.
        Play.gameObject.SetActive(false);
        Pause.gameObject.SetActive(true);
        VideoController.Instance.ReplayVideo();
    }


    void NextVideoSelected()
    {
        VideoController.Instance.LoadNextVideo();
    }





}
