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
        // More than 5 s after the last accepted sample: the fight is over.
        Assert.False(session.AddSample(Sample(9999, 8.5, "夜兰", 70, 80, 230, "9999:1:1")));

        var snapshot = session.Finish(start.AddSeconds(20));
        Assert.Equal(DpsSessionState.Finished, snapshot.State);
        Assert.Equal(4500, snapshot.TotalDamage);
        Assert.Equal(TimeSpan.FromSeconds(3), snapshot.Duration);
        Assert.Equal(1500, snapshot.Dps);
        Assert.Equal([("夜兰", 3000L, DamageElement.Hydro), ("胡桃", 1500L, DamageElement.Pyro)],
            snapshot.Characters.Select(c => (c.Name, c.Damage, c.Element)));
        Assert.Equal([(DamageElement.Hydro, 3000L), (DamageElement.Pyro, 1500L)],
            snapshot.Elements.Select(e => (e.Element, e.Damage)));
    }

    [Fact]
    public void PyroRedIsPyro() => Assert.Equal(DamageElement.Pyro, DamageElementClassifier.Classify(235, 90, 50));

    [Fact]
    public void CachedMusicUpTo256KiBCountsAsAbsent()
    {
        Directory.CreateDirectory(BackgroundMusic.CacheDirectory);
        File.WriteAllBytes(BackgroundMusic.CachePath, new byte[256 * 1024]);
        Assert.False(BackgroundMusic.HasLocalFile);
        File.WriteAllBytes(BackgroundMusic.CachePath, new byte[256 * 1024 + 1]);
        Assert.True(BackgroundMusic.HasLocalFile);
    }

    [Fact]
    public void WhiteImageHasLuminanceOne() =>
        Assert.Equal(1, BackgroundLuminance.OfBgra(Enumerable.Repeat((byte)255, 4 * 4 * 4).ToArray(), 4, 4), 9);
}
