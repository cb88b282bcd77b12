using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;
using RalmeMex.Models.Service;
using Xunit;

namespace RalmeMex.Tests;

public class GameBananaTests
{
    private static void Record(object record, long id) =>
        Write(JsonSerializer.SerializeToUtf8Bytes(record), "records", id + ".json");

    private static void Write(byte[] bytes, params string[] path)
    {
        var full = TestEnvironment.Backend.Data.PathOf(["gamebanana", .. path]);
        Directory.CreateDirectory(Path.GetDirectoryName(full)!);
        File.WriteAllBytes(full, bytes);
    }

    private static object Mod(long id, string name, string root, long category = 0, int downloads = 0, string model = "Mod") => new
    {
        _idRow = id, _sModelName = model, _sName = name, _nDownloadCount = downloads,
        _aGame = new { _idRow = GameBananaService.GenshinGameId },
        _aRootCategory = new { _sName = root }, _aCategory = new { _idRow = category, _sName = "Characters" },
        _aPreviewMedia = new { _aImages = new[] { new { _sBaseUrl = "https://images.gamebanana.com/img/ss/mods", _sFile = id + ".jpg", _sFile530 = "530-" + id + ".jpg" } } }
    };

    [Fact]
    public async Task BrowsePageParsesModsAndDropsOtherSections()
    {
        Record(Mod(101, "Raiden &amp; Sword", "Skins", 18140, 900), 101);
        Record(Mod(102, "Thunder sound", "Sounds", 18140, 800, model: "Sound"), 102);
        for (var i = 0; i < 24; i++) Record(Mod(110 + i, "Filler " + i, "Skins", 18140, i), 110 + i);

        var page = await GameBananaService.BrowseAsync(GbCategory.Characters, GbSort.Popular, 1, forceRefresh: true);

        Assert.Equal(26, page.Total);
        Assert.False(page.IsComplete);
        Assert.Equal(23, page.Items.Count);
        Assert.DoesNotContain(page.Items, m => m.Id == 102);
        var first = page.Items[0];
        Assert.Equal("Raiden & Sword", first.Name);
        Assert.Equal("https://images.gamebanana.com/img/ss/mods/530-101.jpg", first.PreviewUrl);
    }

    [Fact]
    public async Task SearchDropsResultsOutsideSkinsAndUi()
    {
        Record(Mod(201, "Lantern skin", "Skins"), 201);
        Record(Mod(202, "Lantern tool", "Other/Misc"), 202);
        Record(Mod(203, "Lantern hud", "UI"), 203);

        var page = await GameBananaService.SearchAsync("lantern", 1, forceRefresh: true);

        Assert.Equal([201, 203], page.Items.Select(m => m.Id).Order());
    }

    [Fact]
    public async Task ResumedDownloadChecksMd5AndWrongMd5Throws()
    {
        var server = Enumerable.Range(0, 300_000).Select(i => (byte)(i * 7)).ToArray();
        Write(server, "files", "301");
        // The partial file holds bytes the server doesn't have: only a resumed download gives this hash.
        var expected = new byte[1000].Concat(server[1000..]).ToArray();
        Directory.CreateDirectory(GameBananaService.DownloadDirectory);
        var target = Path.Combine(GameBananaService.DownloadDirectory, "301.zip");
        File.WriteAllBytes(target + ".part", new byte[1000]);
        var file = new GbFile { Id = 301, FileName = "a.zip", Size = server.Length, DownloadUrl = "https://gamebanana.com/dl/301", Md5 = Convert.ToHexString(MD5.HashData(expected)) };

        Assert.Equal(target, await GameBananaService.DownloadAsync(file, null, default));
        Assert.Equal(expected, File.ReadAllBytes(target));
        Assert.False(File.Exists(target + ".part"));

        var wrong = new GbFile { Id = 302, FileName = "b.zip", Size = server.Length, DownloadUrl = "https://gamebanana.com/dl/301", Md5 = new string('0', 32) };
        await Assert.ThrowsAsync<IOException>(() => GameBananaService.DownloadAsync(wrong, null, default));
        Assert.Empty(Directory.EnumerateFiles(GameBananaService.DownloadDirectory, "302*"));
    }

    [Fact]
    public async Task InstallGoesToItsModsFolderAndListDropsModsWithoutRecord()
    {
        using (var zip = new MemoryStream())
        {
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(archive.CreateEntry("Char/merged.ini").Open()))
                writer.Write("[TextureOverride]");
            Write(zip.ToArray(), "files", "401");
        }
        var root = TestEnvironment.NewFolder();
        var detail = new GbModDetail { Mod = new GbMod { Id = 40, Name = "Char" } };
        var file = new GbFile { Id = 401, FileName = "char.zip", DownloadUrl = "https://files.gamebanana.com/dl/401" };

        await GameBananaService.InstallAsync(detail, file, root, null);

        Assert.True(File.Exists(Path.Combine(root, "Mods", "gb-40", "Char", "merged.ini")));
        Assert.Equal("401", MarketInstaller.ReadRecord("gb-40")!.Version);
        Assert.Contains(GameBananaService.ListInstalled(), i => i.ModId == 40);

        MarketInstaller.Uninstall("gb-40", root);
        Assert.DoesNotContain(GameBananaService.ListInstalled(), i => i.ModId == 40);
        Assert.Null(GameBananaService.ReadInstalled(40));
    }
}
