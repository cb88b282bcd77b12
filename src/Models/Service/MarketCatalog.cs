using System.Text.Json;
using RalmeMex.Models.Config;
using RalmeMex.Models.Market;

namespace RalmeMex.Models.Service;

/// <summary>
/// 插件与 MOD 市场的目录：启动器站点的 market.json，拉取成功后缓存在数据目录，离线时用缓存。
/// </summary>
public static class MarketCatalog
{
    private const string Url = "https://launcher-site.example/launcher/market.json";

    private static readonly HttpClient Http = CertificatePolicy.CreateClient(
        TimeSpan.FromSeconds(20), "ColumbiaLauncher/" + AppVersion.Current, noCache: true);

    private static readonly JsonSerializerOptions Json = new() { PropertyNameCaseInsensitive = true };

    private static readonly SemaphoreSlim Gate = new(1, 1);

    private static string CachePath => AppPaths.Local("market.json");

    private static IReadOnlyList<MarketItem> _items = LoadCache();

    /// <summary>当前目录（不含隐藏条目）。</summary>
    public static IReadOnlyList<MarketItem> Current => _items;

    /// <summary>本次运行拉到的目录的更新时间；还没拉到过时为空串（缓存不算）。</summary>
    public static string UpdatedAt { get; private set; } = string.Empty;

    /// <summary>目录换新后触发，可能在任意线程。</summary>
    public static event Action? Changed;

    public static MarketItem? Find(string? id) =>
        string.IsNullOrEmpty(id) ? null : _items.FirstOrDefault(i => string.Equals(i.Id, id, StringComparison.Ordinal));

    /// <summary>重新拉取 market.json；失败只记日志，保留现有目录，从不抛异常。</summary>
    public static async Task RefreshAsync(CancellationToken ct = default)
    {
        try
        {
            await Gate.WaitAsync(ct).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            return;
        }
        try
        {
            var text = await Http.GetStringAsync(Url, ct).ConfigureAwait(false);
            var doc = Parse(text);
            _items = Visible(doc);
            UpdatedAt = string.IsNullOrWhiteSpace(doc.UpdatedAt) ? DateTime.Now.ToString("yyyy-MM-dd HH:mm") : doc.UpdatedAt;
            Directory.CreateDirectory(AppPaths.LocalAppDataRoot);
            await File.WriteAllTextAsync(CachePath, text, ct).ConfigureAwait(false);
            LogService.Info($"市场目录已更新：{_items.Count} 项");
        }
        catch (Exception ex)
        {
            LogService.Warn("拉取市场目录失败：" + ex.Message);
            return;
        }
        finally
        {
            Gate.Release();
        }
        Changed?.Invoke();
    }

    private static IReadOnlyList<MarketItem> LoadCache()
    {
        try
        {
            if (File.Exists(CachePath))
                return Visible(Parse(File.ReadAllText(CachePath)));
        }
        catch (Exception ex)
        {
            LogService.Warn("读取市场目录缓存失败：" + ex.Message);
        }
        return Array.Empty<MarketItem>();
    }

    private static MarketDocument Parse(string text) =>
        JsonSerializer.Deserialize<MarketDocument>(text, Json) ?? throw new InvalidDataException("market.json 为空");

    private static List<MarketItem> Visible(MarketDocument doc) => doc.Items.Where(i => !i.Hidden).ToList();

    private sealed class MarketDocument
    {
        public string UpdatedAt { get; init; } = string.Empty;

        public List<MarketItem> Items { get; init; } = [];
    }
}
