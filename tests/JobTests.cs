/*
 * Runs the program end to end, one test per job, through the Phone helper. Each test starts a
 * fresh phone with new temporary primary and card folders, sends the host text commands such as
 * load, wait, gaze, look, click, press and call, and then checks the scene's objects. Phone.Player
 * loads the player scene and returns once its video reports ready, so the playback tests call it
 * before using the controls. The engine's object lists and the environment variables are shared
 * statics, so Phone's assembly attribute keeps the tests from running in parallel.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using VRStandardAssets.Common;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test for each job, run through the start as a viewer would.</summary>
public class JobTests
{
    [Fact]
    public void StorageRootsAreThePrimaryVolumeAndTheCard ()
    {
        Phone.Start();
        // The order is part of the rule: the primary volume comes first, then the card.
        Assert.Equal(new[] { Phone.Primary, Phone.Card }, SessionData.StoragePaths);
    }

    [Fact]
    public void PhoneModelOrItsError ()
    {
        Phone.Start();
        Assert.Equal("Stand-in Android device", Phone.Run("call AppSettings GetAndroidPhoneModel"));
        // Phone.Start set this variable to the primary folder, so clearing it is expected to make
        // the model query return its error text.
        Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", null);
        Assert.Equal("Error while getting phone model!", Phone.Run("call AppSettings GetAndroidPhoneModel"));
    }

    [Fact]
    public void VideoFromTheCardPlaysToItsEnd ()
    {
        Phone.Start("short.mp4");
        var player = Phone.Player();
        var controls = player.controls;
        var media = Phone.Media;
        Assert.False(player.waitText.activeSelf);
        Assert.Equal("Video Ready and Played!", player.debugText.text);
        // short.mp4 lasts 2000 ms, so the total reads 00:02 and the slider's range ends at 2000.
        Assert.Equal("00:02", controls.totalTime.text);
        Assert.Equal(2000, controls.slider.maxValue);
        Phone.Run("wait 1");
        Assert.Equal("00:01", controls.currentTime.text);
        Assert.InRange(controls.slider.value, 1000, 1500);
        // At 2.2 s the 2 s video has ended, so the test expects the position back at 0, Play shown
        // and Pause hidden.
        Phone.Run("wait 1.2");
        Assert.Equal(0, media.GetCurrentTimeMs());
        Assert.False(media.IsPlaying());
        Assert.True(controls.Play.gameObject.activeSelf);
        Assert.False(controls.Pause.gameObject.activeSelf);
        Assert.Equal("Video Ended!", player.debugText.text);
        Assert.Equal("VideosMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ControlsPauseThenPlayReplayNextCloseAndHome ()
    {
        Phone.Start("short.mp4", "long.mp4");
        var player = Phone.Player();
        var controls = player.controls;
        Phone.Run("click");
        Assert.True(controls.Container.activeSelf);
        Phone.Run("gaze Pause", "click");
        Assert.False(Phone.Media.IsPlaying());
        Assert.True(controls.Play.gameObject.activeSelf);
        // A click on a control leaves the panel as it is.
        Assert.True(controls.Container.activeSelf);
        Phone.Run("gaze Play", "click");
        Assert.True(Phone.Media.IsPlaying());
        Phone.Run("gaze Replay", "click");
        Assert.InRange(Phone.Media.GetCurrentTimeMs(), 0, 100);
        // The half second of waiting gives the next video time to load before its name and length
        // are checked.
        Phone.Run("gaze NextVideo", "click", "wait 0.5");
        Assert.Equal("long.mp4", player.VideoName);
        // Hours are dropped: 1 h 2 min 5 s reads 02:05.
        Assert.Equal("02:05", controls.totalTime.text);
        Phone.Run("gaze Close", "click");
        Assert.False(controls.Container.activeSelf);
        // A bare gaze looks at nothing, so the click lands outside the controls before the home
        // button is used.
        Phone.Run("gaze", "click", "gaze HomeButton", "click");
        Assert.Equal("VideosMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TimelineSeeksWhereTheGazeHitsIt ()
    {
        Phone.Start("long.mp4");
        var animator = Phone.Player().controls.slider.GetComponent<Animator>();
        // Turning 20 degrees left puts the gaze near the slider's left end.
        Phone.Run("click", "look -20 0", "gaze Slider");
        Assert.True(animator.GetBool("IsExpanded"));
        Phone.Run("click");
        // Near the left end: a twentieth of the way from the start.
        Assert.InRange(Phone.Media.GetCurrentTimeMs(), 0.04f * 3725000, 0.06f * 3725000);
        Phone.Run("gaze");
        Assert.False(animator.GetBool("IsExpanded"));
    }

    [Fact]
    public void ButtonTakesItsHoverColoursWhileGazedAndGivesThemBack ()
    {
        Phone.Start("long.mp4");
        var button = Phone.Player().controls.Replay;
        // After 1 s of gaze the hover colours are expected in full: background red at 1 and inner
        // red at 0, checked to two decimals.
        Phone.Run("click", "gaze Replay", "wait 1");
        Assert.Equal(1f, button.background.color.r, 2);
        Assert.Equal(0f, button.Inside.color.r, 2);
        Phone.Run("gaze", "wait 1");
        Assert.Equal(0.2f, button.background.color.r, 2);
        Assert.Equal(1f, button.Inside.color.r, 2);
    }

    [Fact]
    public void PanelFollowsTheHeadOnceItTurnsTooFar ()
    {
        Phone.Start("long.mp4");
        var panel = Phone.Player().controls.Container.transform;
        // A 30 degree turn leaves the panel at yaw 0, so a small turn stays within what the panel
        // tolerates.
        Phone.Run("click", "look 30 0", "wait 1");
        Assert.Equal(0f, panel.rotation.eulerAngles.y, 1);
        // At 90 degrees the panel is expected to have turned to meet the head within 3 s, to
        // within a degree.
        Phone.Run("look 90 0", "wait 3");
        Assert.InRange(panel.rotation.eulerAngles.y, 89, 91);
        // Calling Position directly places the panel at the head's yaw at once, without waiting.
        Phone.Run("look 180 0", "call Controls Position");
        Assert.Equal(180f, panel.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void ExitButtonFacingTheHeadFadesIn ()
    {
        Phone.Start();
        // A yaw of 90 turns forward (0, 0, 1) to (1, 0, 0), the right in this left-handed frame,
        // so only ExitRight is expected to be opaque.
        Phone.Run("press Cancel", "release Cancel", "look 90 0", "wait 1");
        float Alpha (string name) => GameObject.Find(name).GetComponent<CanvasGroup>().alpha;
        Assert.Equal(new[] { 0f, 0f, 1f }, new[] { Alpha("ExitLeft"), Alpha("ExitFront"), Alpha("ExitRight") });
    }

    [Fact]
    public void CancelInTheMenuShowsTheExitPanelFacingForward ()
    {
        Phone.Start();
        // The head starts turned, so the identity rotation checked below shows that Cancel resets
        // the camera to face forward.
        Phone.Run("look 30 10", "press Cancel");
        Assert.NotNull(GameObject.Find("ExitPanel"));
        Assert.Null(GameObject.Find("MenuPanel"));
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, Camera.main.transform.rotation));
    }

    [Fact]
    public void ReleasedFireShowsTheOverlayAndCancelLeavesForTheMenu ()
    {
        Phone.Start("long.mp4");
        Phone.Player();
        Phone.Run("click");
        Assert.NotNull(GameObject.Find("Overlay"));
        Phone.Run("press Cancel");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OverlayHidesThreeSecondsAfterTheLastRefresh ()
    {
        Phone.Start("long.mp4");
        Phone.Player();
        // Clicks at 0 s and 2 s; at 4 s only 2 s have passed since the last refresh, so the
        // overlay and its shade must still be there.
        Phone.Run("click", "wait 2", "click", "wait 2");
        Assert.NotNull(GameObject.Find("Overlay"));
        Assert.NotNull(GameObject.Find("OverlayShade"));
        // At 5.2 s the 3 s since the click at 2 s have run out.
        Phone.Run("wait 1.2");
        Assert.Null(GameObject.Find("Overlay"));
        Assert.Null(GameObject.Find("OverlayShade"));
    }

    [Fact]
    public void FailedRequestShowsTheWifiWarning ()
    {
        Phone.Start();
        // The network check made at start-up is expected to have failed within this second.
        Phone.Run("wait 1");
        Assert.True(NetworkTester.Instance.WifiWarning.activeSelf);
        Assert.False(NetworkTester.NetworkAvailable);
    }

    [Fact]
    public void NewSoundCutsTheOldAndTheControllerOutlivesTheScene ()
    {
        Phone.Start();
        var sounds = AudioController.Instance;
        var source = sounds.GetComponent<AudioSource>();
        Phone.Run("call Audio PlayHover");
        Assert.Equal("Hover", source.clip.name);
        Phone.Run("call Audio PlayStoryCard");
        Assert.Equal("Story", source.clip.name);
        Assert.True(source.isPlaying);
        // Loading both scenes must keep the same controller and leave just one of them.
        Phone.Run("load Player", "load Menu");
        Assert.Same(sounds, AudioController.Instance);
        Assert.Single(Object.FindObjectsOfType<AudioController>());
    }
}
