/*
 * Checks the rules the jobs depend on: storage roots when the primary folder or its variable is
 * gone, a video opened by URL from a local listener, seeking held within the video, a missing
 * video and the wrap-around of next, and the network warning in a process with no network.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using VRStandardAssets.Common;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases together.</summary>
public class RuleTests
{
    [Fact]
    public void NoStorageRootsWithoutAMediaFolderUnderThePrimaryPathOrWithoutADevice ()
    {
        Phone.Start();
        Directory.Delete(Phone.Primary);
        // Host.Start runs again after the primary folder is removed, and no roots are expected
        // even though the card still exists.
        Host.Start(new string[0]);
        Assert.Empty(SessionData.StoragePaths);
        System.Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", null);
        Host.Start(new string[0]);
        Assert.Empty(SessionData.StoragePaths);
    }

    [Fact]
    public void UrlIsOpenedAsGiven ()
    {
        using var server = new HttpListener();
        server.Prefixes.Add("http://localhost:8931/");
        server.Start();
        // The listener starts first, and the task answers one request with long.mp4's bytes, whose
        // 3725000 ms read 02:05.
        Phone.Start("http://localhost:8931/long.mp4");
        Task.Run(() =>
        {
            var context = server.GetContext();
            context.Response.OutputStream.Write(File.ReadAllBytes(Path.Combine(Phone.Card, "Videos", "long.mp4")));
            context.Response.Close();
        });
        Assert.Equal("02:05", Phone.Player().controls.totalTime.text);
    }

    [Fact]
    public void FastForwardAndRewindStayWithinTheVideo ()
    {
        Phone.Start("short.mp4");
        Phone.Player();
        Phone.Run("click", "gaze Pause", "click", "gaze Fastforward", "click", "wait 0.2");
        Assert.Equal(2000, Phone.Media.GetCurrentTimeMs());
        Phone.Run("gaze Rewind", "click", "wait 0.2");
        Assert.Equal(0, Phone.Media.GetCurrentTimeMs());
    }

    [Fact]
    public void LostVideoLoadsNothingKeepsThePanelShutAndNextStartsFromTheFirstAndWraps ()
    {
        Phone.Start("short.mp4", "long.mp4");
        // lost.mp4 is not on the card. Next is expected to load short.mp4 first, and then to come
        // back to short.mp4 after long.mp4.
        SessionData.VideoName = "lost.mp4";
        Phone.Run("load Player", "wait 0.5", "click");
        var player = VideoController.Instance;
        Assert.True(player.waitText.activeSelf);
        Assert.False(player.controls.Container.activeSelf);
        Phone.Run("call VideoController LoadNextVideo");
        Assert.Equal("short.mp4", player.VideoName);
        Phone.Run("call VideoController LoadNextVideo", "call VideoController LoadNextVideo");
        Assert.Equal("short.mp4", player.VideoName);
    }

    [Fact]
    public void WithoutANetworkTheWarningShowsAtOnce ()
    {
        // unshare -rn runs the program in new user and network namespaces, where only loopback
        // exists, so the stub's reachability reports NotReachable.
        var start = new ProcessStartInfo("unshare", "-rn dotnet " + typeof(Host).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
        using var program = Process.Start(start);
        program.StandardInput.WriteLine("show");
        program.StandardInput.Close();
        Assert.Contains("WifiWarning", program.StandardOutput.ReadToEnd());
    }
}
