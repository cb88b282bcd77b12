using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Enum;
using RalmeMex.Pages;
using Xunit;

namespace RalmeMex.Tests;

public class ShellTests
{
    [Fact]
    public async Task GameFolderIsReadAndSavedOnlyWhenValid()
    {
        var root = TestEnvironment.NewFolder();
        Directory.CreateDirectory(Path.Combine(root, "GenshinImpact_Data", "StreamingAssets"));
        File.WriteAllText(Path.Combine(root, "GenshinImpact.exe"), "");
        File.WriteAllText(Path.Combine(root, "GenshinImpact_Data", "StreamingAssets", "APMConfig.json"),
            "{\"app_id\":\"1\",\"area\":\"os\",\"app_version\":\"OSRELWin5.1.0\"}");

        var info = await SettingsPage.SetGameFolderAsync(root);
        Assert.Equal(ServerRegionType.OS, info.Region);
        var saved = AppSettings.Load();
        Assert.Equal((root, ServerRegionType.OS, "5.1.0"), (saved.GameInstallPath, saved.Region, saved.GameVersion));

        var empty = TestEnvironment.NewFolder();
        var ex = await Assert.ThrowsAsync<GameInstallationDetectionException>(() => SettingsPage.SetGameFolderAsync(empty));
        Assert.Equal(GameInstallationIssue.SelectedDirectoryInvalid, ex.Issue);
        Assert.Equal(root, AppSettings.Load().GameInstallPath);
    }
}
