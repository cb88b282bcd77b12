using System.Diagnostics;
using RalmeMex.Models;
using RalmeMex.Models.Enum;
using RalmeMex.Models.Service;
using Xunit;

namespace RalmeMex.Tests;

public class GameDownloadTests
{
    [Fact]
    public void CloudSelfTestSwitchExitsWithZero()
    {
        var start = new ProcessStartInfo("dotnet");
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "RalmeMex.dll"));
        start.ArgumentList.Add("--cloud-selftest");
        using var process = Process.Start(start)!;
        Assert.True(process.WaitForExit(120_000));
        // The self-test writes its report to the temp folder, which TestEnvironment points at Home.
        var report = Path.Combine(TestEnvironment.Home, "cyronex-cloud-selftest.txt");
        Assert.True(process.ExitCode == 0, File.Exists(report) ? File.ReadAllText(report) : "no report");
    }

    [Fact]
    public async Task InstallationReaderReadsRegionAndVersionAndNamesBadFolders()
    {
        var root = LocalInstall("7.2.0");
        var info = await GameInstallationReader.ReadAsync(root);
        Assert.Equal((ServerRegionType.CN, "7.2.0"), (info.Region, info.Version));

        Write(root, "YuanShen_Data/StreamingAssets/APMConfig.json", Metadata("os", "7.2.0"));
        var mismatch = await Assert.ThrowsAsync<GameInstallationDetectionException>(() => GameInstallationReader.ReadAsync(root));
        Assert.Equal(GameInstallationIssue.RegionMismatch, mismatch.Issue);

        File.Delete(Path.Combine(root, "YuanShen.exe"));
        Directory.CreateDirectory(Path.Combine(root, "GenshinImpact_Data"));
        var mixed = await Assert.ThrowsAsync<GameInstallationDetectionException>(() => GameInstallationReader.ReadAsync(root));
        Assert.Equal(GameInstallationIssue.MixedEntrypoints, mixed.Issue);
    }

    [Fact]
    public async Task PlanAgainstTheApiFindsChangesAndApplyMakesTheFolderMatch()
    {
        var server = ServerVersion("7.1.0");
        Write(server, "YuanShen_Data/A.pak", "RIGHT");
        Write(server, "YuanShen_Data/B.pak", "BACK");
        var root = LocalInstall("7.1.0");
        Write(root, "YuanShen_Data/A.pak", "WRONG");
        Write(root, "YuanShen_Data/extra.pak", "EXTRA");

        var service = new CloudRestoreService(new ApiService());
        var targets = await service.GetTargetsAsync(root);
        Assert.Contains(targets, target => target.Tag == "7.1.0");
        var plan = await service.PlanAsync(root, "7.1.0");
        Assert.Equal(
            ["YuanShen_Data/B.pak:Restore", "YuanShen_Data/A.pak:Replace", "YuanShen_Data/extra.pak:Extra"],
            plan.Changes.Select(item => item.RelativePath + ":" + item.Kind));

        var result = await service.ApplyAsync(root, plan);
        Assert.Equal("RIGHT", File.ReadAllText(Path.Combine(root, "YuanShen_Data", "A.pak")));
        Assert.Equal("BACK", File.ReadAllText(Path.Combine(root, "YuanShen_Data", "B.pak")));
        Assert.False(File.Exists(Path.Combine(root, "YuanShen_Data", "extra.pak")));
        Assert.Equal("EXTRA", File.ReadAllText(Path.Combine(result.QuarantineDirectory!, "YuanShen_Data", "extra.pak")));
        Assert.False((await service.PlanAsync(root, "7.1.0")).HasWork);
    }

    [Fact]
    public async Task ResumedApplyFetchesOnlyTheChunksLeft()
    {
        var payload = new byte[300_000];
        new Random(7).NextBytes(payload);
        File.WriteAllBytes(Path.Combine(ServerVersion("7.0.0"), "YuanShen_Data", "Big.pak"), payload);
        var root = LocalInstall("7.0.0");

        var service = new CloudRestoreService(new ApiService()) { ChunkRetries = 0, ChunkParallelism = 1 };
        var plan = await service.PlanAsync(root, "7.0.0");
        var chunks = plan.Changes.Single().Chunks.Select(chunk => chunk.Id).ToList();
        Assert.True(chunks.Count >= 4);
        var store = TestEnvironment.Backend.Data.PathOf("game-store", "cn", "chunks");
        var held = chunks.Skip(2).ToDictionary(id => id, id => File.ReadAllBytes(Path.Combine(store, id)));
        foreach (var id in held.Keys) File.Delete(Path.Combine(store, id));

        await Assert.ThrowsAsync<CloudRestoreException>(() => service.ApplyAsync(root, plan));
        var written = CloudRestoreJournal.Read(root)!.ChunksOf("YuanShen_Data/Big.pak");
        Assert.NotEmpty(written);

        // The second run can only succeed if it asks for none of the chunks already written.
        foreach (var id in written) File.Delete(Path.Combine(store, id));
        foreach (var (id, bytes) in held) File.WriteAllBytes(Path.Combine(store, id), bytes);
        await service.ApplyAsync(root, plan);
        Assert.Equal(payload, File.ReadAllBytes(Path.Combine(root, "YuanShen_Data", "Big.pak")));
    }

    [Fact]
    public void VersionTextRejectsMissingSidesAndCollapsesAFifthSegment()
    {
        Assert.True(VersionText.IsHigherThan("7.10.0", "7.9.0"));
        Assert.False(VersionText.IsHigherThan("7.1.0", null));
        Assert.False(VersionText.TryCompare("abc", "7.1.0", out var order));
        Assert.Equal(0, order);
        Assert.Equal("1.2.3.4", VersionText.CollapseExtraSegment("1.2.3.4.1"));
    }

    /// <summary>A version folder of the stand-in API holding the client's executable and metadata.</summary>
    private static string ServerVersion(string tag) => Client(TestEnvironment.Backend.Data.PathOf("game", "cn", tag), tag);

    private static string LocalInstall(string tag) => Client(TestEnvironment.NewFolder(), tag);

    private static string Client(string folder, string tag)
    {
        Write(folder, "YuanShen.exe", "EXE");
        Write(folder, "YuanShen_Data/StreamingAssets/APMConfig.json", Metadata("cn", tag));
        return folder;
    }

    private static string Metadata(string area, string version) =>
        $"{{\"app_id\":\"1\",\"area\":\"{area}\",\"app_version\":\"{area.ToUpperInvariant()}RELWin{version}\"}}";

    private static void Write(string root, string relative, string content)
    {
        var path = Path.Combine(root, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, content);
    }
}
