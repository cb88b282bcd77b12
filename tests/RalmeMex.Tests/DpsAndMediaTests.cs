using System.IO.Compression;
using RalmeMex.Models.Service;
using RalmeMex.Models.Service.Dps;
using Xunit;

namespace RalmeMex.Tests;

public class DpsAndMediaTests
{
    [Fact]
    public void DpsSessionCountsDamagePerCharacterAndElement()
    {
        var start = DateTimeOffset.UtcNow;
        var session = new DpsSession();
        session.Start(start);
        // As the OCR adds them: element from the number's colour, key from text and 8-pixel cell.
        DpsSample Sample(long damage, double at, string who, byte r, byte g, byte b, string key) =>
            new(damage, start.AddSeconds(at), who, DamageElementClassifier.Classify(r, g, b), key);
        Assert.True(session.AddSample(Sample(1000, 1, "胡桃", 230, 80, 60, "1000:10:5")));
        Assert.False(session.AddSample(Sample(1000, 1.1, "胡桃", 230, 80, 60, "1000:10:5")));
        Assert.True(session.AddSample(Sample(3000, 2, "夜兰", 70, 80, 230, "3000:20:5")));
        Assert.True(session.AddSample(Sample(500, 3, "胡桃", 230, 80, 60, "500:11:6")));
        // More than 5 s after the last accepted sample: a pause in the fight still counts.
        Assert.True(session.AddSample(Sample(9999, 8.5, "夜兰", 70, 80, 230, "9999:1:1")));

        var snapshot = session.Finish(start.AddSeconds(20));
        Assert.Equal(DpsSessionState.Finished, snapshot.State);
        Assert.Equal(14499, snapshot.TotalDamage);
        Assert.Equal(TimeSpan.FromSeconds(8.5), snapshot.Duration);
        Assert.Equal(14499 / 8.5, snapshot.Dps);
        Assert.Equal([("夜兰", 12999L, DamageElement.Hydro), ("胡桃", 1500L, DamageElement.Pyro)],
            snapshot.Characters.Select(c => (c.Name, c.Damage, c.Element)));
        Assert.Equal([(DamageElement.Hydro, 12999L), (DamageElement.Pyro, 1500L)],
            snapshot.Elements.Select(e => (e.Element, e.Damage)));
    }

    [Fact]
    public void PyroRedIsPyro() => Assert.Equal(DamageElement.Pyro, DamageElementClassifier.Classify(235, 90, 50));

    [Fact]
    public void ScreenshotPngDecodesBackToThePixels()
    {
        // 2x2 BGRA as GDI leaves it: alpha 0.
        byte[] bgra = [10, 20, 30, 0, 40, 50, 60, 0, 70, 80, 90, 0, 255, 255, 255, 0];
        var png = ScreenshotService.EncodePng(bgra, 2, 2);

        Assert.Equal([0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A], png[..8]);
        int ReadInt(int at) => (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
        var idat = new MemoryStream();
        for (var at = 8; at < png.Length;)
        {
            var length = ReadInt(at);
            var type = System.Text.Encoding.ASCII.GetString(png, at + 4, 4);
            if (type == "IHDR") Assert.Equal((2, 2, 8, 6), (ReadInt(at + 8), ReadInt(at + 12), (int)png[at + 16], (int)png[at + 17]));
            if (type == "IDAT") idat.Write(png, at + 8, length);
            at += 12 + length;
        }
        // The CRC of an empty IEND chunk is fixed by the PNG standard.
        Assert.Equal([0xAE, 0x42, 0x60, 0x82], png[^4..]);
        idat.Position = 0;
        var raw = new MemoryStream();
        new ZLibStream(idat, CompressionMode.Decompress).CopyTo(raw);
        // Each row: filter byte 0, then RGBA.
        Assert.Equal([0, 30, 20, 10, 255, 60, 50, 40, 255, 0, 90, 80, 70, 255, 255, 255, 255, 255], raw.ToArray());
    }

    [Fact]
    public void HotkeyNameIsParsedWithoutSpacesOrCase() =>
        Assert.Equal([0x11, 0x10, 0x53], ScreenshotService.ParseHotkey("ctrl + shift + s"));

    [Fact]
    public async Task CachedMusicUpTo256KiBCountsAsAbsent()
    {
        var online = BackgroundMusic.Playlist[1];
        Directory.CreateDirectory(BackgroundMusic.CacheDirectory);
        File.WriteAllBytes(BackgroundMusic.CachePath, new byte[256 * 1024]);
        // Fetched again instead; the stand-in has no music, so the track has no source.
        Assert.Null(await BackgroundMusic.ResolveSourceAsync(online, default));
        File.WriteAllBytes(BackgroundMusic.CachePath, new byte[256 * 1024 + 1]);
        Assert.Equal(BackgroundMusic.CachePath, await BackgroundMusic.ResolveSourceAsync(online, default));
    }

    [Fact]
    public void WhiteImageHasLuminanceOne() =>
        Assert.Equal(1, BackgroundLuminance.OfBgra(Enumerable.Repeat((byte)255, 4 * 4 * 4).ToArray(), 4, 4), 9);
}
