/*
 * Wraps the GameBanana web API for one game: browsing, searching and mod details, plus
 * downloading, installing, listing and uninstalling mods. Every JSON request goes through
 * GetJsonAsync, which first serves in-memory or on-disk copies younger than 15 minutes. Otherwise
 * it fetches through FetchAsync, which is throttled and retries, and when that fails it falls back
 * to disk copies up to 3 days old. Installing runs DownloadAsync (host check, resumable .part
 * file, MD5 check), then MarketInstaller, then writes a per-mod JSON record. Uninstall and
 * ListInstalled find both the installed files and the record from the same mod id. The Memory
 * cache and _lastRequest are shared static state, and both are guarded by MemoryLock.
 */
using System.Globalization;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using RalmeMex.Models.Config;
using RalmeMex.Models.Market;

namespace RalmeMex.Models.Service;

// 香蕉网（GameBanana）Mod 浏览：翻阅 Mod 列表、搜索、下载并安装。
// 接口为香蕉网的公开 API（gamebanana.com/apiv11）。
// 设计原则：
//  1. 下载走 Mod 文件自己的直链（_sDownloadUrl），只接受香蕉网官方的 https 地址。
//  2. 每个 Mod 装在独立文件夹（<游戏>/Mods/gb-<ModId>/）里，按 Mod 编号卸载。
//  3. 下载完成后校验 MD5。
public static class GameBananaService
{
    /// <summary>
    /// Base for the browse and detail URLs; SearchAsync builds its complete URL itself.
    /// </summary>
    private const string ApiBase = "https://gamebanana.com/apiv11/";
    public const string SiteUrl = "https://gamebanana.com/games/8552";
    /// <summary>
    /// Used as the _idGameRow search filter, and by ParsePage to drop records whose _aGame id is
    /// another nonzero value.
    /// </summary>
    public const long GenshinGameId = 8552;
    /// <summary>
    /// Forms both the market item id and the Mods subfolder name, so mod 12345 becomes "gb-12345"
    /// in each place.
    /// </summary>
    public const string IdPrefix = "gb-";
    /// <summary>
    /// Sent as _nPerpage only by BrowseAsync; search requests do not pass a page size.
    /// </summary>
    public const int PageSize = 24;
    /// <summary>
    /// Total attempts per DownloadAsync call, with waits of 2, 4 and 6 seconds between them.
    /// </summary>
    private const int MaxDownloadAttempts = 4;
    /// <summary>
    /// Responses younger than this are served from memory or disk without any network request.
    /// </summary>
    private static readonly TimeSpan FreshFor = TimeSpan.FromMinutes(15);
    /// <summary>
    /// Maximum age of a disk copy used when a fetch fails; TrimCache also deletes files older than
    /// this.
    /// </summary>
    private static readonly TimeSpan StaleFallbackFor = TimeSpan.FromDays(3);
    /// <summary>
    /// Minimum spacing between the start times of API requests across all callers, enforced in
    /// FetchAsync.
    /// </summary>
    private static readonly TimeSpan MinRequestGap = TimeSpan.FromMilliseconds(300);
    /// <summary>
    /// Applies to each single read of a download stream, not to the whole transfer.
    /// </summary>
    private static readonly TimeSpan ReadStallTimeout = TimeSpan.FromSeconds(60);
    private static readonly string UserAgent = "ColumbiaLauncher/" + AppVersion.Current + " (Windows; GameBanana mod browser)";
    /// <summary>
    /// JSON requests give up after 20 seconds.
    /// </summary>
    private static readonly HttpClient Api = CertificatePolicy.CreateClient(TimeSpan.FromSeconds(20), UserAgent, "application/json", noCache: true);
    /// <summary>
    /// No overall timeout, because large archives can take long; only ReadStallTimeout bounds a
    /// stalled transfer.
    /// </summary>
    private static readonly HttpClient Files = CertificatePolicy.CreateClient(Timeout.InfiniteTimeSpan, UserAgent, "*/*", noCache: true);
    /// <summary>
    /// At most two FetchAsync calls can be in flight at once, and their retry delays count against
    /// that limit.
    /// </summary>
    private static readonly SemaphoreSlim ApiGate = new(2, 2);
    private static readonly object MemoryLock = new();
    /// <summary>
    /// Keyed by the full request URL and holding the fetch time and raw body; each hit is reparsed,
    /// so every caller gets its own JsonDocument to dispose.
    /// </summary>
    private static readonly Dictionary<string, (DateTime At, string Body)> Memory = new();
    /// <summary>
    /// Scheduled start time of the latest request; it can lie in the future while requests are
    /// queued.
    /// </summary>
    private static DateTime _lastRequest = DateTime.MinValue;

    // ---------- 缓存 / 目录 ----------

    public static string DataDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ColumbiaLauncher", "gamebanana");
    /// <summary>
    /// The cache folder holds hashed response files, installed holds one record per mod, and
    /// downloads holds archives and their .part files.
    /// </summary>
    private static string CacheDirectory => Path.Combine(DataDirectory, "cache");
    private static string InstalledDirectory => Path.Combine(DataDirectory, "installed");
    public static string DownloadDirectory => Path.Combine(DataDirectory, "downloads");

    /// <summary>
    /// Any category other than the three mapped ones yields 0, which BrowseAsync rejects.
    /// </summary>
    public static long CategoryId(GbCategory category) => category switch
    {
        GbCategory.Characters => 18140,
        GbCategory.Weapons => 18137,
        GbCategory.Ui => 22474,
        _ => 0
    };

    /// <summary>
    /// Unlisted sort values fall back to most-downloaded order.
    /// </summary>
    private static string SortKey(GbSort sort) => sort switch
    {
        GbSort.Newest => "Generic_Newest",
        GbSort.LatestModified => "Generic_LatestModified",
        GbSort.MostLiked => "Generic_MostLiked",
        _ => "Generic_MostDownloaded"
    };

    // ---------- 列表 / 搜索 ----------

    public static async Task<GbPage> BrowseAsync(GbCategory category, GbSort sort, int page, bool forceRefresh = false, CancellationToken ct = default)
    {
        var categoryId = CategoryId(category);
        if (categoryId == 0) throw new ArgumentOutOfRangeException(nameof(category));
        // For example, page 2 with 18140 and Generic_Newest gives
        // "Mod/Index?_nPage=2&_nPerpage=24&_aFilters%5BGeneric_Category%5D=18140&_sSort=Generic_Newest",
        // where %5B and %5D are the encoded brackets.
        var url = ApiBase + "Mod/Index?_nPage=" + page + "&_nPerpage=" + PageSize + "&_aFilters%5BGeneric_Category%5D=" + categoryId + "&_sSort=" + SortKey(sort);
        // The document is disposed on return; ParsePage has already copied every value into plain
        // objects by then.
        using var doc = await GetJsonAsync(url, forceRefresh, ct).ConfigureAwait(false);
        return ParsePage(doc.RootElement, filterSearch: false);
    }

    public static async Task<GbPage> SearchAsync(string query, int page, bool forceRefresh = false, CancellationToken ct = default)
    {
        // The query is trimmed and escaped, so "  a b " is sent as "a%20b".
        var url = "https://gamebanana.com/apiv11/Util/Search/Results?_sModelName=Mod&_sOrder=best_match&_idGameRow=" + GenshinGameId
            + "&_nPage=" + page + "&_sSearchString=" + Uri.EscapeDataString(query.Trim());
        using var doc = await GetJsonAsync(url, forceRefresh, ct).ConfigureAwait(false);
        // Search results can span the game's other categories, so only Skins and UI roots are
        // kept.
        return ParsePage(doc.RootElement, filterSearch: true);
    }

    public static async Task<GbModDetail> GetDetailAsync(long modId, bool forceRefresh = false, CancellationToken ct = default)
    {
        var url = ApiBase + "Mod/" + modId + "/ProfilePage";
        using var doc = await GetJsonAsync(url, forceRefresh, ct).ConfigureAwait(false);
        var root = doc.RootElement;
        var mod = ParseMod(root);
        var files = new List<GbFile>();
        // A missing or wrongly typed field becomes an empty string or 0 instead of an error.
        if (root.TryGetProperty("_aFiles", out var filesEl) && filesEl.ValueKind == JsonValueKind.Array)
            foreach (var f in filesEl.EnumerateArray())
                files.Add(new GbFile
                {
                    Id = Long(f, "_idRow"),
                    FileName = Str(f, "_sFile"),
                    Size = Long(f, "_nFilesize"),
                    DownloadUrl = Str(f, "_sDownloadUrl"),
                    Md5 = Str(f, "_sMd5Checksum"),
                    Description = Str(f, "_sDescription"),
                    DateAdded = Long(f, "_tsDateAdded"),
                    Downloads = (int)Long(f, "_nDownloadCount"),
                    AvResult = Str(f, "_sAvResult")
                });
        // Credit groups are flattened into one list, each author tagged with its group name;
        // authors with an empty name are skipped.
        var credits = new List<GbCredit>();
        if (root.TryGetProperty("_aCredits", out var credEl) && credEl.ValueKind == JsonValueKind.Array)
            foreach (var group in credEl.EnumerateArray())
            {
                var groupName = Str(group, "_sGroupName");
                if (group.TryGetProperty("_aAuthors", out var authors) && authors.ValueKind == JsonValueKind.Array)
                    foreach (var a in authors.EnumerateArray())
                    {
                        var name = Str(a, "_sName");
                        if (name.Length > 0) credits.Add(new GbCredit(groupName, Str(a, "_sRole"), name, Str(a, "_sProfileUrl")));
                    }
            }
        var licenseYes = new List<string>();
        var licenseAsk = new List<string>();
        var licenseNo = new List<string>();
        // If the checklist is missing or not an object, all three license lists stay empty.
        if (root.TryGetProperty("_aLicenseChecklist", out var lic) && lic.ValueKind == JsonValueKind.Object)
        {
            ReadStrings(lic, "yes", licenseYes);
            ReadStrings(lic, "ask", licenseAsk);
            ReadStrings(lic, "no", licenseNo);
        }
        // Files are ordered newest first by upload time, so index 0 is the most recent file.
        return new GbModDetail
        {
            Mod = mod,
            Text = HtmlToText(Str(root, "_sText")),
            Files = files.OrderByDescending(f => f.DateAdded).ToList(),
            Credits = credits,
            LicenseYes = licenseYes,
            LicenseAsk = licenseAsk,
            LicenseNo = licenseNo,
            Downloads = (int)Long(root, "_nDownloadCount")
        };
    }

    /// <summary>
    /// Turns a list or search response into a GbPage, skipping records that are not mods or that
    /// fail the filters below.
    /// </summary>
    private static GbPage ParsePage(JsonElement root, bool filterSearch)
    {
        var mods = new List<GbMod>();
        var total = 0;
        var complete = true;
        // Without metadata the page reports a total of 0 and complete as true.
        if (root.TryGetProperty("_aMetadata", out var meta))
        {
            total = (int)Long(meta, "_nRecordCount");
            // Only a JSON literal true counts; a string "true" or a missing field gives false.
            complete = meta.TryGetProperty("_bIsComplete", out var c) && c.ValueKind == JsonValueKind.True;
        }
        if (root.TryGetProperty("_aRecords", out var recs) && recs.ValueKind == JsonValueKind.Array)
            foreach (var r in recs.EnumerateArray())
            {
                // Search results can contain other model types besides Mod.
                if (!string.Equals(Str(r, "_sModelName"), "Mod", StringComparison.Ordinal)) continue;
                var m = ParseMod(r);
                if (filterSearch && !IsSupportedRoot(m.RootCategory)) continue;
                // A record with no game id reads as 0 and is kept; only an explicit other game is
                // dropped.
                var gameId = Long(r, "_aGame", "_idRow");
                if (gameId != 0 && gameId != GenshinGameId) continue;
                mods.Add(m);
            }
        // The total is the server's record count, not mods.Count, so it can differ from the number
        // of mods after filtering.
        return new GbPage(mods, total, complete);
    }

    private static bool IsSupportedRoot(string root) => string.Equals(root, "Skins", StringComparison.OrdinalIgnoreCase)
        || string.Equals(root, "UI", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Accepts both the list shape (_aRootCategory/_aSubCategory) and the other shape
    /// (_aSuperCategory/_aCategory); the second pair is used only when the first yields empty
    /// names.
    /// </summary>
    private static GbMod ParseMod(JsonElement r)
    {
        var root = string.Empty;
        var sub = string.Empty;
        if (r.TryGetProperty("_aRootCategory", out var rc)) root = Str(rc, "_sName");
        if (r.TryGetProperty("_aSubCategory", out var sc)) sub = Str(sc, "_sName");
        if (root.Length == 0 && r.TryGetProperty("_aSuperCategory", out var sup)) root = Str(sup, "_sName");
        if (sub.Length == 0 && r.TryGetProperty("_aCategory", out var cat)) sub = Str(cat, "_sName");
        var author = string.Empty;
        var authorUrl = string.Empty;
        if (r.TryGetProperty("_aSubmitter", out var submitter))
        {
            author = Str(submitter, "_sName");
            authorUrl = Str(submitter, "_sProfileUrl");
        }
        // 预览图：优先中等尺寸缩略图，列表逐个加载快。
        var preview = string.Empty;
        var shots = new List<string>();
        // Screenshots always use the full-size file. The preview comes from the first usable
        // image: its 530 variant, else its 220 variant, else the full file. With base B, file F,
        // an empty _sFile530 and _sFile220 set to G, the preview is "B/G" and the screenshots are
        // ["B/F"].
        if (r.TryGetProperty("_aPreviewMedia", out var media) && media.ValueKind == JsonValueKind.Object
            && media.TryGetProperty("_aImages", out var images) && images.ValueKind == JsonValueKind.Array)
            foreach (var img in images.EnumerateArray())
            {
                var baseUrl = Str(img, "_sBaseUrl");
                var file = Str(img, "_sFile");
                if (baseUrl.Length == 0 || file.Length == 0) continue;
                shots.Add(baseUrl + "/" + file);
                if (preview.Length == 0)
                {
                    var mid = Str(img, "_sFile530");
                    if (mid.Length == 0) mid = Str(img, "_sFile220");
                    preview = baseUrl + "/" + (mid.Length > 0 ? mid : file);
                }
            }
        var visibility = Str(r, "_sInitialVisibility");
        // A mod is flagged when content ratings are present, or when any non-empty visibility
        // other than "show" is set; an empty visibility with no ratings gives false.
        var adult = (r.TryGetProperty("_bHasContentRatings", out var hasRating) && hasRating.ValueKind == JsonValueKind.True)
            || (visibility.Length > 0 && !string.Equals(visibility, "show", StringComparison.OrdinalIgnoreCase));
        return new GbMod
        {
            Id = Long(r, "_idRow"),
            Name = WebUtility.HtmlDecode(Str(r, "_sName")),
            ProfileUrl = Str(r, "_sProfileUrl"),
            AuthorName = author,
            AuthorUrl = authorUrl,
            RootCategory = root,
            SubCategory = sub,
            Adult = adult,
            PreviewUrl = preview,
            Screenshots = shots,
            Likes = (int)Long(r, "_nLikeCount"),
            Views = (int)Long(r, "_nViewCount"),
            DateModified = Long(r, "_tsDateModified")
        };
    }

    // ---------- HTTP + 本地缓存 ----------

    private static async Task<JsonDocument> GetJsonAsync(string url, bool forceRefresh, CancellationToken ct)
    {
        // With forceRefresh both caches are skipped for reading, but a successful fetch still
        // refreshes them.
        if (!forceRefresh)
        {
            lock (MemoryLock)
            {
                if (Memory.TryGetValue(url, out var hit) && DateTime.UtcNow - hit.At < FreshFor)
                    return JsonDocument.Parse(hit.Body);
            }
            // A disk hit is copied into memory with the current time, so a disk file 14 minutes
            // old stays servable from memory for 15 more minutes.
            var fresh = ReadDiskCache(url, FreshFor);
            if (fresh != null) { Remember(url, fresh); return JsonDocument.Parse(fresh); }
        }
        try
        {
            // Failures here, including the error-code check below, reach the catch. Only a
            // cancellation requested through ct propagates unchanged; a client timeout raises
            // TaskCanceledException while ct is not cancelled, so it takes the stale-cache path.
            var body = await FetchAsync(url, ct).ConfigureAwait(false);
            var doc = JsonDocument.Parse(body);
            var root = doc.RootElement;
            // The API can report errors inside a normal JSON body; throwing here also routes such
            // replies to the stale-cache fallback.
            if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("_sErrorCode", out var ec))
            {
                doc.Dispose();
                throw new InvalidOperationException("香蕉网返回错误：" + ec.GetString());
            }
            // Only bodies without an error code are cached.
            Remember(url, body);
            WriteDiskCache(url, body);
            return doc;
        }
        catch (Exception ex) when (!(ex is OperationCanceledException && ct.IsCancellationRequested))
        {
            // 离线/网络失败时退回还没过期的本地缓存（最多 3 天内）。
            var stale = ReadDiskCache(url, StaleFallbackFor);
            if (stale != null)
            {
                LogService.Warn("香蕉网请求失败，使用本地缓存：" + ex.Message);
                return JsonDocument.Parse(stale);
            }
            // The original exception is kept as the inner exception, under a readable message.
            throw new IOException(FriendlyNetworkMessage(ex), ex);
        }
    }

    private static async Task<string> FetchAsync(string url, CancellationToken ct)
    {
        // The gate is taken before the throttle wait, so a queued caller holds one of the two
        // slots while it waits.
        await ApiGate.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            TimeSpan wait;
            lock (MemoryLock)
            {
                // Slots are reserved under the lock. If the last slot was T and now is T+100 ms,
                // this caller waits 200 ms and reserves T+300 ms. A simultaneous second caller
                // then waits 500 ms for T+600 ms.
                wait = _lastRequest + MinRequestGap - DateTime.UtcNow;
                _lastRequest = DateTime.UtcNow + (wait > TimeSpan.Zero ? wait : TimeSpan.Zero);
            }
            if (wait > TimeSpan.Zero) await Task.Delay(wait, ct).ConfigureAwait(false);
            // Up to three tries with waits of 1.5 and 3 seconds; the third failure escapes because
            // the filter requires attempt < 3.
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    using var response = await Api.GetAsync(url, ct).ConfigureAwait(false);
                    // Rate-limit and server-error replies are turned into HttpRequestException so
                    // the retry filter below catches them.
                    if (response.StatusCode == HttpStatusCode.TooManyRequests || (int)response.StatusCode >= 500)
                        throw new HttpRequestException("HTTP " + (int)response.StatusCode);
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
                }
                catch (Exception ex) when (attempt < 3 && !ct.IsCancellationRequested && (ex is HttpRequestException or TaskCanceledException))
                {
                    await Task.Delay(TimeSpan.FromSeconds(attempt * 1.5), ct).ConfigureAwait(false);
                }
            }
        }
        finally
        {
            // Released in finally so a throw or cancellation never keeps a slot.
            ApiGate.Release();
        }
    }

    private static string FriendlyNetworkMessage(Exception ex)
    {
        // TaskCanceledException here covers the client's 20-second timeout, because user
        // cancellation never reaches this method.
        if (ex is TaskCanceledException) return "连接香蕉网超时，请检查网络后重试";
        if (ex is HttpRequestException h)
            return h.StatusCode == HttpStatusCode.TooManyRequests ? "请求太频繁，请稍后再试" : "无法连接香蕉网：" + ex.Message;
        return ex.Message;
    }

    private static void Remember(string url, string body)
    {
        lock (MemoryLock)
        {
            // Once more than 200 URLs are held, the whole memory cache is dropped; the disk copies
            // remain.
            if (Memory.Count > 200) Memory.Clear();
            Memory[url] = (DateTime.UtcNow, body);
        }
    }

    private static string CachePath(string url)
    {
        // The SHA-1 of the URL gives a fixed 40-character lowercase hex file name for any URL
        // length or characters.
        var hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))).ToLowerInvariant();
        return Path.Combine(CacheDirectory, hash + ".json");
    }

    private static string? ReadDiskCache(string url, TimeSpan maxAge)
    {
        try
        {
            var file = CachePath(url);
            // Age is measured from the file's last write time, and any IO error counts as a cache
            // miss.
            if (!File.Exists(file) || DateTime.UtcNow - File.GetLastWriteTimeUtc(file) > maxAge) return null;
            return File.ReadAllText(file, Encoding.UTF8);
        }
        catch { return null; }
    }

    private static void WriteDiskCache(string url, string body)
    {
        try
        {
            Directory.CreateDirectory(CacheDirectory);
            File.WriteAllText(CachePath(url), body, Encoding.UTF8);
        }
        catch (Exception ex)
        {
            // A failed write only loses the cache entry; the response is still returned.
            LogService.Debug("写香蕉网缓存失败（忽略）：" + ex.Message);
        }
    }

    /// <summary>清理超过 3 天的旧缓存。</summary>
    public static void TrimCache()
    {
        try
        {
            // Only files past StaleFallbackFor are deleted, since ReadDiskCache can no longer use
            // them.
            if (!Directory.Exists(CacheDirectory)) return;
            foreach (var f in Directory.EnumerateFiles(CacheDirectory, "*.json"))
                if (DateTime.UtcNow - File.GetLastWriteTimeUtc(f) > StaleFallbackFor) File.Delete(f);
        }
        catch { }
    }

    // ---------- 下载 ----------

    /// <summary>把香蕉网的压缩包下载到下载缓存，返回本地文件路径（文件名保持原始扩展名）。支持断点续传、MD5 校验。</summary>
    public static async Task<string> DownloadAsync(GbFile file, IProgress<MarketProgress>? progress, CancellationToken ct)
    {
        if (!Uri.TryCreate(file.DownloadUrl, UriKind.Absolute, out var uri)
            || uri.Scheme != Uri.UriSchemeHttps
            || !(string.Equals(uri.Host, "gamebanana.com", StringComparison.OrdinalIgnoreCase)
                || uri.Host.EndsWith(".gamebanana.com", StringComparison.OrdinalIgnoreCase)))
            throw new InvalidDataException("下载地址不是香蕉网官方地址，已拦截");
        Directory.CreateDirectory(DownloadDirectory);
        var ext = Path.GetExtension(file.FileName);
        // "pack.7z" keeps ".7z", but a missing extension or one longer than 8 characters becomes
        // ".zip". The name uses the file id, so id 987 with ".RAR" gives "987.rar".
        if (string.IsNullOrWhiteSpace(ext) || ext.Length > 8) ext = ".zip";
        var target = Path.Combine(DownloadDirectory, file.Id + ext.ToLowerInvariant());
        var part = target + ".part";
        // When the file carries no MD5, Md5Matches returns true, so any existing target is reused
        // as is.
        if (File.Exists(target) && Md5Matches(target, file.Md5)) return target;
        Exception? last = null;
        // The .part file survives failed attempts, so each retry resumes where the last one
        // stopped.
        for (var attempt = 1; attempt <= MaxDownloadAttempts; attempt++)
        {
            ct.ThrowIfCancellationRequested();
            try
            {
                await DownloadOnceAsync(uri, part, file.Size, progress, ct).ConfigureAwait(false);
                // The download itself reports 0 to 85 percent, and verification reports 86.
                progress?.Report(new MarketProgress(86, "正在校验文件"));
                if (!Md5Matches(part, file.Md5))
                {
                    // A corrupt part is deleted so the next attempt starts from zero instead of
                    // appending to bad data.
                    TryDelete(part);
                    throw new InvalidDataException("文件校验失败（MD5 不一致），已删除重下");
                }
                // The old target is removed first because File.Move without overwrite fails when
                // the destination exists.
                TryDelete(target);
                File.Move(part, target);
                return target;
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested) { throw; }
            catch (Exception ex)
            {
                // Cancellation was rethrown above; every other failure is logged and retried.
                last = ex;
                LogService.Warn($"香蕉网下载失败（文件 {file.Id} 第 {attempt} 次）：{ex.Message}");
                if (attempt < MaxDownloadAttempts)
                {
                    // Waits grow as 2, 4 and 6 seconds; cancelling during a wait throws out of the
                    // loop.
                    progress?.Report(new MarketProgress(0, $"网络波动，{attempt * 2} 秒后继续下载…"));
                    await Task.Delay(TimeSpan.FromSeconds(attempt * 2), ct).ConfigureAwait(false);
                }
            }
        }
        // An MD5 failure message is kept as is, while other errors get a download-failed prefix.
        throw new IOException(last is InvalidDataException ? last.Message : "下载失败：" + (last?.Message ?? "请检查网络"));
    }

    private static async Task DownloadOnceAsync(Uri uri, string part, long expectedSize, IProgress<MarketProgress>? progress, CancellationToken ct)
    {
        // A part that already reaches the expected size cannot be resumed, so it is discarded and
        // the download restarts.
        var existing = File.Exists(part) ? new FileInfo(part).Length : 0L;
        if (expectedSize > 0 && existing >= expectedSize)
        {
            TryDelete(part);
            existing = 0;
        }
        using var request = new HttpRequestMessage(HttpMethod.Get, uri);
        // Asks for the bytes from the current part length to the end.
        if (existing > 0) request.Headers.Range = new RangeHeaderValue(existing, null);
        using var response = await Files.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        // A server can ignore Range and send the whole file with 200; then existing resets to 0,
        // and FileMode.Create truncates the part.
        var resumed = existing > 0 && response.StatusCode == HttpStatusCode.PartialContent;
        if (!resumed) existing = 0;
        // With no known size, the total is the remaining Content-Length plus the bytes already
        // held: 1000 held and 4000 announced gives 5000. If neither is known, the total stays 0
        // and no progress is reported.
        long total;
        if (expectedSize <= 0)
            total = (response.Content.Headers.ContentLength ?? 0) + existing;
        else
            total = expectedSize;
        await using var source = await response.Content.ReadAsStreamAsync(ct).ConfigureAwait(false);
        await using var output = new FileStream(part, resumed ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.None, 64 * 1024, useAsync: true);
        var buffer = new byte[128 * 1024];
        var received = existing;
        var lastPercent = -1;
        var speedClock = System.Diagnostics.Stopwatch.StartNew();
        var speedBase = received;
        while (true)
        {
            // A fresh linked source per read makes the 60-second limit apply to each read. A stall
            // becomes a TimeoutException, which DownloadAsync retries.
            using var stall = CancellationTokenSource.CreateLinkedTokenSource(ct);
            stall.CancelAfter(ReadStallTimeout);
            int read;
            try { read = await source.ReadAsync(buffer, stall.Token).ConfigureAwait(false); }
            catch (OperationCanceledException) when (!ct.IsCancellationRequested) { throw new TimeoutException("下载卡住超过 60 秒"); }
            if (read <= 0) break;
            await output.WriteAsync(buffer.AsMemory(0, read), ct).ConfigureAwait(false);
            received += read;
            if (total > 0)
            {
                // Scales to 0–85, so 30 MB of 60 MB reports 42; reporting only on a change keeps
                // it to at most 86 reports.
                var percent = (int)(received * 85 / total);
                if (percent != lastPercent)
                {
                    lastPercent = percent;
                    // Speed is the average since this call started, excluding resumed bytes; the
                    // 0.5-second floor avoids huge early figures.
                    var seconds = Math.Max(speedClock.Elapsed.TotalSeconds, 0.5);
                    var speed = (received - speedBase) / seconds;
                    progress?.Report(new MarketProgress(percent, $"正在从香蕉网下载 {FormatSize(received)}/{FormatSize(total)}  {FormatSize((long)speed)}/s"));
                }
            }
        }
        await output.FlushAsync(ct).ConfigureAwait(false);
        // A short stream with a known size throws, while the partial data stays on disk for the
        // next resume.
        if (expectedSize > 0 && received < expectedSize)
            throw new IOException($"连接提前断开（{FormatSize(received)}/{FormatSize(expectedSize)}）");
    }

    private static bool Md5Matches(string path, string expected)
    {
        // An empty expected hash skips verification.
        if (string.IsNullOrWhiteSpace(expected)) return true;
        using var stream = File.OpenRead(path);
        var hash = Convert.ToHexString(MD5.HashData(stream));
        // The comparison ignores case, since the computed hex is uppercase.
        return string.Equals(hash, expected.Trim(), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Mod 12345 with file 678 gives Id "gb-12345", Version "678" and InstallTo "Mods/gb-12345"
    /// joined with the platform separator.
    /// </summary>
    public static MarketItem ToMarketItem(long modId, long fileId, string name, string author) => new()
    {
        Id = IdPrefix + modId.ToString(CultureInfo.InvariantCulture),
        Name = name,
        Version = fileId.ToString(CultureInfo.InvariantCulture),
        Kind = MarketItemKind.Mod,
        Author = author,
        InstallTo = Path.Combine("Mods", IdPrefix + modId.ToString(CultureInfo.InvariantCulture))
    };

    /// <summary>
    /// Matches the Id built by ToMarketItem, so uninstall and the orphan check address the same
    /// record.
    /// </summary>
    public static string ItemId(long modId) => IdPrefix + modId.ToString(CultureInfo.InvariantCulture);

    /// <summary>下载并安装：解压到「游戏/Mods/gb-&lt;ModId&gt;/」，同时在本地留一份安装档案。</summary>
    public static async Task InstallAsync(GbModDetail detail, GbFile file, string installRoot, IProgress<MarketProgress>? progress, CancellationToken ct = default)
    {
        // Checked before downloading, so a bad path wastes no download.
        if (string.IsNullOrWhiteSpace(installRoot) || !Directory.Exists(installRoot))
            throw new DirectoryNotFoundException("游戏目录不存在，请先在设置里选择安装位置");
        var archive = await DownloadAsync(file, progress, ct).ConfigureAwait(false);
        var item = ToMarketItem(detail.Mod.Id, file.Id, detail.Mod.Name, detail.Mod.AuthorName);
        // The installer call runs on a thread-pool thread instead of the caller's context.
        await Task.Run(() => MarketInstaller.InstallModArchive(archive, item, installRoot, progress, ct), ct).ConfigureAwait(false);
        // A failed record write is only logged, so the mod stays installed without a record. The
        // sortable local time format lets ListInstalled order records with an ordinal string sort.
        SaveInstalled(new GbInstalledInfo
        {
            ModId = detail.Mod.Id,
            Name = detail.Mod.Name,
            AuthorName = detail.Mod.AuthorName,
            AuthorUrl = detail.Mod.AuthorUrl,
            ProfileUrl = detail.Mod.ProfileUrl,
            PreviewUrl = detail.Mod.PreviewUrl,
            RootCategory = detail.Mod.RootCategory,
            SubCategory = detail.Mod.SubCategory,
            Adult = detail.Mod.Adult,
            FileId = file.Id,
            FileName = file.FileName,
            InstalledAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
        });
        // The archive is removed only after success; if installing throws, it stays, and
        // DownloadAsync reuses it when its MD5 still matches.
        TryDelete(archive);
    }

    public static void Uninstall(long modId, string installRoot)
    {
        // The record is deleted after the installer call; if that call throws, the record remains.
        MarketInstaller.Uninstall(ItemId(modId), installRoot, null);
        TryDelete(InstalledPath(modId));
    }

    /// <summary>
    /// One file per mod id, so reinstalling overwrites the earlier record.
    /// </summary>
    private static string InstalledPath(long modId) => Path.Combine(InstalledDirectory, modId.ToString(CultureInfo.InvariantCulture) + ".json");

    private static void SaveInstalled(GbInstalledInfo info)
    {
        try
        {
            Directory.CreateDirectory(InstalledDirectory);
            File.WriteAllText(InstalledPath(info.ModId), System.Text.Json.JsonSerializer.Serialize(info, new JsonSerializerOptions { WriteIndented = true }), Encoding.UTF8);
        }
        catch (Exception ex) { LogService.Warn("写香蕉网安装档案失败：" + ex.Message); }
    }

    public static GbInstalledInfo? ReadInstalled(long modId)
    {
        try
        {
            var path = InstalledPath(modId);
            // A missing or unreadable record gives null.
            return File.Exists(path) ? System.Text.Json.JsonSerializer.Deserialize<GbInstalledInfo>(File.ReadAllText(path, Encoding.UTF8)) : null;
        }
        catch { return null; }
    }

    /// <summary>列出所有通过本软件安装的香蕉网 Mod（按安装时间倒序）；同时清理已经不在 Mods 下的孤儿档案。</summary>
    public static IReadOnlyList<GbInstalledInfo> ListInstalled()
    {
        var list = new List<GbInstalledInfo>();
        if (!Directory.Exists(InstalledDirectory)) return list;
        // Unreadable files are skipped silently and left on disk.
        foreach (var file in Directory.EnumerateFiles(InstalledDirectory, "*.json"))
        {
            try
            {
                var info = System.Text.Json.JsonSerializer.Deserialize<GbInstalledInfo>(File.ReadAllText(file, Encoding.UTF8));
                if (info == null) continue;
                if (MarketInstaller.ReadRecord(ItemId(info.ModId)) == null)
                {
                    // Mods 下的安装记录已经被手动删掉，顺手清理孤儿档案。
                    TryDelete(file);
                    continue;
                }
                list.Add(info);
            }
            catch { }
        }
        // Ordinal order on "yyyy-MM-dd HH:mm:ss" strings matches chronological order.
        return list.OrderByDescending(i => i.InstalledAt, StringComparer.Ordinal).ToList();
    }

    // ---------- 格式化 / 解析工具 ----------

    public static string FormatSize(long bytes)
    {
        // 1536 bytes gives "2 KB", 5242880 gives "5.0 MB", 1.5 GiB gives "1.50 GB", and zero or
        // negative gives "0 KB".
        if (bytes <= 0) return "0 KB";
        var mb = bytes / 1024.0 / 1024.0;
        if (mb >= 1024) return string.Format(CultureInfo.InvariantCulture, "{0:0.00} GB", mb / 1024);
        if (mb >= 1) return string.Format(CultureInfo.InvariantCulture, "{0:0.0} MB", mb);
        return string.Format(CultureInfo.InvariantCulture, "{0:0} KB", bytes / 1024.0);
    }

    public static string FormatCount(int value)
    {
        // 9999 stays "9999", 12345 becomes "1.2万" and 20000 becomes "2万".
        if (value < 10000) return value.ToString(CultureInfo.InvariantCulture);
        return string.Format(CultureInfo.InvariantCulture, "{0:0.#}万", value / 10000.0);
    }

    /// <summary>
    /// Unix seconds are converted to the local date, and 0 or negative gives an empty string.
    /// </summary>
    public static string FormatDate(long unix) => unix <= 0 ? string.Empty : DateTimeOffset.FromUnixTimeSeconds(unix).LocalDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    /// <summary>把香蕉网 Mod 页的 HTML 正文粗略转换成可读纯文本（保留换行、列表与段落）。</summary>
    public static string HtmlToText(string html)
    {
        if (string.IsNullOrWhiteSpace(html)) return string.Empty;
        // Block tags become newlines before all tags are stripped. Decoding runs after stripping,
        // so an encoded "&lt;b&gt;" stays as text.
        var text = Regex.Replace(html, @"<\s*(br|/p|/div|/li|/h\d)\s*/?\s*>", "\n", RegexOptions.IgnoreCase);
        // Opening li tags become bullets; their closing tags already became newlines above.
        text = Regex.Replace(text, @"<\s*li[^>]*>", "• ", RegexOptions.IgnoreCase);
        text = Regex.Replace(text, @"<[^>]+>", string.Empty);
        text = WebUtility.HtmlDecode(text);
        // Spaces or tabs before a newline are removed, and then three or more newlines collapse
        // into one blank line.
        text = Regex.Replace(text, @"[ \t]+\n", "\n");
        text = Regex.Replace(text, @"\n{3,}", "\n\n");
        text = text.Trim();
        // Output is capped at 4000 characters plus an ellipsis.
        return text.Length > 4000 ? text[..4000] + "…" : text;
    }

    /// <summary>
    /// Gives empty for a non-object element or a non-string value; numbers are not converted to
    /// text.
    /// </summary>
    private static string Str(JsonElement e, string name) =>
        e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() ?? string.Empty : string.Empty;

    /// <summary>
    /// Numeric strings also work, so "123" gives 123; fractions, text and out-of-range values give
    /// 0.
    /// </summary>
    private static long Long(JsonElement e, string name)
    {
        if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty(name, out var v)) return 0;
        return v.ValueKind switch
        {
            JsonValueKind.String when long.TryParse(v.GetString(), out var s) => s,
            JsonValueKind.Number when v.TryGetInt64(out var n) => n,
            _ => 0
        };
    }

    /// <summary>
    /// Reads a field one object deep, such as _aGame._idRow, and gives 0 if either level is
    /// missing.
    /// </summary>
    private static long Long(JsonElement e, string obj, string name) => e.ValueKind == JsonValueKind.Object && e.TryGetProperty(obj, out var o) ? Long(o, name) : 0;

    private static void ReadStrings(JsonElement e, string name, List<string> into)
    {
        // Skips non-strings and empty strings; callers check that e is an object first.
        if (!e.TryGetProperty(name, out var v) || v.ValueKind != JsonValueKind.Array) return;
        foreach (var item in v.EnumerateArray())
            if (item.ValueKind == JsonValueKind.String && item.GetString() is { Length: > 0 } s) into.Add(s);
    }

    private static void TryDelete(string path)
    {
        // Errors such as a locked file are swallowed and leave the file in place.
        try { if (File.Exists(path)) File.Delete(path); }
        catch { }
    }
}
