using System.Net.Http;
using System.Text;
using System.Text.Json;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages;

/// <summary>
/// 站点扩展接口（开发者认证、凭证保险箱、MCP 工具、插件验签）：launcher-site 的 kunfu/v1。
/// 网络失败、非 2xx 或回复不是 JSON 对象时返回 null。
/// </summary>
internal static class ExtrasApi
{
    private const string Base = "https://launcher-site.example/wp-json/kunfu/v1/";

    private static readonly HttpClient Http = CertificatePolicy.CreateClient(
        TimeSpan.FromSeconds(15), "ColumbiaLauncher/" + AppVersion.Current + " (Windows)");

    public static Task<JsonDocument?> GetAsync(string path) => SendAsync(path, () => Http.GetAsync(Base + path));

    public static Task<JsonDocument?> PostAsync(string path, object body) => SendAsync(path, () =>
        Http.PostAsync(Base + path, new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json")));

    /// <summary>POST 后取回复里的 message 作为给用户看的一句话。</summary>
    public static async Task<string> MessageAsync(string path, object body)
    {
        using var doc = await PostAsync(path, body);
        if (doc is null) return "请求失败：请确认已登录论坛账号。";
        return doc.RootElement.TryGetProperty("message", out var message) && message.ValueKind == JsonValueKind.String
            ? message.GetString()!
            : "已完成。";
    }

    private static async Task<JsonDocument?> SendAsync(string path, Func<Task<HttpResponseMessage>> send)
    {
        try
        {
            using var response = await send();
            if (!response.IsSuccessStatusCode) return null;
            var doc = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
            if (doc.RootElement.ValueKind == JsonValueKind.Object) return doc;
            doc.Dispose();
            return null;
        }
        catch (Exception ex)
        {
            LogService.Debug($"扩展接口 {path.Split('?')[0]} 失败：{ex.Message}");
            return null;
        }
    }
}
