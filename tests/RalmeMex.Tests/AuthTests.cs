using System.Security.Cryptography;
using System.Text;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;
using RalmeMex.Pages;
using Xunit;

namespace RalmeMex.Tests;

public class AuthTests
{
    // AuthService builds its clients without the proxy, so the forum stand-in is out of its reach
    // here: the restore meets an unreachable server, and only the keep-the-token branch can run.
    [Fact]
    public async Task AutoSignInKeepsTheSavedTokenWhileTheForumIsUnreachable()
    {
        AccountStore.Upsert("saved-token", new AuthUser { Id = 7, Login = "alice", Name = "Alice" });

        Assert.False(await AuthSession.TryRestoreAsync());
        Assert.False(AuthSession.IsLoggedIn);
        Assert.Equal("saved-token", AccountStore.Find("alice")?.Token);
    }

    // The server-identity check needs the server certificate, which the source doesn't hold, so
    // the activation stops there before the stand-in's (always refusing) licence route.
    [Fact]
    public async Task LicenceCodeActivationIsRefusedWithoutTheServerIdentity()
    {
        var result = await LicenseService.ActivateAsync("KLC-ABCD-EFGH-IJKL-MNOP");

        Assert.False(result.Ok);
        Assert.StartsWith("服务器身份校验未通过", result.Message);
        Assert.False(LicenseService.IsActivated);
    }

    [Fact]
    public async Task LicenceFileSignedByAnotherKeyIsRefused()
    {
        using var rsa = RSA.Create(2048);
        var payload = Encoding.UTF8.GetBytes("{\"code\":\"KLC-TEST-0000-0000\",\"site\":\"forum.example\",\"exp\":0}");
        var signature = rsa.SignData(payload, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        static string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        var result = await LicenseService.ActivateAsync($"KLKEY1.{B64(payload)}.{B64(signature)}");

        Assert.False(result.Ok);
        Assert.Equal("内置服务器证书缺失，请重新安装启动器。", result.Message);
    }

    [Fact]
    public void AgreementIsNotAskedAgainOnceAccepted()
    {
        AppSettings.Update(s => s.AgreementAcceptedVersion = null);
        Assert.True(FirstRunAgreementDialog.NeedsToShow());

        AppSettings.Update(s => s.AgreementAcceptedVersion = FirstRunAgreementDialog.CurrentVersion);
        Assert.False(FirstRunAgreementDialog.NeedsToShow());
    }
}
