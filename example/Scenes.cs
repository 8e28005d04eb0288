/*
 * Builds the Menu and Player scenes in code whenever the engine loads a scene: Host hands Build to
 * the engine as its scene builder, and each Build method creates objects with Make, adds the
 * scripts, fills their public fields and links the scripts to one another. Private fields are set
 * through Serialize by reflection. Objects made inactive, such as the exit panel, the controls
 * panel and the overlay, keep their scripts from running until something activates them, because
 * the engine's frame skips any script whose object is not active in the hierarchy.
 */
using System.Collections.Generic;
using System.Reflection;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;

/// <summary>
/// Builds the Menu and Player scenes from the scripts, wired as the engine's scene files would
/// wire them; any other name leaves the scene empty.
/// </summary>
public static class Scenes
{
    public static void Build (string name)
    {
        if (name == "Menu")
        {
            BuildMenu();
        }
        else if (name == "Player")
        {
            BuildPlayer();
        }
    }

    static void BuildMenu ()
    {
        Make("AppSettings").AddComponent<AppSettings>();

        var audio = Make("Audio");
        audio.AddComponent<AudioSource>();
        var sounds = audio.AddComponent<AudioController>();
        // The clips are named so that Host's show command reports "playing Hover" or "playing
        // Story" while the source plays one of them.
        sounds.HoverSfx = new AudioClip { name = "Hover" };
        sounds.StoryFx = new AudioClip { name = "Story" };

        var tester = Make("NetworkTester");
        // The warning is a child of the tester and starts inactive, so it stays hidden until
        // something activates it.
        var warning = Make("WifiWarning", tester, false);
        warning.AddComponent<Text>().text = "No internet: connect to Wi-Fi";
        tester.AddComponent<NetworkTester>().WifiWarning = warning;

        var camera = MakeCamera();
        var menuPanel = Make("MenuPanel");
        var exitPanel = Make("ExitPanel", null, false);
        var back = Make("BackListener").AddComponent<BackListener>();
        // Serialize puts the exit panel in BackListener's private enableObject and the menu panel
        // in disableObject; both names must match the script's fields exactly.
        Serialize(back, "enableObject", exitPanel);
        Serialize(back, "disableObject", menuPanel);

        var exitButtons = new List<CanvasGroup>();
        // The three exit buttons sit at 90 degrees to the left, straight ahead and 90 degrees to
        // the right, and their CanvasGroups reach ShowExitButtons in that order.
        foreach (var (name, yaw) in new[] { ("ExitLeft", -90f), ("ExitFront", 0f), ("ExitRight", 90f) })
        {
            var button = Make(name, exitPanel);
            button.transform.rotation = Quaternion.Euler(0, yaw, 0);
            exitButtons.Add(button.AddComponent<CanvasGroup>());
        }
        // ShowExitButtons sits on the inactive exit panel, so its Start and Update do not run
        // until the panel is activated.
        var showExit = exitPanel.AddComponent<ShowExitButtons>();
        showExit.Cam = camera;
        showExit.exitButtons = exitButtons;
    }

    static void BuildPlayer ()
    {
        var camera = MakeCamera();
        // This same VRInput instance is handed to VideoController.
        var input = camera.AddComponent<VRInput>();

        var media = Make("MediaPlayer");
        media.tag = "MediaPlayer";
        var player = media.AddComponent<MediaPlayer>();
        // MediaPlayerHandler must share this object with the MediaPlayer, because its Awake takes
        // the player with GetComponent and subscribes to the player's events.
        media.AddComponent<MediaPlayerHandler>();

        // SceneNavigator stores itself in the static Instance when it wakes, and the player
        // scene's scripts load other scenes through that instance.
        Make("SceneNavigator").AddComponent<SceneNavigator>();

        var controller = Make("VideoController").AddComponent<VideoController>();
        controller.sphereRenderer = Make("Sphere").AddComponent<Renderer>();
        controller.vrInput = input;
        controller.VideoName = "";
        controller.Speed = 1000;
        controller.waitText = Make("WaitText");
        controller.waitText.AddComponent<Text>().text = "Loading the video...";
        controller.debugText = Make("DebugText").AddComponent<Text>();

        // The controls panel starts inactive, and every button, the timeline and the time labels
        // are its children, so none of them runs until it is activated; VideoControls lives on its
        // own active object and holds the panel as Container.
        var panel = Make("Controls", null, false);
        var rotator = panel.AddComponent<RotateToCamera>();
        rotator.MainCamera = camera;

        var controls = Make("VideoControls").AddComponent<VideoControls>();
        controller.controls = controls;
        controls.Container = panel;
        controls.rotator = rotator;
        controls.debugText = controller.debugText;
        controls.Play = Button("Play", panel);
        controls.Play.gameObject.SetActive(false);
        controls.Pause = Button("Pause", panel);
        controls.NextVideo = Button("NextVideo", panel);
        controls.Replay = Button("Replay", panel);
        controls.Fastforward = Button("Fastforward", panel);
        controls.Rewind = Button("Rewind", panel);
        controls.HomeButton = Button("HomeButton", panel);
        controls.Close = Button("Close", panel);

        // A timeline 8 wide, 10 ahead. The script's ratio is inverted, so startPosition stands at
        // the right end and endPosition at the left: a gaze at the left end seeks to the start.
        var timeline = Make("Slider", panel);
        timeline.transform.position = new Vector3(0, 0, 10);
        controls.slider = timeline.AddComponent<Slider>();
        // The Animator's IsExpanded flag is what Host's show command prints for the timeline.
        timeline.AddComponent<VRInteractiveItem>();
        var seek = timeline.AddComponent<VRSliderEvent>();
        timeline.AddComponent<Animator>();
        // The collider is 8 wide, which matches the span from x = -4 to x = 4 between the two end
        // markers set below, so any gaze on it falls between them.
        timeline.AddComponent<BoxCollider>().size = new Vector3(8, 1, 0.2f);
        seek.startPosition = Make("StartPosition", timeline).transform;
        seek.startPosition.position = new Vector3(4, 0, 10);
        seek.endPosition = Make("EndPosition", timeline).transform;
        seek.endPosition.position = new Vector3(-4, 0, 10);

        controls.currentTime = Make("CurrentTime", panel).AddComponent<Text>();
        controls.totalTime = Make("TotalTime", panel).AddComponent<Text>();

        var overlay = Make("Overlay", null, false);
        overlay.AddComponent<Text>().text = "Click to show the controls";
        var fade = overlay.AddComponent<AutoFade>();
        // The overlay and its shade are both root objects that start inactive; AutoFade gets the
        // shade through its private dependency field.
        Serialize(fade, "dependency", Make("OverlayShade", null, false));
        var listener = Make("InputListener").AddComponent<InputListener>();
        Serialize(listener, "target", fade);
        // InputListener gets AVPro's MediaPlayer component itself, not the MediaPlayerHandler
        // beside it.
        Serialize(listener, "player", player);
    }

    static GameObject Make (string name, GameObject parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        // The object is activated only after it is parented, and, as in Unity, a child whose own
        // flag is true is still inactive in the hierarchy while its parent is inactive.
        gameObject.SetActive(active);
        return gameObject;
    }

    static GameObject MakeCamera ()
    {
        var camera = Make("Main Camera");
        // Host's look command turns Camera.main, which Unity finds through the MainCamera tag, so
        // each scene needs exactly this tag on its camera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>A gaze button: a grey background turning white, with a white label turning black.</summary>
    static VideoControlsButton Button (string name, GameObject panel)
    {
        var gameObject = Make(name, panel);
        gameObject.AddComponent<VRInteractiveItem>();
        var button = gameObject.AddComponent<VideoControlsButton>();
        button.background = gameObject.AddComponent<Image>();
        button.background.color = new Color(0.2f, 0.2f, 0.2f);
        button.BGHoverColor = new Color(1, 1, 1);
        // The label is a child named after its button, for example PlayLabel for Play.
        var label = Make(name + "Label", gameObject).AddComponent<Text>();
        label.text = name;
        button.Inside = label;
        button.InsideHoverColor = new Color(0, 0, 0);
        return button;
    }

    /// <summary>Sets a private [SerializeField] field, as the engine does when it loads a scene.</summary>
    static void Serialize (object script, string field, object value)
    {
        // Only instance fields declared on the script's own type are searched, so a private field
        // of a base class is not found; a misspelt name makes GetField return null, and the
        // SetValue call then throws a NullReferenceException.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
