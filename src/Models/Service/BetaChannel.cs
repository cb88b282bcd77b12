/*
 * Talks to a forum-hosted launcher API for beta-channel features. It posts the login token to read
 * or apply for beta status, fetches a beta-only update manifest with its signature, downloads and
 * caches a background video, and uploads MOD submissions as multipart forms. RefreshAsync is the
 * hub: it parses the status reply, stores it in Current, and mirrors the approval flag and UID
 * into settings, which IsBeta and UidLabel then read. ApplyAsync and EnsureBackgroundAsync call
 * RefreshAsync to get fresh state. Each network method catches exceptions, logs them, and returns
 * null, false or nothing instead of throwing.
 */
using RalmeMex.Models.Config;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
namespace RalmeMex.Models.Service;
/// <summary>
/// 测试版通道：论坛授权 + 专属更新/背景 + 试玩 MOD 投稿。
/// </summary>
public static class BetaChannel
{
    /// <summary>
    /// Endpoint suffixes, each appended to the same base URL in the request methods.
    /// </summary>
    private const string StatusPath = "/beta/status";
    private const string ApplyPath = "/beta/apply";
    private const string BetaManifestPath = "/update/beta";
    private const string SubmitPath = "/market/submit";
    private const string MyPath = "/market/my";

    /// <summary>
    /// Short 20-second client for small JSON calls; HttpLong below has a 30-minute timeout for the
    /// video download and MOD upload, which can run long.
    /// </summary>
    private static readonly HttpClient Http = CertificatePolicy.CreateClient(TimeSpan.FromSeconds(20), "ColumbiaLauncher/" + AppVersion.Current + " (Windows; SeltenorBeta)", "application/json", true);

    private static readonly HttpClient HttpLong = CertificatePolicy.CreateClient(TimeSpan.FromMinutes(30), "ColumbiaLauncher/" + AppVersion.Current + " (Windows; SeltenorBeta)", "application/json", true);

    private static readonly JsonSerializerOptions Json = new()
    {
        PropertyNameCaseInsensitive = true
    };

    /// <summary>
    /// Last status parsed by RefreshAsync; null until a refresh succeeds, and not cleared when a
    /// later refresh fails.
    /// </summary>
    public static BetaStatus? Current { get; private set; }

    /// <summary>
    /// Reads the persisted approval flag, so it holds across restarts and changes only when
    /// ApplyToSettings writes a new status.
    /// </summary>
    public static bool IsBeta =>
        AppSettings.Load().BetaApproved;

    public static string CacheDir =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ColumbiaLauncher", "beta");

    /// <summary>
    /// A cached file counts only if it exceeds 1 MiB (1,048,576 bytes), the same threshold
    /// EnsureBackgroundAsync uses before keeping a download; any IO error reads as no background.
    /// </summary>
    public static string? BackgroundPath
    {
        get
        {
            try
            {
                var path = Path.Combine(CacheDir, "bg-beta.mp4");
                return File.Exists(path) && new FileInfo(path).Length > 1024 * 1024 ? path : null;
            }
            catch
            {
                return null;
            }
        }
    }

    public static string UidLabel
    {
        get
        {
            var status = Current;
            // Prefers the live UID when it is positive, else falls back to the saved one, e.g.
            // server Uid 0 with saved 42 shows "UID 42".
            return status is { Uid: > 0 } ? $"UID {status.Uid}" : $"UID {AppSettings.Load().BetaUid}";
        }
    }

    public static async Task<BetaStatus?> RefreshAsync(CancellationToken ct = default)
    {
        // No token means not logged in, so no request is made.
        var token = AuthSession.Token;
        if (string.IsNullOrEmpty(token))
            return null;
        try
        {
            using var content = new StringContent(JsonSerializer.Serialize(new { token }), Encoding.UTF8, "application/json");
            using var response = await Http.PostAsync("https://forum.example/wp-json/launcher/v1" + StatusPath, content, ct);
            if (!response.IsSuccessStatusCode)
                return null;
            var text = await response.Content.ReadAsStringAsync(ct);
            using var doc = JsonDocument.Parse(text);
            var root = doc.RootElement;
            // A success HTTP code is not enough; the body must carry ok as JSON true, so values
            // like 1 or "true" are rejected.
            if (!root.TryGetProperty("ok", out var ok) || ok.ValueKind != JsonValueKind.True)
                return null;
            // Missing or mistyped fields become empty strings, 0 or MinValue rather than failing
            // the parse.
            var status = new BetaStatus
            {
                State = ParseState(GetString(root, "status")),
                Uid = root.TryGetProperty("uid", out var uid) && uid.TryGetInt32(out var parsed) ? parsed : 0,
                Title = GetString(root, "title"),
                Reason = GetString(root, "reason"),
                Note = GetString(root, "note"),
                BackgroundUrl = GetString(root, "bg_url"),
                ReviewedAt = ReadTime(root, "reviewed_at")
            };
            // Current is set before settings are written, so UidLabel and EnsureBackgroundAsync
            // see the new status.
            Current = status;
            ApplyToSettings(status);
            return status;
        }
        catch (Exception ex)
        {
            LogService.Debug("读取测试版状态失败：" + ex.Message);
            return null;
        }
    }

    /// <summary>
    /// 返回 (成功, 反馈文字)。
    /// </summary>
    public static async Task<(bool Ok, string Message)> ApplyAsync(string title, string reason, CancellationToken ct = default)
    {
        var token = AuthSession.Token;
        if (string.IsNullOrEmpty(token))
            return (false, "请先登录论坛账号。");
        try
        {
            using var content = new StringContent(JsonSerializer.Serialize(new { token, title, reason }), Encoding.UTF8, "application/json");
            using var response = await Http.PostAsync("https://forum.example/wp-json/launcher/v1" + ApplyPath, content, ct);
            // The body is parsed even on an HTTP error status so the server's message can be
            // shown; a non-JSON body throws and lands in the catch.
            var text = await response.Content.ReadAsStringAsync(ct);
            using var doc = JsonDocument.Parse(text);
            var root = doc.RootElement;
            var ok = root.TryGetProperty("ok", out var okValue) && okValue.ValueKind == JsonValueKind.True;
            var message = GetString(root, "message");
            // Refreshing after a successful application makes Current and the settings reflect the
            // new state, such as pending.
            if (ok)
                await RefreshAsync(ct);
            // The server message wins; otherwise a generic text is chosen by the outcome.
            return (ok, message.Length > 0 ? message : (ok ? "已提交。" : "提交失败，请稍后再试。"));
        }
        catch (Exception ex)
        {
            LogService.Warn("提交测试版申请失败：" + ex.Message);
            return (false, "网络不太好，提交失败，请稍后再试。");
        }
    }

    /// <summary>
    /// 下载测试版专属背景并缓存。
    /// </summary>
    public static async Task EnsureBackgroundAsync(CancellationToken ct = default)
    {
        // Only approved beta users download, and only when no valid cached file exists yet.
        if (!IsBeta || BackgroundPath is not null) return;
        var url = Current?.BackgroundUrl ?? string.Empty;
        if (string.IsNullOrWhiteSpace(url))
        {
            // With no known URL, one refresh is tried; a failed refresh leaves url empty and the
            // method returns.
            var status = await RefreshAsync(ct);
            if (status is not null)
                url = status.BackgroundUrl;
        }
        if (string.IsNullOrWhiteSpace(url)) return;
        try
        {
            Directory.CreateDirectory(CacheDir);
            var target = Path.Combine(CacheDir, "bg-beta.mp4");
            // Writing to a .part file first keeps a half-written download from being picked up as
            // the background.
            var temp = target + ".part";
            // ResponseHeadersRead lets the body stream straight to disk instead of being buffered
            // in memory.
            using var response = await HttpLong.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, ct);
            if (!response.IsSuccessStatusCode) return;
            await using (var input = await response.Content.ReadAsStreamAsync(ct))
            await using (var output = new FileStream(temp, FileMode.Create, FileAccess.Write, FileShare.None, 81920, true))
                await input.CopyToAsync(output, ct);
            // Downloads of 1 MiB or less are discarded, matching BackgroundPath's check.
            if (new FileInfo(temp).Length > 1024 * 1024)
                File.Move(temp, target, overwrite: true);
            else
                File.Delete(temp);
            LogService.Info("测试版背景已缓存");
        }
        catch (Exception ex)
        {
            LogService.Debug("下载测试版背景失败：" + ex.Message);
        }
    }

    /// <summary>
    /// 取测试版专属的签名更新清单。
    /// </summary>
    public static async Task<(byte[] Manifest, byte[] Sig)?> FetchBetaManifestAsync(CancellationToken ct = default)
    {
        var token = AuthSession.Token;
        if (string.IsNullOrEmpty(token)) return null;
        try
        {
            using var content = new StringContent(JsonSerializer.Serialize(new { token }), Encoding.UTF8, "application/json");
            using var response = await Http.PostAsync("https://forum.example/wp-json/launcher/v1" + BetaManifestPath, content, ct);
            if (!response.IsSuccessStatusCode) return null;
            var text = await response.Content.ReadAsStringAsync(ct);
            using var doc = JsonDocument.Parse(text);
            var root = doc.RootElement;
            if (!root.TryGetProperty("ok", out var ok) || ok.ValueKind != JsonValueKind.True) return null;
            var manifestB64 = GetString(root, "manifest_b64");
            var sig = GetString(root, "sig");
            // Both fields must be present; invalid base64 throws FormatException, which is caught
            // and yields null.
            if (string.IsNullOrEmpty(manifestB64) || string.IsNullOrEmpty(sig)) return null;
            // Bytes are returned as received; this method does not check the signature against the
            // manifest.
            return (Convert.FromBase64String(manifestB64), Convert.FromBase64String(sig));
        }
        catch (Exception ex)
        {
            LogService.Warn("获取测试版清单失败：" + ex.Message);
            return null;
        }
    }

    /// <summary>
    /// 投稿一个测试 MOD。
    /// </summary>
    public static async Task<(bool Submitted, string Message)> SubmitModAsync(string name, string summary, string author, string tags, string zipPath, string previewPath, CancellationToken ct = default)
    {
        var token = AuthSession.Token;
        if (string.IsNullOrEmpty(token))
            return (false, "请先登录论坛账号。");
        try
        {
            using var form = new MultipartFormDataContent();
            form.Add(new StringContent(token), "token");
            form.Add(new StringContent(name), "name");
            form.Add(new StringContent(summary), "summary");
            form.Add(new StringContent(author), "author");
            // Null tags are sent as an empty field.
            form.Add(new StringContent(tags ?? string.Empty), "tags");
            // The zip is streamed from disk rather than read into memory; disposing the form
            // disposes this content with it.
            var zipStream = new StreamContent(new FileStream(zipPath, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize: 81920, useAsync: true));
            zipStream.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
            form.Add(zipStream, "zip", Path.GetFileName(zipPath));
            // The MIME type follows the extension case-insensitively; anything other than .png or
            // .webp is labeled JPEG.
            var previewMime = Path.GetExtension(previewPath).ToLowerInvariant() switch
            {
                ".png" => "image/png",
                ".webp" => "image/webp",
                _ => "image/jpeg"
            };
            // Unlike the zip, the preview is read fully into memory before sending.
            var previewStream = new ByteArrayContent(await File.ReadAllBytesAsync(previewPath, ct));
            previewStream.Headers.ContentType = new MediaTypeHeaderValue(previewMime);
            form.Add(previewStream, "preview", Path.GetFileName(previewPath));
            using var response = await HttpLong.PostAsync("https://forum.example/wp-json/launcher/v1" + SubmitPath, form, ct);
            var text = await response.Content.ReadAsStringAsync(ct);
            using var doc = JsonDocument.Parse(text);
            var root = doc.RootElement;
            var ok = root.TryGetProperty("ok", out var okValue) && okValue.ValueKind == JsonValueKind.True;
            var msg = GetString(root, "message");
            return (ok, msg.Length > 0 ? msg : (ok ? "已提交。" : "提交失败。"));
        }
        catch (Exception ex)
        {
            LogService.Warn("投稿 MOD 失败：" + ex.Message);
            // Unlike ApplyAsync, the exception text is passed on to the user message.
            return (false, "投稿失败：" + ex.Message);
        }
    }

    /// <summary>
    /// Writes settings only when approval or UID changed, avoiding a save on each refresh; any
    /// state other than approved, including pending, clears BetaApproved.
    /// </summary>
    private static void ApplyToSettings(BetaStatus status)
    {
        var settings = AppSettings.Load();
        var approved = status.State == BetaState.Approved;
        var uid = status.Uid;
        if (settings.BetaApproved == approved && settings.BetaUid == uid) return;
        AppSettings.Update(s =>
        {
            s.BetaApproved = approved;
            s.BetaUid = uid;
        });
    }

    /// <summary>
    /// Matching is case-sensitive; unknown or missing status strings map to None.
    /// </summary>
    private static BetaState ParseState(string value) => value switch
    {
        "approved" => BetaState.Approved,
        "pending" => BetaState.Pending,
        "rejected" => BetaState.Rejected,
        _ => BetaState.None
    };

    /// <summary>
    /// Returns empty for missing, null or non-string values, e.g. a numeric "message" yields "".
    /// </summary>
    private static string GetString(JsonElement root, string name) =>
        root.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() ?? string.Empty : string.Empty;

    private static DateTimeOffset ReadTime(JsonElement root, string name)
    {
        // Missing, non-numeric or non-positive values give MinValue; positive seconds since the
        // Unix epoch convert to local time, e.g. 86400 is 1970-01-02 00:00 UTC shown at the local
        // offset.
        if (!root.TryGetProperty(name, out var value)) return DateTimeOffset.MinValue;
        if (value.ValueKind == JsonValueKind.Number && value.TryGetInt64(out var seconds) && seconds > 0)
            return DateTimeOffset.FromUnixTimeSeconds(seconds).ToLocalTime();
        return DateTimeOffset.MinValue;
    }
}
