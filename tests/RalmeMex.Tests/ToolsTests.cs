using RalmeMex.Models.Service;
using Xunit;

namespace RalmeMex.Tests;

public class ToolsTests
{
    [Fact]
    public async Task BetterGiLatestReleaseInstallsItsExecutable()
    {
        var release = TestEnvironment.Backend.Data.PathOf("bettergi", "0.44.1");
        Directory.CreateDirectory(release);
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", "BetterGI.7z"), Path.Combine(release, "BetterGI_v0.44.1.7z"), true);
        File.WriteAllText(Path.Combine(release, "notes.md"), "修复若干问题");

        var latest = await BetterGiDownloadService.GetLatestAsync();
        Assert.NotNull(latest);
        Assert.Equal(("0.44.1", "BetterGI_v0.44.1.7z", "修复若干问题"), (latest.Version, latest.Name, latest.Notes));

        var exe = await BetterGiDownloadService.InstallAsync(latest, new Progress<BetterGiDownloadService.ProgressInfo>());
        Assert.EndsWith("BetterGI.exe", exe);
        Assert.Equal("MZ stand-in", File.ReadAllText(exe));
    }
}
