using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using RalmeMex.Models;
using RalmeMex.Models.Service;
using Xunit;

namespace RalmeMex.Tests;

public class ModelsTests
{
    [Fact]
    public void QaContentFilterKeepsOnlyMatchingGroups()
    {
        // Blank input gives the groups themselves, unfiltered (a filtered group is always expanded).
        var all = QaContent.Filter("  ");
        Assert.Same(all, QaContent.Filter(""));
        Assert.Contains(all, group => !group.IsExpanded);

        var hits = QaContent.Filter("30904");
        Assert.Single(hits);
        Assert.True(hits[0].IsExpanded);
        Assert.All(hits[0].Items, item => Assert.True(item.Matches("30904")));
    }

    [Fact]
    public void ServerSignatureVerifiesOnlyTheSignedBytes()
    {
        var certPath = Path.Combine(AppContext.BaseDirectory, "Assets", "cert", "kunlun-server.pem");
        Assert.False(ServerSignature.Verify([1], [1], out var missing));
        Assert.Equal("内置服务器证书缺失", missing);

        using var rsa = RSA.Create(2048);
        var request = new CertificateRequest("CN=test", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        using var cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        Directory.CreateDirectory(Path.GetDirectoryName(certPath)!);
        File.WriteAllText(certPath, cert.ExportCertificatePem());
        try
        {
            var data = "{\"version\":\"9.9.9\"}"u8.ToArray();
            var signature = rsa.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            Assert.True(ServerSignature.Verify(data, signature, out _));
            data[0] ^= 1;
            Assert.False(ServerSignature.Verify(data, signature, out var error));
            Assert.Equal("RSA-SHA256 验签未通过", error);
        }
        finally
        {
            File.Delete(certPath);
        }
    }

    [Fact]
    public void TransferMeterCountsFromResumedBytesAndCapsAtTotal()
    {
        var reports = new List<CloudRestoreProgress>();
        var meter = new RestoreTransferMeter(1000, new SyncProgress<CloudRestoreProgress>(reports.Add), startBytes: 400);
        meter.Attach("a.pak");
        meter.Add(300);
        meter.Add(900);
        meter.Complete();

        Assert.Equal(700, reports[0].Downloaded);
        Assert.Equal("a.pak", reports[0].CurrentFile);
        Assert.Equal(1000, reports[^1].Downloaded);
        Assert.Equal(1d, reports[^1].Fraction);
    }

    [Fact]
    public void SponsorPromptsOnceAtEachMilestone()
    {
        var file = AppPaths.Local("sponsor.json");
        if (File.Exists(file)) File.Delete(file);
        var prompts = new List<int>();
        for (var i = 0; i < 120; i++)
        {
            if (SponsorService.RecordGameLaunch() is int at) prompts.Add(at);
        }

        Assert.Equal([1, 5, 10, 15, 20, 25, 50, 55, 60, 65, 80, 100, 110, 120], prompts);
        Assert.Equal(120, SponsorService.LaunchCount);
    }
}

/// <summary>IProgress that reports on the calling thread.</summary>
internal sealed class SyncProgress<T>(Action<T> report) : IProgress<T>
{
    public void Report(T value) => report(value);
}
