using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using RalmeMex.Models.Config;

namespace RalmeMex.Models.Service;

/// <summary>
/// Dalnolix 私服列表：从服务器的列表接口读取；没读到时只有内置的一体服。
/// </summary>
public static class DalnolixServerCatalog
{
    private const string ListUrl = DalnolixServerConfig.FallbackStoryAddress + "/api/servers";

    private static readonly HttpClient Http = CertificatePolicy.CreateClient(
        TimeSpan.FromSeconds(10), "ColumbiaLauncher/" + AppVersion.Current, noCache: true);

    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    private static readonly IReadOnlyList<DalnolixServerEntry> BuiltIn =
    [
        new() { Id = "dalnolix-all", Name = "剧情 / 指令一体服", Address = DalnolixServerConfig.FallbackStoryAddress, Mode = "story" },
    ];

    private static IReadOnlyList<DalnolixServerEntry>? _loaded;

    /// <summary>当前的服务器列表：读到过就是服务器给的列表，否则是内置的一项。</summary>
    public static IReadOnlyList<DalnolixServerEntry> Current => _loaded ?? BuiltIn;

    /// <summary>
    /// 从列表接口读一次；读到过就不再请求。失败或列表为空时保留内置列表，下次调用再试。
    /// </summary>
    public static async Task<IReadOnlyList<DalnolixServerEntry>> LoadAsync(CancellationToken ct = default)
    {
        if (_loaded is not null) return _loaded;
        try
        {
            var list = await Http.GetFromJsonAsync<List<DalnolixServerEntry>>(ListUrl, JsonOptions, ct);
            // 没有地址的条目连不上，不列出来。
            var usable = list?.Where(s => !string.IsNullOrWhiteSpace(s.Address)).ToList();
            if (usable is { Count: > 0 }) _loaded = usable;
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested) { throw; }
        catch (Exception ex)
        {
            LogService.Warn("读取 Dalnolix 服务器列表失败，使用内置列表：" + ex.Message);
        }

        return Current;
    }
}
