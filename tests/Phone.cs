using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using System.Text;
using RenderHeads.Media.AVProVideo;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program on a phone made of two folders: a primary volume, and an SD card whose
/// Videos folder holds short.mp4 (2 s) and long.mp4 (1 h 2 min 5 s).
/// </summary>
static class Phone
{
    public static string Primary, Card;

    public static void Start (params string[] videos)
    {
        string root = Directory.CreateTempSubdirectory().FullName;
        Primary = Path.Combine(root, "emulated");
        Card = Path.Combine(root, "CARD");
        Directory.CreateDirectory(Primary);
        Directory.CreateDirectory(Path.Combine(Card, "Videos"));
        Mp4("short.mp4", 2000);
        Mp4("long.mp4", 3725000);
        Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", Primary);
        Environment.SetEnvironmentVariable("SECONDARY_STORAGE", Card);
        Host.Start(videos);
    }

    /// <summary>Loads the player scene and waits, up to 10 s, for its video to get ready.</summary>
    public static VideoController Player ()
    {
        Run("load Player", "wait 0.1");
        for (int frames = 0; frames < 300 && !VideoController.Instance.vidReady; frames++) Run("gaze");
        return VideoController.Instance;
    }

    public static string Run (params string[] commands) => commands.Aggregate("", (_, command) => Host.Run(command));

    public static MediaPlayer Media => Object.FindObjectsOfType<MediaPlayer>()[0];

    // An ftyp box, then moov holding a version 0 mvhd: timescale 1000, then the duration.
    static void Mp4 (string name, uint durationMs)
    {
        var mvhd = new byte[20];
        BinaryPrimitives.WriteUInt32BigEndian(mvhd.AsSpan(12), 1000);
        BinaryPrimitives.WriteUInt32BigEndian(mvhd.AsSpan(16), durationMs);
        File.WriteAllBytes(Path.Combine(Card, "Videos", name), Box("ftyp", new byte[8]).Concat(Box("moov", Box("mvhd", mvhd))).ToArray());
    }

    static byte[] Box (string type, byte[] body)
    {
        var box = new byte[8 + body.Length];
        BinaryPrimitives.WriteInt32BigEndian(box, box.Length);
        Encoding.ASCII.GetBytes(type).CopyTo(box, 4);
        body.CopyTo(box, 8);
        return box;
    }
}
