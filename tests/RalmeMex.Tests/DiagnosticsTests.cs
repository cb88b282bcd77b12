using System.Security.Cryptography;
using System.Text.Json;
using RalmeMex.Models.Config;
using RalmeMex.Models.Enum;
using RalmeMex.Models.Service;
using Xunit;

namespace RalmeMex.Tests;

public class DiagnosticsTests
{
    [Fact]
    public async Task SkeletonCoversEveryGroupAndUnknownFixIsRefused()
    {
        var skeleton = SystemDiagnosticService.Skeleton();
        Assert.Equal(14, skeleton.Select(s => s.Id).Distinct().Count());
        Assert.Equal(14, skeleton.Count);
        Assert.All(System.Enum.GetValues<DiagnosticGroup>(), g => Assert.Contains(skeleton, s => s.Group == g));

        var result = await SystemDiagnosticService.FixAsync(new DiagnosticItem { Id = "__unknown__" }, new AppSettings());
        Assert.False(result.Success);
    }

    [Fact]
    public async Task MissingCriticalFileFailsTheCheckAndItsFixRestoresIt()
    {
        var root = TestEnvironment.NewFolder();
        File.WriteAllText(Path.Combine(root, "YuanShen.exe"), "");
        File.WriteAllText(Path.Combine(root, "play_pc_sdk.dll"), "");
        Directory.CreateDirectory(Path.Combine(root, ".nahida", "backup"));
        File.WriteAllText(Path.Combine(root, ".nahida", "backup", "UnityPlayer.dll"), "player");
        var settings = new AppSettings { GameInstallPath = root };

        var items = new List<DiagnosticItem>();
        await SystemDiagnosticService.RunAsync(settings, i => { lock (items) items.Add(i); });
        var check = items.Single(i => i.Id == "critical-files");
        Assert.Equal(DiagnosticLevel.Fail, check.Level);

        var fix = await SystemDiagnosticService.FixAsync(check, settings);
        Assert.True(fix.Success, fix.Message);
        Assert.Equal("player", File.ReadAllText(Path.Combine(root, "UnityPlayer.dll")));
    }

    [Fact]
    public async Task ProxyRowOpensTheServerSwitchPageWhileTheProxyIsOff()
    {
        var items = new List<DiagnosticItem>();
        await SystemDiagnosticService.RunAsync(new AppSettings(), i => { lock (items) items.Add(i); });
        Assert.True(items.Single(i => i.Id == "proxy") is { Level: DiagnosticLevel.Pass, NavigateTo: "ServerSwitch", CanFix: true });
    }

    [Fact]
    public async Task UltimateFixBacksUpTheChangedFileAndUndoRestoresIt()
    {
        var settingsFile = AppPaths.Local("launcher-settings.json");
        Directory.CreateDirectory(AppPaths.LocalAppDataRoot);
        File.WriteAllText(settingsFile, "{ broken");

        var settings = new AppSettings();
        var findings = await UltimateFixService.ScanAsync(settings, new Progress<string>(), CancellationToken.None);
        var broken = findings.Single(f => f.Id == "launcher-settings");
        Assert.True(broken.NeedsFix);

        var session = UltimateFixSession.Create();
        await UltimateFixService.FixAsync(broken, session, settings, CancellationToken.None);
        Assert.Equal(UltimateFixStatus.Fixed, broken.Status);
        JsonDocument.Parse(File.ReadAllText(settingsFile)).Dispose();

        Assert.Equal(session.BackupDir, UltimateFixSession.Latest()!.BackupDir);
        Assert.Contains(UltimateFixSession.Latest()!.Undo(), l => l.Contains(settingsFile));
        Assert.Equal("{ broken", File.ReadAllText(settingsFile));
        Assert.Null(UltimateFixSession.Latest());
    }

    [Fact]
    public async Task GameRepairWritesVerifiedFilesAndRefusesPathsOutsideTheGame()
    {
        var root = TestEnvironment.NewFolder();
        var bytes = "runtime"u8.ToArray();
        var served = TestEnvironment.Backend.Data.PathOf("repair", "files");
        Directory.CreateDirectory(served);
        File.WriteAllBytes(Path.Combine(served, "runtime.dll"), bytes);
        var url = "https://repair-host.example/launcher/repair/files/runtime.dll";
        var sha = Convert.ToHexString(SHA256.HashData(bytes));
        File.WriteAllText(TestEnvironment.Backend.Data.PathOf("repair", "files.json"), JsonSerializer.Serialize(new
        {
            version = "1",
            files = new[]
            {
                new { path = "locked.dll", url, size = bytes.Length, sha256 = sha, target = "game" },
                new { path = "sub/runtime.dll", url, size = bytes.Length, sha256 = sha, target = "game" },
                new { path = "../escaped.dll", url, size = bytes.Length, sha256 = sha, target = "game" },
            },
        }));

        // A game file held open by another program can't be hashed: it fails alone, the rest still run.
        using var locked = new FileStream(Path.Combine(root, "locked.dll"), FileMode.Create, FileAccess.Write, FileShare.None);

        var result = await SystemDiagnosticService.FixAsync(new DiagnosticItem { Id = "game-repair" }, new AppSettings { GameInstallPath = root });

        Assert.False(result.Success);
        Assert.Contains("补回 1 个，已是最新 0 个，失败 2 个", result.Message);
        Assert.Equal(sha, Convert.ToHexString(SHA256.HashData(File.ReadAllBytes(Path.Combine(root, "sub", "runtime.dll")))));
        Assert.False(File.Exists(Path.Combine(root, "..", "escaped.dll")));
    }

    [Fact]
    public async Task ClientCacheResetMovesPersistentIntoQuarantine()
    {
        var root = TestEnvironment.NewFolder();
        var persistent = Path.Combine(root, "YuanShen_Data", "Persistent");
        Directory.CreateDirectory(persistent);
        File.WriteAllText(Path.Combine(persistent, "cache.bin"), "x");

        var result = await SystemDiagnosticService.FixAsync(new DiagnosticItem { Id = "client-cache" },
            new AppSettings { GameInstallPath = root, Region = ServerRegionType.CN });

        Assert.True(result.Success, result.Message);
        Assert.False(Directory.Exists(persistent));
        var moved = Directory.GetDirectories(Path.Combine(root, ".cyronex", "quarantine"), "persistent-*").Single();
        Assert.True(File.Exists(Path.Combine(moved, "cache.bin")));
    }
}
