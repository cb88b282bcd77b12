using System.IO;
using System.Net.Http;
using System.Text.Json;
using RalmeMex.Models.Config;

namespace RalmeMex.Models.Service;

/// <summary>启动器首页的内容：活动、公告、资讯三组公告。</summary>
public sealed class LauncherContent
{
    public List<LauncherNotice> Activities { get; set; } = [];

    public List<LauncherNotice> Announcements { get; set; } = [];

    public List<LauncherNotice> News { get; set; } = [];
}

/// <summary>一条公告。</summary>
public sealed class LauncherNotice
{
    public string Title { get; set; } = string.Empty;

    public string Date { get; set; } = string.Empty;

    public string Url { get; set; } = string.Empty;

    /// <summary>封面图地址；没有时为空。</summary>
    public string Cover { get; set; } = string.Empty;
}

/// <summary>
/// 从论坛后台拉取启动器内容，原样缓存为数据目录下的 launcher-content.json；
/// 拉取失败时读这份缓存。
/// </summary>
public static class LauncherContentService
{
    private const string ContentUrl = "https://forum.example/wp-json/launcher/v1/content";

    private static readonly HttpClient Http = CertificatePolicy.CreateClient(
        TimeSpan.FromSeconds(15), "ColumbiaLauncher/" + AppVersion.Current, noCache: true);

    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    private static LauncherContent? _current;

    private static string CachePath => AppPaths.Local("launcher-content.json");

    /// <summary>
    /// 本次运行已拉到过内容且不强制时直接返回它；否则向服务器拉取并写缓存，
    /// 拉不到就读缓存。服务器和缓存都没有时返回 null。
    /// </summary>
    public static async Task<LauncherContent?> LoadAsync(bool force = false, CancellationToken ct = default)
    {
        if (!force && _current is not null) return _current;
        try
        {
            var json = await Http.GetStringAsync(ContentUrl, ct);
            var content = JsonSerializer.Deserialize<LauncherContent>(json, JsonOptions)
                ?? throw new JsonException("内容为空");
            Directory.CreateDirectory(AppPaths.LocalAppDataRoot);
            await File.WriteAllTextAsync(CachePath, json, ct);
            return _current = content;
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested) { throw; }
        catch (Exception ex)
        {
            LogService.Warn("拉取启动器内容失败，改用本地缓存：" + ex.Message);
        }

        try
        {
            if (File.Exists(CachePath))
                _current = JsonSerializer.Deserialize<LauncherContent>(await File.ReadAllTextAsync(CachePath, ct), JsonOptions);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or JsonException)
        {
            LogService.Warn("读取公告缓存失败：" + ex.Message);
        }

        return _current;
    }
}
