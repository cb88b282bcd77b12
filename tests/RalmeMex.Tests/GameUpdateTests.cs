using System.Text.Json;
using RalmeMex.Models.Config;
using RalmeMex.Models.Enum;
using RalmeMex.Models.Service;
using Xunit;

namespace RalmeMex.Tests;

public class GameUpdateTests
{
    [Fact]
    public async Task ArchivedPatchPlansAndAppliesBackToTheOldVersion()
    {
        // 5.0.0 → 5.1.0 replaced a.pak, deleted d.pak and added new.pak.
        var root = Install("5.1.0");
        Write(root, "a.pak", "A-5.1");
        Write(root, "new.pak", "NEW");
        var work = Path.Combine(root, ".nahida", "ldiff", "p1");
        Write(work, "backup/a.pak", "A-5.0");
        Write(work, "deleted-backup/d.pak", "D-5.0");
        var update = new LdiffUpdateInfo { SourceVersion = "5.0.0", TargetVersion = "5.1.0", PatchId = "p1" };
        var journal = new LdiffPatchJournal { SourceVersion = "5.0.0", TargetVersion = "5.1.0", Completed = true, AddedFiles = ["new.pak"] };
        Assert.NotNull(GameVersionArchiveService.ArchiveFromWorkDirectory(root, work, update, journal));

        var plan = await GameVersionArchiveService.BuildPlanAsync(root, "5.0.0");
        Assert.True(plan.CanApply);
        Assert.Equal((1, 1, 1), (plan.ReplaceCount, plan.RestoreCount, plan.DeleteCount));
        await GameVersionArchiveService.ApplyAsync(root, plan);

        Assert.Equal("A-5.0", Read(root, "a.pak"));
        Assert.Equal("D-5.0", Read(root, "d.pak"));
        Assert.False(File.Exists(Path.Combine(root, "new.pak")));
        Assert.Equal("5.0.0", await GameInstallationReader.TryReadVersionAsync(root));
        Assert.Contains("game_version=5.0.0", File.ReadAllLines(Path.Combine(root, "config.ini")));
        Assert.Empty(GameVersionArchiveService.Scan(root));
    }

    [Fact]
    public async Task BrokenSnapshotChainCannotApply()
    {
        // The only snapshot leads from 5.1.0 back to 5.0.0, but the game is at 5.2.0.
        var root = Install("5.2.0");
        Write(root, ".nahida/versions/5.0.0/meta.json", """{"Version":"5.0.0","TargetVersion":"5.1.0"}""");
        Write(root, ".nahida/versions/5.0.0/files/a.pak", "A-5.0");

        var plan = await GameVersionArchiveService.BuildPlanAsync(root, "5.0.0");
        Assert.Equal("5.2.0", plan.BrokenAt);
        Assert.False(plan.CanApply);
        await Assert.ThrowsAsync<InvalidOperationException>(() => GameVersionArchiveService.ApplyAsync(root, plan));
        Assert.False(File.Exists(Path.Combine(root, "a.pak")));
    }

    [Fact]
    public async Task LdiffRollbackRestoresBackupsAndRefusesAHigherSource()
    {
        var root = Install("5.1.0");
        Write(root, "a.pak", "A-5.1");
        Journal(root, "p1", "5.0.0", "5.1.0");
        Write(root, ".nahida/ldiff/p1/backup/a.pak", "A-5.0");
        Write(root, ".nahida/ldiff/p1/deleted-backup/d.pak", "D-5.0");

        var result = await LdiffRollbackService.RollbackAsync(root);
        Assert.Equal((1, 1), (result.RestoredAssets, result.RestoredDeletions));
        Assert.Equal(("A-5.0", "D-5.0"), (Read(root, "a.pak"), Read(root, "d.pak")));
        Assert.Equal("5.0.0", result.VersionAfter);
        Assert.False(Directory.Exists(Path.Combine(root, ".nahida", "ldiff", "p1")));

        Journal(root, "p2", "5.2.0", "5.3.0");
        Write(root, ".nahida/ldiff/p2/backup/a.pak", "A-5.2");
        await Assert.ThrowsAsync<LdiffRollbackException>(() => LdiffRollbackService.RollbackAsync(root));
        Assert.Equal("A-5.0", Read(root, "a.pak"));
    }

    [Fact]
    public void ClearingRollbackInfoRemovesRecordsAndKeepsSnapshotsAndQuarantine()
    {
        var root = Install("5.1.0");
        Journal(root, "p1", "5.2.0", "5.3.0");
        Write(root, ".cyronex/restore-journal.json", """{"tag":"5.0.0","version_before":"5.1.0"}""");
        Write(root, ".nahida/cloud/hash-cache.json", """{"version":1,"files":{}}""");
        Write(root, ".nahida/versions/5.0.0/meta.json", """{"Version":"5.0.0","TargetVersion":"5.1.0"}""");
        Write(root, ".nahida/quarantine/20250101-000000/x.pak", "X");

        var state = RollbackInfoService.Inspect(root);
        Assert.True(state.HasHigherVersionRecord);
        Assert.Equal(("5.3.0", "5.2.0"), (state.HigherVersionFrom, state.HigherVersionTag));
        Assert.Equal((3, 1, 1), (state.ClearableCount, state.SnapshotCount, state.QuarantineCount));

        Assert.Equal(3, RollbackInfoService.Clear(root));
        var after = RollbackInfoService.Inspect(root);
        Assert.Equal((0, false, false, false), (after.LdiffWorkCount, after.HasCloudJournal, after.HasHashCache, after.HasHigherVersionRecord));
        Assert.Equal((1, 1), (after.SnapshotCount, after.QuarantineCount));
        Assert.Equal("5.1.0", after.CurrentVersion);
    }

    [Fact]
    public async Task PatchFromTheStandInAppliesAndRollsBack()
    {
        // Versions far above any other test's, removed afterwards, so the branch's current tag is ours.
        var from = ServerVersion("91.0.0", ("a.pak", "A-old"), ("same.pak", "S"), ("d.pak", "D-old"),
            ("YuanShen_Data/StreamingAssets/AudioAssets/Korean/k.pck", "K-old"));
        var to = ServerVersion("91.1.0", ("a.pak", "A-new"), ("same.pak", "S"), ("new.pak", "NEW"),
            ("YuanShen_Data/StreamingAssets/AudioAssets/Korean/k.pck", "K-new"));
        try
        {
            var root = TestEnvironment.NewFolder();
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                Write(root, Path.GetRelativePath(from, file), File.ReadAllText(file));
            var service = new LdiffPatchService(new ApiService());

            await Assert.ThrowsAsync<LdiffPrerequisiteException>(() => service.GetAvailableUpdateAsync("90.0.0", VoiceLanguageType.Chinese));
            var update = await service.GetAvailableUpdateAsync("91.0.0", VoiceLanguageType.Chinese);
            Assert.Equal("91.1.0", update!.TargetVersion);

            var result = await service.UpdateAsync(root, update);
            Assert.Equal((2, 1, 1), (result.ReplacedFiles, result.AddedFiles, result.DeletedFiles));
            Assert.Equal(("A-new", "NEW", "K-old"), (Read(root, "a.pak"), Read(root, "new.pak"), Read(root, "YuanShen_Data/StreamingAssets/AudioAssets/Korean/k.pck")));
            Assert.False(File.Exists(Path.Combine(root, "d.pak")));
            Assert.Equal("91.1.0", await GameInstallationReader.TryReadVersionAsync(root));
            Assert.Null(await service.GetAvailableUpdateAsync("91.1.0", VoiceLanguageType.Chinese));
            Assert.Empty(LdiffRollbackService.Scan(root));

            var plan = await GameVersionArchiveService.BuildPlanAsync(root, "91.0.0");
            await GameVersionArchiveService.ApplyAsync(root, plan);
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                Assert.Equal(File.ReadAllText(file), Read(root, Path.GetRelativePath(from, file)));
            Assert.False(File.Exists(Path.Combine(root, "new.pak")));
        }
        finally
        {
            Directory.Delete(from, true);
            Directory.Delete(to, true);
        }
    }

    [Fact]
    public void FpsSettingsSaveThenLoadInTheUnlockerConfig()
    {
        var root = TestEnvironment.NewFolder();
        Assert.Equal(FpsChannel.None, FpsSettings.ResolveChannel(root));
        Assert.False(FpsSettings.Save(root, new FpsOptions()));

        Write(root, "Plugins/UnlockerIsland/config.ini", "[Inject]\nValue=UnlockerIsland.dll\n\n[FpsLimit]\nValue=60\n");
        Assert.Equal(FpsChannel.Unlocker, FpsSettings.ResolveChannel(root));
        Assert.True(FpsSettings.Save(root, new FpsOptions { Show = true, Limit = 144 }));

        var loaded = FpsSettings.Load(root);
        Assert.Equal((true, 144), (loaded.Show, loaded.Limit));
        Assert.StartsWith("[Inject]\nValue=UnlockerIsland.dll", Read(root, "Plugins/UnlockerIsland/config.ini").ReplaceLineEndings("\n"));
    }

    /// <summary>A client at the version, with the metadata and config.ini that carry it.</summary>
    private static string Install(string version)
    {
        var root = TestEnvironment.NewFolder();
        Write(root, "YuanShen.exe", "EXE");
        Write(root, "YuanShen_Data/StreamingAssets/APMConfig.json", Metadata(version));
        Write(root, "config.ini", "[General]\ngame_version=" + version + "\n");
        return root;
    }

    private static string ServerVersion(string tag, params (string Path, string Content)[] files)
    {
        var folder = TestEnvironment.Backend.Data.PathOf("game", "cn", tag);
        Write(folder, "YuanShen.exe", "EXE");
        Write(folder, "YuanShen_Data/StreamingAssets/APMConfig.json", Metadata(tag));
        foreach (var (path, content) in files)
            Write(folder, path, content);
        return folder;
    }

    private static void Journal(string root, string id, string source, string target) =>
        Write(root, $".nahida/ldiff/{id}/patch-state.json",
            JsonSerializer.Serialize(new LdiffPatchJournal { SourceVersion = source, TargetVersion = target, Completed = true }));

    private static string Metadata(string version) =>
        $"{{\"app_id\":\"1\",\"area\":\"cn\",\"app_version\":\"CNRELWin{version}\"}}";

    private static string Read(string root, string relative) => File.ReadAllText(Path.Combine(root, relative));

    private static void Write(string root, string relative, string content)
    {
        var path = Path.Combine(root, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, content);
    }
}
