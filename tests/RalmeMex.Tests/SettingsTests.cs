using System.Net.Security;
using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;
using Xunit;

namespace RalmeMex.Tests;

public class SettingsTests
{
    [Fact]
    public void UpdateIsReadBackByLoadAndKeepsOtherValues()
    {
        AppSettings.Update(s => { s.GameInstallPath = "/games/a"; s.BackgroundMusicVolume = 70; });
        AppSettings.Update(s => s.GameVersion = "5.0.0");

        var loaded = AppSettings.Load();
        Assert.Equal("/games/a", loaded.GameInstallPath);
        Assert.Equal(70, loaded.BackgroundMusicVolume);
        Assert.Equal("5.0.0", loaded.GameVersion);
        Assert.NotSame(loaded, AppSettings.Load());
    }

    [Fact]
    public void CorruptSettingsFileLoadsDefaults()
    {
        AppSettings.Update(s => s.GameVersion = "1.0");
        var file = Directory.GetFiles(AppPaths.LocalAppDataRoot, "*settings*.json").Single();
        File.WriteAllText(file, "{ not json");

        var loaded = AppSettings.Load();
        Assert.Null(loaded.GameVersion);
        Assert.Equal(40, loaded.BackgroundMusicVolume);
    }

    [Fact]
    public void CertificatePolicyFollowsTheSavedSwitch()
    {
        CertificatePolicy.Set(true);
        Assert.True(AppSettings.Load().VerifyServerCertificate);
        Assert.False(CertificatePolicy.Validate(null, null, SslPolicyErrors.RemoteCertificateChainErrors));

        CertificatePolicy.Set(false);
        CertificatePolicy.Reload();
        Assert.True(CertificatePolicy.Validate(null, null, SslPolicyErrors.RemoteCertificateChainErrors));
    }

    [Fact]
    public void EveryTextIsInTheResources()
    {
        var keys = typeof(Lang).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(string));
        Assert.All(keys, p => Assert.False(string.IsNullOrWhiteSpace((string?)p.GetValue(null)), p.Name));
        Assert.NotEqual(Lang.GameInstallationIssueMessage(GameInstallationIssue.RegionMismatch),
            Lang.GameInstallationIssueMessage(GameInstallationIssue.VersionMissing));
    }
}
