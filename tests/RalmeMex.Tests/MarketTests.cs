using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using RalmeMex.Models.Market;
using RalmeMex.Models.Service;
using Xunit;

namespace RalmeMex.Tests;

public class MarketTests
{
    private const string Files = "https://launcher-site.example/launcher/market/files/";

    /// <summary>A zip under the stand-in's market/files; returns its SHA-256.</summary>
    private static string Package(string name, params (string Path, string Text)[] entries)
    {
        var path = TestEnvironment.Backend.Data.PathOf("market", "files", name);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        WriteZip(path, entries);
        return Convert.ToHexString(SHA256.HashData(File.ReadAllBytes(path)));
    }

    private static void WriteZip(string path, params (string Path, string Text)[] entries)
    {
        File.Delete(path);
        using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
        foreach (var (entry, text) in entries)
        {
            using var writer = new StreamWriter(zip.CreateEntry(entry).Open(), Encoding.Latin1);
            writer.Write(text);
        }
    }

    private static async Task Publish(params object[] items)
    {
        File.WriteAllText(TestEnvironment.Backend.Data.PathOf("market", "market.json"),
            JsonSerializer.Serialize(new { updatedAt = "2025-01-01", items }));
        await MarketCatalog.RefreshAsync();
    }

    /// <summary>The first bytes of a 64-bit PE image: MZ, e_lfanew = 0x40, "PE\0\0", machine 0x8664.</summary>
    private static readonly string X64Dll = Encoding.Latin1.GetString(
        [(byte)'M', (byte)'Z', .. new byte[0x3A], 0x40, 0, 0, 0, (byte)'P', (byte)'E', 0, 0, 0x64, 0x86]);

    [Fact]
    public async Task CatalogueLeavesOutHiddenItemsAndReadsUnknownKindAsPlugin()
    {
        await Publish(new { id = "shown", name = "A", version = "1", kind = "something-new" },
            new { id = "secret", name = "B", version = "1", hidden = true });

        Assert.Equal(["shown"], MarketCatalog.Current.Select(i => i.Id));
        Assert.Equal(MarketItemKind.Plugin, MarketCatalog.Find("shown")!.Kind);
        Assert.Null(MarketCatalog.Find("secret"));
        Assert.Equal("2025-01-01", MarketCatalog.UpdatedAt);
    }

    [Fact]
    public async Task InstallChecksSha256AndFallsBackToMirrors()
    {
        var sha = Package("plug.zip", ("Plugins/P/config.ini", "[Inject]\nValue=P.dll"), ("Plugins/P/P.dll", "dll"));
        await Publish(new { id = "p-good", name = "P", version = "1.0", sha256 = sha, url = Files + "gone.zip", mirrors = new[] { Files + "plug.zip" } },
            new { id = "p-bad", name = "P", version = "1.0", sha256 = new string('0', 64), url = Files + "plug.zip" });
        var root = TestEnvironment.NewFolder();
        var other = TestEnvironment.NewFolder();

        await MarketInstaller.InstallAsync(MarketCatalog.Find("p-good")!, root, null);
        Assert.Equal("dll", File.ReadAllText(Path.Combine(root, "Plugins", "P", "P.dll")));
        Assert.Equal(2, MarketInstaller.ReadRecord("p-good")!.Files.Count);
        Assert.True(MarketInstaller.IsInstalled(MarketCatalog.Find("p-good")!, root));

        await Assert.ThrowsAsync<InvalidDataException>(() => MarketInstaller.InstallAsync(MarketCatalog.Find("p-bad")!, other, null));
        Assert.Empty(Directory.EnumerateFileSystemEntries(other));
        Assert.Null(MarketInstaller.ReadRecord("p-bad"));
    }

    [Fact]
    public async Task UninstallRestoresTheFileItOverwrote()
    {
        var sha = Package("cfg.zip", ("d3dx.ini", "new"), ("extra.dll", "x"));
        await Publish(new { id = "over", name = "O", version = "1", sha256 = sha, url = Files + "cfg.zip" });
        var root = TestEnvironment.NewFolder();
        File.WriteAllText(Path.Combine(root, "d3dx.ini"), "mine");

        await MarketInstaller.InstallAsync(MarketCatalog.Find("over")!, root, null);
        Assert.Equal("new", File.ReadAllText(Path.Combine(root, "d3dx.ini")));
        MarketInstaller.Uninstall("over", root);

        Assert.Equal("mine", File.ReadAllText(Path.Combine(root, "d3dx.ini")));
        Assert.False(File.Exists(Path.Combine(root, "extra.dll")));
        Assert.Null(MarketInstaller.ReadRecord("over"));
    }

    [Fact]
    public async Task LocalModZipWithOnlyAnIniLandsInItsOwnModsFolder()
    {
        var zip = Path.Combine(TestEnvironment.NewFolder(), "Cool Hat.zip");
        WriteZip(zip, ("mod.ini", "[TextureOverrideHat]"));
        var root = TestEnvironment.NewFolder();

        await MarketInstaller.InstallLocalModAsync(zip, root, null, CancellationToken.None);

        Assert.True(File.Exists(Path.Combine(root, "Mods", "local-mod-Cool_Hat", "mod.ini")));
        Assert.NotNull(MarketInstaller.ReadRecord("local-mod-Cool_Hat"));

        MarketInstaller.Uninstall("local-mod-Cool_Hat", root);
        Assert.False(Directory.Exists(Path.Combine(root, "Mods", "local-mod-Cool_Hat")));
        Assert.True(Directory.Exists(Path.Combine(root, "Mods")));
    }

    [Fact]
    public void DisablingAModRenamesItsFolderAndBack()
    {
        var zip = Path.Combine(TestEnvironment.NewFolder(), "gb.zip");
        WriteZip(zip, ("Hat/mod.ini", "[TextureOverrideHat]"));
        var root = TestEnvironment.NewFolder();
        var item = new MarketItem { Id = "gb-7", Name = "Hat", Version = "3", Kind = MarketItemKind.Mod, InstallTo = "Mods/gb-7" };
        MarketInstaller.InstallModArchive(zip, item, root, null, CancellationToken.None);

        MarketInstaller.SetEnabled("gb-7", root, false);
        Assert.True(File.Exists(Path.Combine(root, "Mods", "DISABLEDgb-7", "Hat", "mod.ini")));
        Assert.False(Directory.Exists(Path.Combine(root, "Mods", "gb-7")));
        Assert.True(MarketInstaller.IsInstalled(item, root));

        MarketInstaller.SetEnabled("gb-7", root, true);
        Assert.True(File.Exists(Path.Combine(root, "Mods", "gb-7", "Hat", "mod.ini")));
        Assert.False(Directory.Exists(Path.Combine(root, "Mods", "DISABLEDgb-7")));

        Assert.Equal(string.Empty, ModOverlaySource.Toggle(ModOverlaySource.Load(root).Single(), 0));
        Assert.True(Directory.Exists(Path.Combine(root, "Mods", "DISABLEDgb-7")));
        Assert.False(MarketInstaller.ReadRecord("gb-7")!.Enabled);
    }

    [Fact]
    public async Task InstallingALoaderUninstallsTheOtherOne()
    {
        var old = Package("loader-1.zip", ("d3d11.dll", "1.0"), ("d3dx.ini", "1.0"));
        var beta = Package("loader-2.zip", ("d3d11.dll", "2.0"), ("d3dx.ini", "2.0"));
        await Publish(new { id = "loader-old", name = "L", version = "1.0", kind = "loader", sha256 = old, url = Files + "loader-1.zip" },
            new { id = "loader-beta", name = "L", version = "2.0-beta", kind = "loader", sha256 = beta, url = Files + "loader-2.zip" });
        var root = TestEnvironment.NewFolder();
        File.WriteAllText(Path.Combine(root, "d3d11.dll"), "mine");

        await MarketInstaller.InstallAsync(MarketCatalog.Find("loader-old")!, root, null);
        await MarketInstaller.InstallAsync(MarketCatalog.Find("loader-beta")!, root, null);

        Assert.Null(MarketInstaller.ReadRecord("loader-old"));
        Assert.False(MarketInstaller.IsInstalled(MarketCatalog.Find("loader-old")!, root));
        MarketInstaller.Uninstall("loader-beta", root);
        Assert.Equal("mine", File.ReadAllText(Path.Combine(root, "d3d11.dll")));
    }

    [Fact]
    public async Task LocalPackageWithAPathOutsideTheRootIsRefused()
    {
        var zip = Path.Combine(TestEnvironment.NewFolder(), "evil.zip");
        WriteZip(zip, ("ok.txt", "a"), ("../escaped.txt", "b"));
        var root = TestEnvironment.NewFolder();

        await Assert.ThrowsAsync<InvalidDataException>(() => MarketInstaller.InstallLocalAsync(zip, root, null));
        Assert.Empty(Directory.EnumerateFileSystemEntries(root));
        Assert.False(File.Exists(Path.Combine(root, "..", "escaped.txt")));
    }

    [Fact]
    public async Task HealthCheckFailsWithoutD3dxIniAndPassesAfterRepair()
    {
        var sha = Package("loader.zip", ("d3d11.dll", X64Dll), ("d3dx.ini", "[Loader]\ntarget = YuanShen.exe\n[Include]\ninclude_recursive = Mods\n"));
        await Publish(new { id = MarketInstallerKeys.LoaderItemId, name = "Loader", version = "1", kind = "loader", featured = true, sha256 = sha, url = Files + "loader.zip" });
        var root = TestEnvironment.NewFolder();
        File.WriteAllText(Path.Combine(root, "d3d11.dll"), X64Dll, Encoding.Latin1);
        Directory.CreateDirectory(Path.Combine(root, "Mods", "Hat"));

        var before = ModHealthCheck.Run(root);
        Assert.False(before.ModsEffective);
        Assert.Equal(CheckState.Fail, before.Items.Single(i => i.Title == "d3dx.ini").State);

        var result = await Loader3DMRepair.RepairAsync(root, null);

        Assert.True(result.Success, result.ToPlainText());
        Assert.True(result.Final!.Items.Single(i => i.Title == "d3dx.ini").Fixed);
        Assert.Contains(ModHealthCheck.ExcludeDisabled, File.ReadAllText(Path.Combine(root, "d3dx.ini")));
    }

    [Fact]
    public async Task ModSubmitReachesTheStandInWithItsParts()
    {
        Directory.CreateDirectory(TestEnvironment.Backend.Data.PathOf("forum"));
        File.WriteAllText(TestEnvironment.Backend.Data.PathOf("forum", "tokens.json"), "{\"submit-token\":7}");
        var user = new AuthUser { Id = 7, Login = "maker", Name = "Maker" };
        AuthSession.Set("submit-token", user, remember: false);
        var folder = TestEnvironment.NewFolder();
        var zip = Path.Combine(folder, "mod.zip");
        WriteZip(zip, ("Mods/Hat/mod.ini", "[Key]"));
        var preview = Path.Combine(folder, "preview.png");
        File.WriteAllBytes(preview, [137, 80, 78, 71]);

        var (submitted, _) = await BetaChannel.SubmitModAsync("帽子", "一顶帽子", "Maker", "外观", zip, preview);

        Assert.True(submitted);
        var dir = Directory.GetDirectories(TestEnvironment.Backend.Data.PathOf("market", "submissions")).Single();
        Assert.Contains("\"name\":\"帽子\"", Regex.Unescape(File.ReadAllText(Path.Combine(dir, "fields.json"))));
        Assert.True(File.Exists(Path.Combine(dir, "zip-mod.zip")));
        Assert.Equal(4, new FileInfo(Path.Combine(dir, "preview-preview.png")).Length);
    }
}
