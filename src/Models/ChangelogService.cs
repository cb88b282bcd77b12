/*
 * Fetches the launcher's release notes as JSON and falls back step by step when that fails. It
 * tries the mirror address first, then the primary one, then the copy last saved on disk, and
 * finally a document built into the code. Each download is limited in both size and time. A
 * download that parses to at least one entry is written to the cache before it is returned, so the
 * cache only ever holds content that had entries. Split uses FindCurrent and PickItems to separate
 * the entry for the running version from the rest, which are sorted newest first, and
 * ChangelogHistory simply forwards to Split.
 */
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using RalmeMex.Models.Config;

namespace RalmeMex.Models;

/// <summary>
/// 更新日志拉取与解析。
/// </summary>
public static class ChangelogService
{
    public const string PrimaryUrl = "https://gitee.com/launcher-dev/Columbia-Launcher/raw/master/dist/changelog.json";
    public const string MirrorUrl = "https://changelog-mirror.example/launcher/changelog.json";

    /// <summary>
    /// 256 KiB is 262144 bytes. TryGetAsync checks this against the declared Content-Length and
    /// again against the bytes actually read, so a missing or wrong header cannot get past the
    /// limit.
    /// </summary>
    private const int MaxBytes = 256 * 1024;
    /// <summary>
    /// Used both as the client's own timeout and as the per-request linked cancellation in
    /// TryGetAsync.
    /// </summary>
    private const int TimeoutSeconds = 8;

    /// <summary>
    /// A single client is reused for every request instead of being created per call.
    /// </summary>
    private static readonly HttpClient Http = Service.CertificatePolicy.CreateClient(
        TimeSpan.FromSeconds(TimeoutSeconds),
        $"ColumbiaLauncher/{AppVersion.Current} (Windows)",
        "application/json, text/plain",
        true);

    /// <summary>
    /// Recomputed on each access, under the per-user local application data folder.
    /// </summary>
    private static string CachePath => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "ColumbiaLauncher",
        "changelog.json");

    /// <summary>拉取最新更新日志；网络不可用时顺序回退：本地缓存 → 内置。</summary>
    public static async Task<ChangelogDocument> LoadAsync(CancellationToken ct = default)
    {
        // Order matters: the mirror is tried first. A URL that returns nothing, throws, or parses
        // with no entries moves on to the next one.
        foreach (string url in new[] { MirrorUrl, PrimaryUrl })
        {
            try
            {
                byte[]? raw = await TryGetAsync(url, ct);
                if (raw is null)
                {
                    continue;
                }

                ChangelogDocument? document = Parse(raw);
                // A document with an empty entries array counts as a failure, so it is neither
                // cached nor returned.
                if (document?.Entries is { Count: > 0 })
                {
                    // SaveCache handles its own errors, so a failed disk write still lets the
                    // downloaded document be returned.
                    SaveCache(raw);
                    return document;
                }
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                // Only the caller's cancellation propagates. A timeout from the linked source in
                // TryGetAsync also raises OperationCanceledException, but ct is not cancelled
                // then, so it falls through to the general handler and the next URL is tried.
                throw;
            }
            catch (Exception ex)
            {
                // JSON and shape errors thrown by Parse also end up here.
                Service.LogService.Debug($"更新日志下载失败（{url}）：{ex.Message}");
            }
        }

        // The cache is consulted only after both URLs have failed.
        ChangelogDocument? cached = TryReadCache();
        if (cached is not null)
        {
            return cached;
        }

        Service.LogService.Debug("更新日志回退到内置内容。");
        return Fallback;
    }

    /// <summary>当前版本对应的那一条；找不到返回空。</summary>
    public static ChangelogEntry? FindCurrent(ChangelogDocument document)
    {
        // A leading v or V is stripped from both sides, so "v1.0.51" matches "1.0.51". The
        // comparison ignores case, and if several entries match, the first one wins.
        string current = AppVersion.Current.TrimStart('v', 'V');
        return document.Entries.FirstOrDefault(entry =>
            string.Equals(entry.Version.TrimStart('v', 'V'), current, StringComparison.OrdinalIgnoreCase));
    }

    public static IReadOnlyList<string> PickItems(ChangelogEntry entry)
    {
        // Any English UI culture, such as en-GB, reports "en". Even then, an empty ItemsEn falls
        // back to Items.
        bool english = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en";
        return english && entry.ItemsEn.Count > 0 ? entry.ItemsEn : entry.Items;
    }

    /// <summary>把文档拆成「本启动器本次更新」和「本启动器历史版本」。</summary>
    public static (IReadOnlyList<string> CurrentItems, IReadOnlyList<ChangelogHistoryEntry> History) Split(ChangelogDocument document)
    {
        ChangelogEntry? current = FindCurrent(document);
        IReadOnlyList<string> currentItems = current is null ? Array.Empty<string>() : PickItems(current);

        // The current entry is excluded by reference, so a second entry with the same version text
        // still appears in history. Versions that do not parse sort as 0.0, which puts them last.
        // Sorting is numeric: 1.0.40 comes before 1.0.9 because 40 > 9.
        ChangelogHistoryEntry[] history = document.Entries
            .Where(entry => !ReferenceEquals(entry, current))
            .Select(entry => (Entry: entry, Version: ParseVersion(entry.Version)))
            .OrderByDescending(item => item.Version ?? new Version(0, 0))
            .Select(item => new ChangelogHistoryEntry
            {
                VersionLabel = "v" + item.Entry.Version.TrimStart('v', 'V'),
                Date = item.Entry.Date,
                Items = PickItems(item.Entry)
            })
            .ToArray();

        return (currentItems, history);
    }

    private static Version? ParseVersion(string text)
    {
        // Version.TryParse needs two to four numeric parts, so "1" or "1.0-beta" yields null.
        return Version.TryParse(text.Trim().TrimStart('v', 'V'), out Version? version) ? version : null;
    }

    private static async Task<byte[]?> TryGetAsync(string url, CancellationToken ct)
    {
        using CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(ct);
        // This deadline covers reading the body as well, not just receiving the headers.
        timeout.CancelAfter(TimeSpan.FromSeconds(TimeoutSeconds));
        using HttpResponseMessage response = await Http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, timeout.Token);
        if (!response.IsSuccessStatusCode)
        {
            return null;
        }

        // This matches only when the header is present and too large. A missing length passes and
        // is caught by the read loop instead.
        if (response.Content.Headers.ContentLength is > MaxBytes)
        {
            return null;
        }

        await using Stream stream = await response.Content.ReadAsStreamAsync(timeout.Token);
        using MemoryStream buffer = new();
        byte[] chunk = new byte[16 * 1024];
        int read;
        while ((read = await stream.ReadAsync(chunk, timeout.Token)) > 0)
        {
            // The check runs before writing. For example, 253952 buffered bytes plus a 16384-byte
            // chunk makes 270336, which is over 262144, so null is returned. A body of exactly
            // MaxBytes is accepted.
            if (buffer.Length + read > MaxBytes)
            {
                return null;
            }

            buffer.Write(chunk, 0, read);
        }

        // An empty body is treated the same as no response.
        return buffer.Length == 0 ? null : buffer.ToArray();
    }

    private static ChangelogDocument? Parse(byte[] raw)
    {
        using JsonDocument json = JsonDocument.Parse(raw);
        // Malformed JSON or a non-object root makes Parse throw, and both callers catch that. A
        // missing or non-array "entries" property yields null instead.
        if (!json.RootElement.TryGetProperty("entries", out JsonElement entries) ||
            entries.ValueKind != JsonValueKind.Array)
        {
            return null;
        }

        List<ChangelogEntry> result = [];
        foreach (JsonElement element in entries.EnumerateArray())
        {
            string? version = GetString(element, "version");
            // Entries without a non-blank string "version" are skipped rather than failing the
            // whole document.
            if (string.IsNullOrWhiteSpace(version))
            {
                continue;
            }

            // The date stays null when it is missing or not a string.
            result.Add(new ChangelogEntry(
                version.Trim(),
                GetString(element, "date"),
                ReadItems(element, "items"),
                ReadItems(element, "items_en")));
        }

        return new ChangelogDocument { Entries = result };
    }

    private static IReadOnlyList<string> ReadItems(JsonElement element, string name)
    {
        // A missing or non-array property gives an empty list, so PickItems can test Count safely.
        if (!element.TryGetProperty(name, out JsonElement array) || array.ValueKind != JsonValueKind.Array)
        {
            return Array.Empty<string>();
        }

        List<string> items = [];
        foreach (JsonElement item in array.EnumerateArray())
        {
            // Non-string elements are skipped, and strings that are empty after trimming are
            // dropped.
            if (item.ValueKind != JsonValueKind.String)
            {
                continue;
            }

            string? text = item.GetString()?.Trim();
            if (!string.IsNullOrEmpty(text))
            {
                items.Add(text);
            }
        }

        return items;
    }

    private static string? GetString(JsonElement element, string name)
    {
        // Returns null when the property is missing or not a string; a numeric date, for example,
        // becomes null.
        return element.TryGetProperty(name, out JsonElement value) && value.ValueKind == JsonValueKind.String
            ? value.GetString()
            : null;
    }

    private static void SaveCache(byte[] raw)
    {
        try
        {
            string path = CachePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            // The whole file is overwritten with the exact downloaded bytes, so reading it back
            // goes through the same Parse.
            File.WriteAllBytes(path, raw);
        }
        catch (Exception ex)
        {
            Service.LogService.Debug($"缓存更新日志失败：{ex.Message}");
        }
    }

    private static ChangelogDocument? TryReadCache()
    {
        try
        {
            string path = CachePath;
            if (!File.Exists(path))
            {
                return null;
            }

            ChangelogDocument? document = Parse(File.ReadAllBytes(path));
            // Applies the same non-empty rule as the network path. A corrupt cache file throws
            // into the catch and returns null.
            return document?.Entries is { Count: > 0 } ? document : null;
        }
        catch (Exception ex)
        {
            Service.LogService.Debug($"读取更新日志缓存失败：{ex.Message}");
            return null;
        }
    }

    /// <summary>离线兜底：只包含本启动器自己的版本说明。</summary>
    private static ChangelogDocument Fallback => new()
    {
        Entries =
        [
            new ChangelogEntry(
                "1.0.51",
                "2026-11-02",
                ["修复自动更新：更新包结构校验不再写死旧程序名，改名后也能正常安装", "更新内容改为从服务器拉取，发版后可直接修改文字，不必重新打包", "关于页新增「检查更新」按钮，可手动检查并直接升级", "更新日志历史补齐本启动器各版本记录"],
                ["Fixed auto-update: package validation no longer hardcodes the old executable name", "Release notes are now fetched from the server, so text can be updated without rebuilding", "Added a \"Check for updates\" button on the About page", "Version history now lists this launcher's own releases"]),
            new ChangelogEntry(
                "1.0.50",
                "2026-11-02",
                ["新增内置注册：登录页直接填写用户名、邮箱、邮箱验证码、密码即可建号并自动登录", "注册仍由论坛接口校验与创建，用户名规则与网页注册完全一致", "暂时取消授权文件校验，不再要求导入 .klkey", "关于页「项目主页」改为本项目仓库地址"],
                ["Built-in sign-up: register with username, email, verification code and password right in the launcher", "Accounts are still created and validated by the forum API with identical username rules", "License file validation temporarily disabled", "Project homepage link now points to this repository"]),
            new ChangelogEntry(
                "1.0.40",
                "2026-11-02",
                ["新增「校验服务器 HTTPS 证书」开关，默认关闭以适配自签名环境", "登录逻辑优化：服务器校验与本地授权并行，失败提示更准确", "支持保存最多 3 个账号用于快捷登录（DPAPI 加密存储）", "更新包支持断点续传、分段重试与多镜像回退"],
                ["New HTTPS certificate validation switch, off by default", "Faster, clearer login flow", "Up to 3 saved accounts for quick sign-in (DPAPI encrypted)", "Resumable downloads with retries and mirror fallback"])
        ]
    };
}

/// <summary>
/// Exposes Split internally under another name, with the same tuple result.
/// </summary>
internal static class ChangelogHistory
{
    internal static (IReadOnlyList<string> CurrentItems, IReadOnlyList<ChangelogHistoryEntry> History) Split(ChangelogDocument document)
        => ChangelogService.Split(document);
}
