using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Enum;
using RalmeMex.Models.Service;
using Xunit;

namespace RalmeMex.Tests;

public class HomeTests
{
    // The game's exe here is a shell script that records its arguments.
    [Fact, System.Runtime.Versioning.UnsupportedOSPlatform("windows")]
    public async Task StartRunsTheRegionsExeWithTheSavedArguments()
    {
        var root = TestEnvironment.NewFolder();
        var exe = Path.Combine(root, "YuanShen.exe");
        File.WriteAllText(exe, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$(dirname \"$0\")/args.txt\"\nsleep 2\n");
        File.SetUnixFileMode(exe, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        File.WriteAllText(Path.Combine(root, "play_pc_sdk.dll"), "");
        AppSettings.Update(s =>
        {
            s.GameInstallPath = root;
            s.Region = ServerRegionType.CN;
            s.StartGameArgument = "-screen-width 1280";
            s.EnablePopupWindow = true;
        });

        // A critical file missing with no local backup refuses the start.
        var refused = await Assert.ThrowsAsync<InvalidOperationException>(() => GameLauncherService.StartAsync(AppSettings.Load()));
        Assert.Contains("UnityPlayer.dll", refused.Message);
        Assert.False(File.Exists(Path.Combine(root, "args.txt")));

        File.WriteAllText(Path.Combine(root, "UnityPlayer.dll"), "");
        using var process = await GameLauncherService.StartAsync(AppSettings.Load());
        await process.WaitForExitAsync();
        Assert.Equal(["-screen-width", "1280", "-popupwindow"], File.ReadAllLines(Path.Combine(root, "args.txt")));

        // The play time of the session is recorded once the game exits.
        for (int i = 0; i < 200 && PlayTimeService.Today < TimeSpan.FromSeconds(1); i++) await Task.Delay(50);
        Assert.True(PlayTimeService.Total >= TimeSpan.FromSeconds(1));
    }

    [Fact]
    public async Task PrivateServerVersionMismatchIsReported()
    {
        var dir = TestEnvironment.Backend.Data.PathOf("dalnolix", "game.example");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "gameversion.txt"), "5.2.0");
        var settings = new AppSettings { EnableProxy = true, EnableDalnolix = true };

        var required = await PrivateServerService.GetServerVersionAsync(settings, CancellationToken.None);

        Assert.Equal("5.2.0", required);
        Assert.Equal((DalnolixCompatibilityIssue.ClientVersionMismatch, "5.1.0", "5.2.0"),
            PrivateServerService.CheckCompatibility(ServerRegionType.CN, "5.1.0", required!));
        // A release prefix names the region the server wants; it is checked before the version.
        Assert.Equal(DalnolixCompatibilityIssue.RegionMismatch,
            PrivateServerService.CheckCompatibility(ServerRegionType.CN, "5.1.0", "OSRELWin5.2.0")?.Issue);
        Assert.Null(PrivateServerService.CheckCompatibility(ServerRegionType.OS, "5.2.0", "OSRELWin5.2.0"));
    }

    [Fact]
    public async Task LauncherContentIsCachedAndReadBackWhenTheServerIsGone()
    {
        var served = TestEnvironment.Backend.Data.PathOf("launcher", "content.json");
        Directory.CreateDirectory(Path.GetDirectoryName(served)!);
        File.WriteAllText(served, "{\"announcements\":[{\"title\":\"维护公告\",\"date\":\"2025-01-02\",\"url\":\"https://forum.example/n/1\"}]}");

        var fresh = await LauncherContentService.LoadAsync(force: true);
        Assert.Equal("维护公告", Assert.Single(fresh!.Announcements).Title);
        Assert.True(File.Exists(AppPaths.Local("launcher-content.json")));

        File.Delete(served);
        var cached = await LauncherContentService.LoadAsync(force: true);
        Assert.NotSame(fresh, cached);
        Assert.Equal("https://forum.example/n/1", Assert.Single(cached!.Announcements).Url);
    }

    [Fact]
    public async Task PendingLdiffUpdateBlocksTheStart()
    {
        var root = TestEnvironment.NewFolder();
        foreach (var name in new[] { "YuanShen.exe", "play_pc_sdk.dll", "UnityPlayer.dll" })
            File.WriteAllText(Path.Combine(root, name), "");
        var backup = Path.Combine(root, ".nahida", "ldiff", "p1", "backup");
        Directory.CreateDirectory(backup);
        File.WriteAllText(Path.Combine(backup, "a.pak"), "original");
        var ex = await Assert.ThrowsAsync<LdiffPendingUpdateException>(
            () => GameLauncherService.StartAsync(new AppSettings { GameInstallPath = root }));
        Assert.Equal(Lang.Ldiff_PendingLaunchBlocked, ex.Message);
    }
}
