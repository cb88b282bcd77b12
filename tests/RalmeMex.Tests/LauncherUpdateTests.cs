using System.Diagnostics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;
using Xunit;

namespace RalmeMex.Tests;

public class LauncherUpdateTests
{
    private static string DataPath(params string[] parts) => TestEnvironment.Backend.Data.PathOf(parts);

    private static void WriteData(string text, params string[] parts)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(DataPath(parts))!);
        File.WriteAllText(DataPath(parts), text);
    }

    [Fact]
    public async Task SignedManifestOffersTheUpdateAndOneChangedByteIsRefused()
    {
        var certPath = Path.Combine(AppContext.BaseDirectory, "Assets", "cert", "kunlun-server.pem");
        using var rsa = RSA.Create(2048);
        var request = new CertificateRequest("CN=test", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        using var cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        Directory.CreateDirectory(Path.GetDirectoryName(certPath)!);
        File.WriteAllText(certPath, cert.ExportCertificatePem());
        var manifest = Encoding.UTF8.GetBytes(
            "{\"schema\":\"1\",\"version\":\"99.0.0\",\"assets\":{\"x64\":{\"url\":\"https://updates.example/launcher/packages/p.zip\"," +
            "\"size\":10,\"sha256\":\"" + new string('a', 64) + "\"}}}");
        try
        {
            WriteData(Convert.ToBase64String(rsa.SignData(manifest, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)),
                "updates", "manifest.json.sig");
            File.WriteAllBytes(DataPath("updates", "manifest.json"), manifest);
            var result = await UpdateManifestService.CheckAsync("1.0.0", null, beta: false);
            Assert.Equal(UpdateCheckStatus.UpdateAvailable, result.Status);
            Assert.Equal("99.0.0", result.Manifest!.Version);

            manifest[Array.IndexOf(manifest, (byte)'9')] = (byte)'8';
            File.WriteAllBytes(DataPath("updates", "manifest.json"), manifest);
            result = await UpdateManifestService.CheckAsync("1.0.0", null, beta: false);
            Assert.Equal(UpdateCheckStatus.SignatureInvalid, result.Status);
        }
        finally
        {
            File.Delete(certPath);
            Directory.Delete(DataPath("updates"), recursive: true);
        }
    }

    [Fact]
    public void IsNewerVersionComparesNumbersAndIgnoresSuffixes()
    {
        Assert.True(UpdateManifestService.IsNewerVersion("1.2.10", "1.2.9"));
        Assert.True(UpdateManifestService.IsNewerVersion("v2.0", "1.9.9"));
        Assert.False(UpdateManifestService.IsNewerVersion("1.2.3-beta", "1.2.3"));
        Assert.True(UpdateManifestService.IsNewerVersion("1.2.3.PG", "1.2.3"));
        Assert.False(UpdateManifestService.IsNewerVersion("garbage", "1.0"));
        Assert.True(UpdateManifestService.IsNewerVersion("1.0.1", "garbage"));
    }

    [Fact]
    public void NormalizeRelativePathRefusesLeavingTheFolder()
    {
        Assert.Throws<InvalidDataException>(() => IncrementalUpdate.NormalizeRelativePath("../x"));
        Assert.Equal(Path.Combine("lib", "a.dll"), IncrementalUpdate.NormalizeRelativePath("lib\\a.dll"));
    }

    [Fact]
    public void SponsorSelfTestPassesThroughProgram()
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "RalmeMex.dll"));
        start.ArgumentList.Add("--sponsor-selftest");
        using var process = Process.Start(start)!;
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.True(process.ExitCode == 0, output);
    }

    [Fact]
    public void NextMilestoneAfterResumeIsAboveTheLaunchCount()
    {
        File.Delete(AppPaths.Local("sponsor.json"));
        try
        {
            for (var i = 0; i < 12; i++) SponsorService.RecordGameLaunch();
            SponsorService.ResumePrompts();
            Assert.Equal(15, SponsorService.NextMilestone());
        }
        finally
        {
            File.Delete(AppPaths.Local("sponsor.json"));
        }
    }

    [Fact]
    public async Task ApprovedBetaStatusSetsTheFlagAndUidLabel()
    {
        WriteData("{\"beta-token\":{\"status\":\"approved\",\"uid\":4321}}", "beta", "applications.json");
        AuthSession.Set("beta-token", new AuthUser { Id = 7, Login = "beta-tester", Name = "Tester" }, remember: false);
        try
        {
            var status = await BetaChannel.RefreshAsync();
            Assert.Equal(BetaState.Approved, status!.State);
            Assert.True(AppSettings.Load().BetaApproved);
            Assert.Equal("UID 4321", BetaChannel.UidLabel);
        }
        finally
        {
            AuthSession.ForgetInMemory();
            AppSettings.Update(s => s.BetaApproved = false);
        }
    }

    [Fact]
    public async Task ChangelogFallsBackToBuiltInNotesWhenBothSourcesFail()
    {
        File.Delete(AppPaths.Local("changelog.json"));
        var document = await ChangelogService.LoadAsync();
        Assert.Equal("1.0.51", document.Entries[0].Version);
    }

    [Fact]
    public async Task AchievementTrackedTwiceShowsItsProgress()
    {
        WriteData("[{\"id\":\"shots\",\"key\":\"screenshot\",\"title\":\"摄影师\",\"target\":3}]", "kunfu", "achievements.json");
        File.Delete(AppPaths.Local("achievements.json"));
        await AchievementService.RefreshDefinitionsAsync();
        AchievementService.Track("screenshot", 1);
        AchievementService.Track("screenshot", 1);

        var view = Assert.Single(AchievementService.GetViews());
        Assert.Equal(("摄影师", "2 / 3", "进行中"), (view.Title, view.ProgressText, view.StateText));
        Assert.Equal("服务器", AchievementService.DefinitionSource);
    }
}
