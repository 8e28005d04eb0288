using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VRStandardAssets.Common;
using VRStandardAssets.Utils;
using Object = UnityEngine.Object;

/// <summary>
/// The start, in the engine's host part: loads Menu, runs frames of 1/30 s in real time, and takes
/// the headset's input as typed commands, one a line, each followed by one frame.
/// </summary>
public static class Host
{
    const float FrameLength = 1f / 30f;

    public static void Main (string[] args)
    {
        Start(args);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                string output = Run(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetBaseException().Message);
            }
        }
    }

    /// <summary>The videos are those the videos menu would offer; the first is the one chosen.</summary>
    public static void Start (IList<string> videos)
    {
        Engine.Reset();
        Engine.SceneBuilder = Scenes.Build;
        VRInteractiveItem.Gazed = null;
        SessionData.videos = new List<string>(videos);
        SessionData.VideoName = videos.FirstOrDefault();
        SceneManager.LoadScene("Menu");
        // The load takes effect at the end of the first frame; the second starts the scene's scripts.
        Frame();
        Frame();
    }

    /// <summary>Runs one command and the frames it takes; returns what it prints.</summary>
    public static string Run (string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string output = "";
        switch (words.FirstOrDefault())
        {
            case "look":
                Camera.main.transform.rotation = Quaternion.Euler(Number(words[2]), Number(words[1]), 0);
                break;
            case "gaze":
                VRInteractiveItem.Gazed = words.Length > 1 ? GameObject.Find(words[1]) : null;
                break;
            case "press":
            case "release":
                Input.SetButton(words[1], words[0] == "press");
                break;
            case "click":
                Input.SetButton("Fire1", true);
                Frame();
                Input.SetButton("Fire1", false);
                break;
            case "wait":
                for (int frames = (int)Math.Round(Number(words[1]) / FrameLength); frames > 1; frames--)
                {
                    Frame();
                }
                break;
            case "call":
                output = Call(GameObject.Find(words[1]), words[2]);
                break;
            case "load":
                SceneManager.LoadScene(words[1]);
                break;
            case "show":
                output = Show();
                break;
            default:
                return "commands: look YAW PITCH, gaze [NAME], press BUTTON, release BUTTON, click, wait SECONDS, call OBJECT METHOD, load SCENE, show, quit";
        }
        Frame();
        return output;
    }

    static void Frame ()
    {
        Engine.Frame(FrameLength);
        Thread.Sleep(TimeSpan.FromSeconds(FrameLength));
    }

    static float Number (string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Calls a public method of a component on the object, as a scene's event would.</summary>
    static string Call (GameObject target, string methodName)
    {
        foreach (var component in target.GetComponents<Component>())
        {
            var method = component.GetType().GetMethod(methodName, Type.EmptyTypes);
            if (method != null)
            {
                return method.Invoke(component, null)?.ToString() ?? "";
            }
        }
        return "no method " + methodName + " on " + target.name;
    }

    /// <summary>The scene's name, then each object active in the hierarchy with what a viewer sees of it.</summary>
    static string Show ()
    {
        var lines = new List<string> { "scene " + SceneManager.GetActiveScene().name };
        foreach (var gameObject in Object.FindObjectsOfType<GameObject>())
        {
            lines.Add(string.Join(" ", gameObject.GetComponents<Component>().Select(Describe).Where(s => s != null).Prepend(gameObject.name)));
        }
        return string.Join(Environment.NewLine, lines);
    }

    static string Describe (Component component)
    {
        switch (component)
        {
            case Transform transform:
                float yaw = transform.rotation.eulerAngles.y;
                return Math.Abs(Math.IEEERemainder(yaw, 360)) < 0.5 ? null : $"yaw {yaw:0}";
            case Text text:
                return $"text \"{text.text}\" colour {text.color}";
            case MaskableGraphic graphic:
                return "colour " + graphic.color;
            case Slider slider:
                return $"slider {slider.value:0}/{slider.maxValue:0}";
            case CanvasGroup group:
                return $"alpha {group.alpha:0.00}";
            case Animator animator:
                return "IsExpanded " + animator.GetBool("IsExpanded");
            case AudioSource source:
                return source.isPlaying ? "playing " + source.clip.name : "silent";
            case MediaPlayer player:
                return $"video {player.Control.GetCurrentTimeMs() / 1000:0.0}/{player.Info.GetDurationMs() / 1000:0.0} s " + (player.Control.IsPlaying() ? "playing" : "stopped");
            default:
                return null;
        }
    }
}
