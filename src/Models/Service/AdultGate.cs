using System.Text;
using System.Text.Json;
using RalmeMex.Models.Config;

namespace RalmeMex.Models.Service;

/// <summary>18+ 自证状态：没提交、审核中、已通过、查不到（网络或服务出错）。</summary>
public enum AdultState
{
    None,
    Pending,
    Approved,
    Unknown
}

/// <summary>成人向 MOD 的 18+ 自证：在论坛提交，由管理员审核；这里只查询当前账号的状态。</summary>
public static class AdultGate
{
    public const string VerifyPageUrl = "https://forum.example/adult-verify/";

    private const string StatusUrl = "https://forum.example/wp-json/launcher/v1/adult/status";

    private static readonly HttpClient Http = CertificatePolicy.CreateClient(
        TimeSpan.FromSeconds(15), "ColumbiaLauncher/" + AppVersion.Current, noCache: true);

    /// <summary>未登录返回 None；请求失败返回 Unknown。</summary>
    public static async Task<AdultState> CheckAsync(CancellationToken ct = default)
    {
        var token = AuthSession.Token;
        if (string.IsNullOrEmpty(token)) return AdultState.None;
        try
        {
            using var content = new StringContent(JsonSerializer.Serialize(new { token }), Encoding.UTF8, "application/json");
            using var response = await Http.PostAsync(StatusUrl, content, ct).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode) return AdultState.Unknown;
            using var doc = JsonDocument.Parse(await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false));
            var state = doc.RootElement.TryGetProperty("state", out var value) ? value.GetString() : null;
            return state switch
            {
                "approved" => AdultState.Approved,
                "pending" => AdultState.Pending,
                _ => AdultState.None
            };
        }
        catch (Exception ex) when (ex is HttpRequestException or JsonException or TaskCanceledException or InvalidOperationException)
        {
            LogService.Warn("查询 18+ 自证状态失败：" + ex.Message);
            return AdultState.Unknown;
        }
    }
}
