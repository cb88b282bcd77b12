using RalmeMex.Models;
using RalmeMex.Models.Enum;
using RalmeMex.Models.Service;
using Xunit;

namespace RalmeMex.Tests;

public class GameDownloadTests
{
    [Fact]
    public async Task InstallationReaderReadsRegionAndVersionAndNamesBadFolders()
    {
        var root = TestEnvironment.NewFolder();
        Write(root, "YuanShen.exe", "EXE");
        Write(root, "YuanShen_Data/StreamingAssets/APMConfig.json", Metadata("cn", "7.2.0"));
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
    public void VersionTextRejectsMissingSidesAndCollapsesAFifthSegment()
    {
        Assert.True(VersionText.IsHigherThan("7.10.0", "7.9.0"));
        Assert.False(VersionText.IsHigherThan("7.1.0", null));
        Assert.False(VersionText.TryCompare("abc", "7.1.0", out var order));
        Assert.Equal(0, order);
        Assert.Equal("1.2.3.4", VersionText.CollapseExtraSegment("1.2.3.4.1"));
    }

    /// <summary>A version folder of the stand-in API holding the client's executable and metadata.</summary>
    private static string ServerVersion(string tag)
    {
        var folder = TestEnvironment.Backend.Data.PathOf("game", "cn", tag);
        Write(folder, "YuanShen.exe", "EXE");
        Write(folder, "YuanShen_Data/StreamingAssets/APMConfig.json", Metadata("cn", tag));
        return folder;
    }

    private static string LocalInstall(string tag)
    {
        var root = TestEnvironment.NewFolder();
        Write(root, "YuanShen.exe", "EXE");
        Write(root, "YuanShen_Data/StreamingAssets/APMConfig.json", Metadata("cn", tag));
        return root;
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
