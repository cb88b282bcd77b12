/*
 * Restores a local game install to an official build by comparing every file with the server's
 * chunk manifests and re-downloading whatever is missing or different. PlanAsync fetches build
 * info and manifests, scans the install, hashes files whose size matches, and returns a plan; it
 * may also build a cross-region chunk index that later downloads read from instance fields.
 * ApplyAsync moves unlisted extras into a timestamped quarantine folder, then rebuilds each
 * changed file chunk by chunk into a temporary file, records progress in a journal so an
 * interrupted run can resume, and verifies it before moving it into place. Only a run with no
 * failures writes the version back and clears the journal.
 */
using System.Buffers;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using RalmeMex.Models.Enum;

namespace RalmeMex.Models.Service;

/// <summary>
/// 官方云端资源回退：取官方 build info 和 sophon 清单，逐文件和本地比对，
/// 缺失或对不上的文件按分块下载、解压、md5 校验后写回原位置。
///   修改  本地文件大小或 md5 对不上的，从 CDN 补回来
///   找回  官方有、本地没有的
///   多余  清单没登记的区域专属资源，移出主游戏，保存在 .nahida/quarantine/时间戳
/// 没安装的语音包保持没安装。
/// </summary>
public sealed class CloudRestoreService
{
    /// <summary>
    /// Number of files ApplyAsync restores at once; ChunkParallelism is per file, so up to 8 × 4 =
    /// 32 chunk workers can run, but _connectionBudget lets only 6 direct HTTP chunk requests be in
    /// flight.
    /// </summary>
    public int DownloadParallelism { get; set; } = 8;
    public int ChunkParallelism { get; set; } = 4;
    /// <summary>
    /// Shared by ParseManifest and Decompress for zstd data, so manifests and chunks go through the
    /// same decompressor.
    /// </summary>
    private readonly ManifestParser _manifestParser = new();
    private const string CloudFolder = "cloud";
    /// <summary>
    /// Number of files hashed at the same time during planning; this is fixed, unlike the download
    /// settings.
    /// </summary>
    private const int HashParallelism = 4;
    private readonly ApiService _apiService;
    /// <summary>
    /// Caps concurrent direct chunk requests across all files at 6; it is taken in the per-request
    /// FetchChunkAsync and released once the body has been read, so slow decompression or disk
    /// writes never hold a slot.
    /// </summary>
    private readonly SemaphoreSlim _connectionBudget = new(6, 6);
    /// <summary>
    /// Deadline for a single chunk request, headers and body included; it is linked to the caller's
    /// token, so when it fires FetchAsync can tell a timeout from a user cancel.
    /// </summary>
    public TimeSpan ChunkTimeout { get; set; } = TimeSpan.FromSeconds(75);
    /// <summary>
    /// Extra attempts after the first, so 3 means up to 4 tries per chunk; negative values are
    /// clamped to 0.
    /// </summary>
    public int ChunkRetries { get; set; } = 3;

    /// <summary>跨区加速总开关。打开时，加速索引里有的分块优先走加速源试一回。</summary>
    public bool CrossRegionAccel { get; set; } = true;

    /// <summary>
    /// Chunk ids the accelerated source is expected to hold; null means no acceleration.
    /// PrepareAccelIndexAsync writes it and FetchChunkAsync reads it, so ApplyAsync uses whatever
    /// index the latest PlanAsync on this instance left behind.
    /// </summary>
    private HashSet<string>? _accelChunkIds;
    /// <summary>
    /// Chunk URL prefix of the accelerated source, paired with _accelChunkIds; both must be set for
    /// a chunk to try the alternate source.
    /// </summary>
    private string? _accelPrefix;

    public CloudRestoreService(ApiService apiService) => _apiService = apiService;

    /// <summary>注入的下载委托；设了就不自己建 HTTP 客户端，所有请求都交给它。</summary>
    internal Func<string, CancellationToken, Task<byte[]>>? UrlFetcher { get; set; }

    /// <summary>
    /// 读取这份安装上一次记下的未完成回退。
    /// 读取失败（目录没权限、文件坏了）按没有处理，调用方走正常路线。
    /// </summary>
    public CloudRestorePending? ReadPending(string gameRoot)
    {
        // A blank path means there can be no pending record, so the caller gets null rather than
        // an exception.
        if (string.IsNullOrWhiteSpace(gameRoot)) return null;
        try
        {
            // GetFullPath can throw on a malformed path; the catch below turns that into "nothing
            // pending" as well.
            var root = Path.GetFullPath(gameRoot);
            return Directory.Exists(root) ? CloudRestoreJournal.ReadPending(root) : null;
        }
        catch (Exception ex)
        {
            LogService.Warn("读取未完成的回退失败: " + ex.Message);
            return null;
        }
    }

    /// <summary>
    /// 回退的收尾：写回版本号、更新 config.ini，然后清掉进度记录。
    /// </summary>
    public async Task FinalizeVersionAsync(string gameRoot, string tag, CancellationToken ct = default)
    {
        // Same checks as PlanAsync and ApplyAsync: a blank path or a missing folder fails before
        // anything is written.
        if (string.IsNullOrWhiteSpace(gameRoot)) throw new InvalidOperationException("未设置游戏安装路径");
        var root = Path.GetFullPath(gameRoot);
        if (Directory.Exists(root) is false) throw new DirectoryNotFoundException("游戏目录不存在: " + root);

        // The journal is cleared last, so if the version rewrite or the config update throws, the
        // pending record survives and ReadPending still reports the unfinished restore.
        await LdiffRollbackService.TryRewriteVersionAsync(root, tag, ct).ConfigureAwait(false);
        GameVersionArchiveService.UpdateConfigVersion(root, tag);
        CloudRestoreJournal.Clear(root);
    }

    /// <summary>把 gameRoot 操作包进游戏安装实际所在国服/国际服的上下文里。</summary>
    private async Task<T> InClientRegionAsync<T>(string? gameRoot, Func<Task<T>> body)
    {
        // With no API service, no path, or no such folder there is nothing to detect, so the body
        // runs in whatever region is currently set.
        if (_apiService is null || string.IsNullOrWhiteSpace(gameRoot) || Directory.Exists(gameRoot) is false)
            return await body().ConfigureAwait(false);

        // Throws when the folder is ambiguous, before the region is touched, so no switch ever
        // needs undoing in that case.
        var clientRegion = DetectClientRegion(gameRoot);
        var previous = _apiService.GetRegion();
        // The region already matches the client, so no switch or restore is needed.
        if (previous == clientRegion) return await body().ConfigureAwait(false);

        LogService.Info($"云端回退按客户端实际区域取清单: 设置={previous} 客户端={clientRegion}");
        // The region is changed on the shared ApiService for the whole body, and the finally below
        // puts the previous value back even if the body throws.
        _apiService.SetRegion(clientRegion);

        try { return await body().ConfigureAwait(false); }
        finally { _apiService.SetRegion(previous); }
    }

    /// <summary>
    /// 从目录特征判断这份客户端是国服还是国际服（YuanShen_Data / GenshinImpact_Data）。
    /// 两份都在或都不在都说不清，报出来。
    /// </summary>
    private static ServerRegionType DetectClientRegion(string root)
    {
        // Each client type is recognised by its own data folder under the root; exactly one of the
        // two must exist.
        var hasCn = Directory.Exists(Path.Combine(root, "YuanShen_Data"));
        var hasOs = Directory.Exists(Path.Combine(root, "GenshinImpact_Data"));

        // Both present or both absent gives no answer, and the two messages tell these cases apart
        // for the user.
        if (hasCn == hasOs)
            throw new InvalidOperationException(hasCn
                ? "游戏目录里同时有 YuanShen_Data 和 GenshinImpact_Data，分不清这一份是哪个客户端，请选客户端的根目录。"
                : "这个目录里没有 YuanShen_Data / GenshinImpact_Data，不像是游戏根目录。请确认游戏安装路径。");

        return hasCn ? ServerRegionType.CN : ServerRegionType.OS;
    }

    /// <summary>
    /// Non-throwing form for callers that only want a hint: it returns null for a blank or missing
    /// path and for an ambiguous folder.
    /// </summary>
    public static ServerRegionType? TryDetectClientRegion(string? root)
    {
        if (string.IsNullOrWhiteSpace(root) || !Directory.Exists(root)) return null;
        try { return DetectClientRegion(root); }
        catch { return null; }
    }

    /// <summary>上次计划里能从跨区源补的下载量（字节，压缩后）；计划没做过或没这条路就是 0。</summary>
    public long LastPlanAccelBytes { get; private set; }

    /// <summary>
    /// 这次计划实际用到的跨区加速来源区；没用到加速就是 null。
    /// </summary>
    public ServerRegionType? AccelSourceRegion { get; private set; }

    /// <summary>
    /// 清掉加速索引和上次计划的加速统计。
    /// </summary>
    private void ResetAccel()
    {
        // Clears the index and the plan statistics together, so a later ApplyAsync never reads an
        // index left over from an earlier plan.
        _accelChunkIds = null;
        _accelPrefix = null;
        LastPlanAccelBytes = 0;
        AccelSourceRegion = null;
    }

    /// <summary>
    /// Installs an index directly with the CN region as source and zero planned bytes, bypassing
    /// PrepareAccelIndexAsync; ids are compared ordinally, as in the real index.
    /// </summary>
    internal void UseAccelForTest(string prefix, IEnumerable<string> chunkIds)
    {
        _accelPrefix = prefix;
        _accelChunkIds = new HashSet<string>(chunkIds, StringComparer.Ordinal);
        AccelSourceRegion = ServerRegionType.CN;
        LastPlanAccelBytes = 0;
    }

    /// <summary>
    /// 列出能回退的版本：官方主分支当前的 tag 排第一并标 IsCurrent，
    /// diff 链里的其它 tag 依次跟在后面，同一版本只列一次。
    /// </summary>
    public async Task<IReadOnlyList<CloudRestoreTarget>> GetTargetsAsync(string? gameRoot = null, CancellationToken ct = default)
        => await InClientRegionAsync(gameRoot, async () =>
        {
            // Only the main branch is read; with no branch or a blank tag the list is empty.
            var branch = (await _apiService.GetGameBranchAsync(ct).ConfigureAwait(false))?.Main;
            if (branch is null || string.IsNullOrWhiteSpace(branch.Tag))
                return (IReadOnlyList<CloudRestoreTarget>)Array.Empty<CloudRestoreTarget>();

            // The current tag always comes first; diff tags are only appended after it.
            var result = new List<CloudRestoreTarget>
            {
                new() { Tag = branch.Tag, IsCurrent = true },
            };
            // A null DiffTags counts as empty. Each tag is checked with IsSameVersion against
            // every entry added so far, including the current one, so a diff tag naming the
            // current version is dropped; kept tags are trimmed.
            foreach (var tag in branch.DiffTags ?? [])
            {
                if (string.IsNullOrWhiteSpace(tag) || result.Any(item => GameInstallationReader.IsSameVersion(item.Tag, tag))) continue;
                result.Add(new CloudRestoreTarget { Tag = tag.Trim() });
            }
            return result;
        }).ConfigureAwait(false);

    /// <summary>
    /// 扫描本地文件，和官方清单逐文件比，产出一份方案。不写盘。
    /// </summary>
    public async Task<CloudRestorePlan> PlanAsync(string gameRoot, string tag, Action<string>? status = null, IProgress<double>? progress = null, CancellationToken ct = default)
    {
        // The same guards appear in ApplyAsync and FinalizeVersionAsync; the path is made absolute
        // so relative inputs resolve the same way everywhere.
        if (string.IsNullOrWhiteSpace(gameRoot)) throw new InvalidOperationException("未设置游戏安装路径");
        var root = Path.GetFullPath(gameRoot);
        if (Directory.Exists(root) is false) throw new DirectoryNotFoundException("游戏目录不存在: " + root);

        // The result is discarded on purpose; the call only exists to throw on an ambiguous folder
        // before any network request.
        DetectClientRegion(root); // 先把目录类型说清楚：分不清是哪个客户端就不做方案
        return await InClientRegionAsync(root, async () =>
        {
            status?.Invoke("正在读取官方 " + tag + " 资源清单…");
            // Throws when the server refuses or serves another version; returns an empty list when
            // every manifest entry lacked an id or a URL, which is caught just below.
            var categories = await LoadCategoriesAsync(root, tag, status, ct).ConfigureAwait(false);
            if (categories.Count == 0)
                throw new InvalidOperationException("官方没有为 " + tag + " 提供可用的资源清单，这个版本可能已经下架。");

            var plan = await PlanFromCategoriesAsync(root, tag, categories, status, progress, ct).ConfigureAwait(false);

            // With acceleration off or nothing to download, the index is reset so a stale one from
            // an earlier plan cannot steer ApplyAsync.
            if (CrossRegionAccel && plan.HasWork)
                await PrepareAccelIndexAsync(DetectClientRegion(root), tag, plan, status, ct).ConfigureAwait(false);
            else ResetAccel();

            return plan;
        }).ConfigureAwait(false);
    }

    /// <summary>
    /// Builds a plan from already loaded categories: it maps manifest paths, scans local files,
    /// classifies each as Extra, Unchanged, Replace or Restore, hashes same-size files in parallel
    /// using the md5 cache, and sums per-category download usage. It writes only the hash cache.
    /// </summary>
    internal async Task<CloudRestorePlan> PlanFromCategoriesAsync(string root, string tag, IReadOnlyList<CloudCategory> categories, Action<string>? status = null, IProgress<double>? progress = null, CancellationToken ct = default)
    {
        status?.Invoke("正在整理官方文件列表…");
        // Keys are normalized forward-slash paths compared case-insensitively; if two included
        // categories list the same path, the later one wins.
        var manifest = new Dictionary<string, (CloudFile File, string Prefix, string Category)>(StringComparer.OrdinalIgnoreCase);
        var inactive = new List<string>();
        foreach (var category in categories)
        {
            // Files of excluded categories never enter the manifest map, so they are neither
            // downloaded nor counted as expected.
            if (category.Included is false)
            {
                // 没安装的语音包保持没安装；记下它们共用的目录，那里的文件不当成多余文件移走。
                var dir = CommonDirectory(category.Files);
                // Only a common folder at least two levels deep is recorded. For example,
                // "A/B/x.pck" and "A/B/y.pck" give "A/B", which protects that folder, while a bare
                // "A" would shelter a whole top-level folder and is skipped.
                if (dir is not null && dir.Contains('/')) inactive.Add(dir);
                continue;
            }

            // Categories without a display name are grouped and reported by their id.
            var name = category.Name ?? category.CategoryId;
            foreach (var file in category.Files)
            {
                var path = NormalizeRelative(file.Path);
                // A path that normalizes to empty, for example "/" alone, cannot name a file and
                // is ignored.
                if (path.Length == 0) continue;
                manifest[path] = (file, category.ChunkPrefix, name);
            }
        }

        status?.Invoke("正在扫描本地文件…");
        // Top-level segment of each manifest path, for example "Data" from "Data/a.pak"; only
        // unlisted files under these roots can become Extra.
        var localRoots = manifest.Keys.Select(key => key.Split('/', 2)[0]).ToHashSet(StringComparer.OrdinalIgnoreCase);
        // Returns forward-slash relative paths, which line up with the normalized manifest keys.
        var localFiles = EnumerateLocalFiles(root);
        var items = new List<CloudRestoreItem>(localFiles.Count);
        var toHash = new List<(string Relative, string Path, CloudFile File, string Prefix, string Category, long Length)>();
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var relative in localFiles)
        {
            ct.ThrowIfCancellationRequested();
            // Records every local path so the pass after this loop can find manifest files that
            // are missing locally.
            seen.Add(relative);
            if (manifest.TryGetValue(relative, out var entry) is false)
            {
                // Unlisted files are either marked Extra for quarantine, with their current size,
                // or kept untouched as Unchanged.
                items.Add(IsQuarantineCandidate(relative, localRoots, inactive)
                    ? new CloudRestoreItem { RelativePath = relative, Kind = CloudRestoreKind.Extra, Size = TryGetLength(root, relative) }
                    : new CloudRestoreItem { RelativePath = relative, Kind = CloudRestoreKind.Unchanged });
                continue;
            }

            var target = ResolveUnderRoot(root, relative);
            // -1 means missing or unreadable; any size mismatch goes straight to Replace without
            // spending time on a hash.
            var length = TryGetLength(root, relative);
            if (length < 0 || length != entry.File.Size)
            {
                items.Add(BuildDownloadItem(relative, entry.File, entry.Prefix, entry.Category, true));
                continue;
            }
            // A matching size is not proof, so these files get an md5 check in the parallel pass.
            toHash.Add((relative, target, entry.File, entry.Prefix, entry.Category, length));
        }

        // 官方有、本地没有的文件一律要补
        foreach (var pair in manifest)
        {
            // A listed file with no local copy becomes Restore, since exists is passed as false.
            if (seen.Contains(pair.Key)) continue;
            items.Add(BuildDownloadItem(pair.Key, pair.Value.File, pair.Value.Prefix, pair.Value.Category, false));
        }

        // The cache is keyed by path and length, so a file whose size changed never reuses an old
        // hash.
        var cache = CloudHashCache.Load(root);
        var cacheDirty = false;
        var hashed = 0;
        // At least 1 so progress never divides by zero when nothing needs hashing.
        var totalToHash = Math.Max(1, toHash.Count);
        // Guards items, the cache, cacheDirty and the counter, because the hashing workers run
        // concurrently and List is not thread-safe.
        var gate = new object();
        await Parallel.ForEachAsync(toHash, new ParallelOptions { MaxDegreeOfParallelism = HashParallelism, CancellationToken = ct }, async (entry, token) =>
        {
            // 大小对得上的文件先查 md5 缓存，没命中才重算。
            var cachedHash = cache.TryGet(entry.Path, entry.Length, out var hit) ? hit : null;
            // Cache miss: the whole file is read and hashed.
            if (cachedHash is null)
            {
                // ComputeMd5Async returns null when the file cannot be read; that result is not
                // cached, so the next plan tries again.
                cachedHash = await ComputeMd5Async(entry.Path, token).ConfigureAwait(false);
                if (cachedHash is not null)
                    lock (gate)
                    {
                        cache.Set(entry.Path, entry.Length, cachedHash);
                        cacheDirty = true;
                    }
            }

            // A null hash never matches, and neither does a manifest entry without md5, so such
            // files are planned as Replace even when their size is right.
            var same = cachedHash is not null && string.Equals(cachedHash, entry.File.Md5, StringComparison.OrdinalIgnoreCase);
            lock (gate)
            {
                // Progress is the share of same-size files checked, from 0 to 1; it does not cover
                // the scan itself.
                progress?.Report((double)++hashed / totalToHash);
                if (same is false) items.Add(BuildDownloadItem(entry.Relative, entry.File, entry.Prefix, entry.Category, true));
                else items.Add(new CloudRestoreItem { RelativePath = entry.Relative, Kind = CloudRestoreKind.Unchanged, Size = entry.File.Size });
            }
        }).ConfigureAwait(false);
        // The cache is saved once, and only when at least one new hash was added.
        if (cacheDirty) cache.Save(root);

        // Expected files per included category name; categories sharing a name have their file
        // counts added together.
        var expectedCounts = categories
            .Where(category => category.Included)
            .GroupBy(category => category.Name ?? category.CategoryId, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(group => group.Key, group => group.Sum(category => category.Files.Count), StringComparer.OrdinalIgnoreCase);
        // Only Restore and Replace items count toward usage. Unchanged and Extra are excluded.
        var usages = items
            .Where(item => item.Kind is CloudRestoreKind.Restore or CloudRestoreKind.Replace && string.IsNullOrWhiteSpace(item.Category) is false)
            .GroupBy(item => item.Category!, StringComparer.OrdinalIgnoreCase)
            .Select(group => new CloudCategoryUsage
            {
                Name = group.Key,
                FileCount = expectedCounts.TryGetValue(group.Key, out var count) ? count : group.Count(),
                MissingCount = group.Count(item => item.Kind == CloudRestoreKind.Restore),
                DownloadBytes = group.Sum(item => item.DownloadBytes),
            })
            .OrderByDescending(usage => usage.DownloadBytes)
            .ToList();

        // Items are ordered by the Kind enum value, then by path ignoring case; PackageBytes
        // counts only included categories.
        return new CloudRestorePlan
        {
            Tag = tag,
            CurrentVersion = await GameInstallationReader.TryReadVersionAsync(root, ct).ConfigureAwait(false),
            ManifestId = null,
            Categories = categories.Select(category => category.Name ?? category.CategoryId).ToList(),
            ExpectedFileCount = manifest.Count,
            PackageBytes = categories.Where(category => category.Included).Sum(category => category.PackageBytes),
            Usages = usages,
            Items = items.OrderBy(item => item.Kind).ThenBy(item => item.RelativePath, StringComparer.OrdinalIgnoreCase).ToList(),
        };
    }

    /// <summary>
    /// Maps one manifest file to a download item: an existing local file becomes Replace, an absent
    /// one Restore. DownloadBytes is the sum of the compressed chunk sizes, for example chunks of
    /// 1000 and 2000 bytes give 3000.
    /// </summary>
    private static CloudRestoreItem BuildDownloadItem(string relative, CloudFile file, string prefix, string category, bool exists) => new CloudRestoreItem
    {
        RelativePath = relative,
        Kind = exists ? CloudRestoreKind.Replace : CloudRestoreKind.Restore,
        Size = file.Size,
        DownloadBytes = file.Chunks.Sum(chunk => chunk.CompressedSize),
        ChunkPrefix = prefix,
        Chunks = file.Chunks,
        ExpectedMd5 = file.Md5,
        Category = category,
    };

    // -------------------------------------------------------------------------------------------
    // 执行
    // -------------------------------------------------------------------------------------------

    /// <summary>
    /// transfer 报的是实际传输量，不是方案里的下载量：两者的差就是断点续传跳过的份额。
    /// </summary>
    public async Task<CloudRestoreResult> ApplyAsync(string gameRoot, CloudRestorePlan plan, Action<string>? status = null, IProgress<double>? progress = null, CancellationToken ct = default, IProgress<CloudRestoreProgress>? transfer = null)
    {
        if (string.IsNullOrWhiteSpace(gameRoot)) throw new InvalidOperationException("未设置游戏安装路径");
        var root = Path.GetFullPath(gameRoot);
        if (Directory.Exists(root) is false) throw new DirectoryNotFoundException("游戏目录不存在: " + root);

        // Read before any change, so the journal and the result record the version the install had
        // at the start.
        var result = new CloudRestoreResult { VersionBefore = await GameInstallationReader.TryReadVersionAsync(root, ct).ConfigureAwait(false) };
        var changes = plan.Changes.ToList();
        var failures = new List<string>();
        // Progress steps cover both the quarantine moves and the downloads; Math.Max avoids
        // division by zero on an empty plan.
        var total = Math.Max(1, changes.Count);
        var done = 0;

        // 本地有、官方清单没有的区域专属资源，移到隔离目录。
        var extras = changes.Where(item => item.Kind == CloudRestoreKind.Extra).ToList();
        if (extras.Count > 0)
        {
            // Local time to the second; two runs within the same second share one folder, and
            // overwrite below keeps that from failing.
            var quarantine = Path.Combine(root, ".nahida", "quarantine", DateTime.Now.ToString("yyyyMMdd-HHmmss", System.Globalization.CultureInfo.InvariantCulture));
            result.QuarantineDirectory = quarantine;
            foreach (var item in extras)
            {
                ct.ThrowIfCancellationRequested();
                progress?.Report(++done / (double)total);
                status?.Invoke("正在移出多余文件 " + item.RelativePath);
                try
                {
                    var source = ResolveUnderRoot(root, item.RelativePath);
                    // A file that is already gone is skipped quietly and is neither counted nor
                    // reported as a failure.
                    if (File.Exists(source) is false) continue;
                    // Resolving against the quarantine folder keeps the original layout and
                    // rejects any path that would leave that folder.
                    var destination = ResolveUnderRoot(quarantine, item.RelativePath);
                    Directory.CreateDirectory(Path.GetDirectoryName(destination)!);
                    File.Move(source, destination, overwrite: true);
                    result.Quarantined++;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex) { failures.Add(item.RelativePath + "（" + ex.Message + "）"); LogService.Warn("移出多余文件失败 " + item.RelativePath + ": " + ex.Message); }
            }
        }

        var download = changes.Where(item => item.Kind is CloudRestoreKind.Restore or CloudRestoreKind.Replace).ToList();
        // 没有注入下载委托时自己建下载客户端。
        using var http = UrlFetcher is null ? _apiService.CreateDownloadClient(TimeSpan.FromHours(6)) : null;
        var gate = new object();
        // Opens or continues the progress record for this target tag; RestoreFileAsync reads and
        // updates it per chunk.
        var journal = CloudRestoreJournal.Open(root, plan.Tag, result.VersionBefore, download.Count);

        // 续传时把进度一开始就摆到上次已经写好的分块那里。
        var alreadyWritten = 0L;
        // Chunks already journaled are counted as written, using the compressed size or the
        // uncompressed size when no compressed size is given. For example, journaled chunks of
        // compressed 100 and of 0 compressed / 50 uncompressed start the meter at 150.
        foreach (var item in download)
        {
            var written = journal.ChunksOf(item.RelativePath);
            if (written.Count == 0) continue;
            foreach (var chunk in item.Chunks)
                if (written.Contains(chunk.Id)) alreadyWritten += chunk.CompressedSize > 0 ? chunk.CompressedSize : chunk.UncompressedSize;
        }

        // The meter totals against the plan's download bytes, and transfer reports actual traffic
        // that starts from the resumed amount.
        var meter = new RestoreTransferMeter(plan.DownloadBytes, transfer, alreadyWritten);
        try
        {
        await Parallel.ForEachAsync(download, new ParallelOptions { MaxDegreeOfParallelism = DownloadParallelism, CancellationToken = ct }, async (item, token) =>
        {
            try
            {
                meter.Attach(item.RelativePath);
                status?.Invoke("正在还原 " + item.RelativePath);
                // Checked before restoring, because RestoreFileAsync creates the file and the
                // check would otherwise always be true.
                var existed = File.Exists(ResolveUnderRoot(root, item.RelativePath));
                await RestoreFileAsync(root, item, http, meter, journal, token).ConfigureAwait(false);
                lock (gate)
                {
                    // A Replace whose file disappeared before download is counted as Restored, as
                    // is every Restore.
                    if (existed && item.Kind == CloudRestoreKind.Replace) result.Replaced++;
                    else result.Restored++;
                    // Adds the planned compressed size, not the bytes actually transferred, so a
                    // resumed file still counts in full.
                    result.DownloadedBytes += item.DownloadBytes;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // One file's failure does not stop the others; it is listed and the loop goes on.
                lock (gate) failures.Add(item.RelativePath + "（" + ex.Message + "）");
                LogService.Warn("云端还原失败 " + item.RelativePath + ": " + ex.Message);
            }
            finally { lock (gate) progress?.Report(++done / (double)total); }
        }).ConfigureAwait(false);
        }
        finally
        {
            // 不管成没成功都把进度落盘，下次能接着补。
            journal.Flush(force: true);
        }

        // Only reached when the loop did not throw, so a cancelled run never reports completion.
        meter.Complete();

        // 只有一个文件都没失败时才写回版本号并清掉进度记录；有失败的话保留记录，下次还能续传。
        if (failures.Count == 0)
        {
            status?.Invoke("正在把版本号写回 " + plan.Tag);
            await LdiffRollbackService.TryRewriteVersionAsync(root, plan.Tag, ct).ConfigureAwait(false);
            GameVersionArchiveService.UpdateConfigVersion(root, plan.Tag);
            CloudRestoreJournal.Clear(root);
        }
        // Read back from disk; when the version file cannot be read the plan's tag is used
        // instead.
        result.VersionAfter = await GameInstallationReader.TryReadVersionAsync(root, ct).ConfigureAwait(false);
        if (string.IsNullOrWhiteSpace(result.VersionAfter)) result.VersionAfter = plan.Tag;
        result.Failed = failures.Count;
        result.Failures = failures;

        // The exception carries the full result, so callers still see the counts and the
        // quarantine folder.
        if (failures.Count > 0) throw new CloudRestoreException($"有 {failures.Count} 个文件没能还原，其余已完成，可以再试一次。首个失败：{failures[0]}", result);
        return result;
    }

    /// <summary>
    /// Rebuilds one file in a temporary file next to the target: it resumes journaled chunks when
    /// the temporary file has the expected size, writes each verified chunk at its offset, checks
    /// the whole-file md5, then moves the file into place. On an md5 failure the temporary file and
    /// its journal entries are dropped.
    /// </summary>
    private async Task RestoreFileAsync(string root, CloudRestoreItem item, HttpClient? http, RestoreTransferMeter meter, CloudRestoreJournal journal, CancellationToken ct)
    {
        var target = ResolveUnderRoot(root, item.RelativePath);
        var directory = Path.GetDirectoryName(target)!;
        Directory.CreateDirectory(directory);
        // Lives beside the target so the final move stays in the same folder;
        // IsQuarantineCandidate never treats this suffix as Extra.
        var temporary = target + ".nahida-new";

        // 断点续传：进度记录里有已写好的分块、临时文件大小也对得上，就在原来的临时文件上续写；
        // 否则从头来。
        var written = journal?.ChunksOf(item.RelativePath) ?? new HashSet<string>(StringComparer.Ordinal);
        // Resume only when chunks were journaled and the temporary file has exactly the final
        // size; for example a missing file (-1) or a shorter one causes a fresh start with an
        // empty chunk set.
        if ((written.Count > 0 && TryGetLength(temporary) == item.Size) is false)
        {
            TryDeleteFile(temporary);
            written.Clear();
            journal?.ForgetChunks(item.RelativePath);
        }

        // 每个分块下载、解压后直接写进临时文件的对应偏移处。
        using (var handle = File.OpenHandle(temporary, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None, FileOptions.RandomAccess | FileOptions.Asynchronous))
        {
            // Presizing lets chunks land at any offset in any order and gives the file the length
            // that the resume check above expects.
            RandomAccess.SetLength(handle, Math.Max(0, item.Size));

            // Chunks of a single file are fetched in parallel and written independently, since
            // each has its own offset.
            await Parallel.ForEachAsync(item.Chunks, new ParallelOptions { MaxDegreeOfParallelism = Math.Max(1, ChunkParallelism), CancellationToken = ct }, async (chunk, token) =>
            {
                // Already on disk from an earlier run, so neither a download nor a write is
                // needed.
                if (written.Contains(chunk.Id)) return;
                var data = await FetchChunkAsync(item, chunk, http, token, meter).ConfigureAwait(false);
                // The compressed size and md5 are checked before decompression, because the
                // manifest's chunk md5 is taken from the compressed bytes; a zero size or a blank
                // md5 skips that check.
                if (chunk.CompressedSize > 0 && data.Length != chunk.CompressedSize) throw new InvalidDataException("分块大小不符 " + chunk.Id);
                if (string.IsNullOrWhiteSpace(chunk.Md5) is false && Md5Matches(data, chunk.Md5) is false) throw new InvalidDataException("分块校验失败 " + chunk.Id);
                var raw = Decompress(data);
                if (chunk.UncompressedSize > 0 && raw.Length != chunk.UncompressedSize) throw new InvalidDataException("分块解压大小不符 " + chunk.Id);
                // A chunk in hand is written and journaled even when a sibling's failure has just
                // cancelled the loop, so a resume never fetches it again.
                await RandomAccess.WriteAsync(handle, raw, chunk.Offset, CancellationToken.None).ConfigureAwait(false);
                // Marked only after the write completes, so a crash in between leads to one
                // refetch rather than a chunk recorded but never written.
                journal?.MarkChunk(item.RelativePath, chunk.Id);
            }).ConfigureAwait(false);

            // Data is flushed before hashing and moving, so the chunks recorded in the journal are
            // actually on disk.
            RandomAccess.FlushToDisk(handle);
        }

        // Without an expected md5 the assembled file is accepted on the chunk checks alone.
        if (string.IsNullOrWhiteSpace(item.ExpectedMd5) is false)
        {
            var hash = await ComputeMd5Async(temporary, ct).ConfigureAwait(false);
            if (hash is null || string.Equals(hash, item.ExpectedMd5, StringComparison.OrdinalIgnoreCase) is false)
            {
                // A bad assembly is discarded entirely and its journaled chunks forgotten, so the
                // next attempt starts from scratch instead of resuming bad data.
                TryDeleteFile(temporary);
                journal?.ForgetChunks(item.RelativePath);
                throw new InvalidDataException("拼出来的文件和官方 md5 对不上");
            }
        }

        // The target is replaced only after verification, so any earlier failure leaves the
        // original file as it was.
        File.Move(temporary, target, overwrite: true);
        journal?.MarkFileDone(item.RelativePath);
    }

    /// <summary>
    /// -1 stands for a missing or unreadable file and never equals a real size.
    /// </summary>
    private static long TryGetLength(string path)
    {
        try { return File.Exists(path) ? new FileInfo(path).Length : -1; }
        catch { return -1; }
    }

    /// <summary>加速索引里有的分块先从加速源取一回，失败或内容对不上就回原 CDN。</summary>
    private async Task<byte[]> FetchChunkAsync(CloudRestoreItem item, CloudChunk chunk, HttpClient? http, CancellationToken ct, RestoreTransferMeter meter)
    {
        // The normal CDN URL is the category prefix, one slash, then the chunk id.
        var primary = item.ChunkPrefix.TrimEnd('/') + "/" + chunk.Id;
        // Read once into a local so the check and the URL use the same value.
        var accelPrefix = _accelPrefix;
        // Only chunks listed in the index try the accelerated source; all others go straight to
        // the primary URL.
        if (string.IsNullOrEmpty(accelPrefix) is false && (_accelChunkIds?.Contains(chunk.Id) ?? false))
        {
            try
            {
                var data = await FetchAsync(accelPrefix.TrimEnd('/') + "/" + chunk.Id, http, ct, meter).ConfigureAwait(false);
                // Accepted when it matches the chunk md5 or when there is no md5; the bytes of a
                // rejected attempt were already added to the meter by FetchAsync.
                if (string.IsNullOrWhiteSpace(chunk.Md5) || Md5Matches(data, chunk.Md5)) return data;
                LogService.Warn("加速源这块的内容和官方清单对不上，回原 CDN：" + chunk.Id);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { LogService.Debug($"加速源取分块失败，回原 CDN：{chunk.Id}（{ex.Message}）"); }
        }
        // Primary CDN, reached directly or after an accelerated attempt fails; its errors
        // propagate to RestoreFileAsync.
        return await FetchAsync(primary, http, ct, meter).ConfigureAwait(false);
    }

    /// <summary>取一个分块：有下载委托就交给它，否则直连并按 ChunkRetries 重试，间隔逐次翻倍、最多 8 秒。</summary>
    private async Task<byte[]> FetchAsync(string url, HttpClient? http, CancellationToken ct, RestoreTransferMeter? meter = null)
    {
        // An injected fetcher gets no retries, no connection budget and no per-request timeout
        // from this class.
        if (UrlFetcher is not null)
        {
            var fetched = await UrlFetcher(url, ct).ConfigureAwait(false);
            meter?.Add(fetched.Length);
            return fetched;
        }
        if (http is null) throw new InvalidOperationException("没有可用的下载通道");

        // The loop below runs attempts 0 to retries; the last failure escapes because every catch
        // filter needs attempt < retries.
        var retries = Math.Max(0, ChunkRetries);
        for (var attempt = 0; ; attempt++)
        {
            try
            {
                var data = await FetchChunkAsync(url, http, ct).ConfigureAwait(false);
                meter?.Add(data.Length);
                return data;
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested is false && attempt < retries)
            {
                LogService.Warn($"分块超时（{ChunkTimeout.TotalSeconds:F0}s），第 {attempt + 1} 次重试: {url}");
            }
            catch (HttpRequestException) when (attempt < retries)
            {
                LogService.Warn($"分块下载失败，第 {attempt + 1} 次重试: {url}");
            }
            catch (IOException) when (attempt < retries)
            {
                LogService.Warn($"分块传输中断，第 {attempt + 1} 次重试: {url}");
            }
            // The wait doubles per attempt with a cap: attempt 0 waits 1 s, then 2 s, 4 s, then 8
            // s and on; the caller's token cancels the wait.
            await Task.Delay(TimeSpan.FromSeconds(Math.Min(8, 1 << attempt)), ct).ConfigureAwait(false);
        }
    }

    // -------------------------------------------------------------------------------------------
    // 清单下载（build info -> manifest.zst -> sophon 解析）
    // -------------------------------------------------------------------------------------------

    // 单次分块请求：占一个连接名额，超时由 ChunkTimeout 控制
    private async Task<byte[]> FetchChunkAsync(string url, HttpClient http, CancellationToken ct)
    {
        // Waits for one of the six connection slots; the finally below returns it whether the
        // request succeeds or fails.
        await _connectionBudget.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            // The linked source fires on a caller cancel or when ChunkTimeout passes, whichever
            // comes first.
            using var deadline = CancellationTokenSource.CreateLinkedTokenSource(ct);
            deadline.CancelAfter(ChunkTimeout);
            var token = deadline.Token;
            // Headers-only completion makes the body stream through the loop below, so the
            // deadline also covers reading the body.
            using var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();

            // 已知长度直接开算好容量；拿不到长度就从 81920 字节起。
            var contentLength = response.Content.Headers.ContentLength;
            // For example a 1,048,576-byte Content-Length presizes the buffer exactly; a missing,
            // zero or oversized length falls back to 81920.
            var capacity = contentLength is > 0 and < int.MaxValue ? (int)contentLength.Value : 81920;
            await using var stream = await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false);
            using var buffer = capacity > 0 ? new MemoryStream(capacity) : new MemoryStream();
            // Pooled scratch buffer; it is returned in the finally so a failed read does not leak
            // it.
            var scratch = ArrayPool<byte>.Shared.Rent(81920);
            try
            {
                int read;
                while ((read = await stream.ReadAsync(scratch, token).ConfigureAwait(false)) > 0) buffer.Write(scratch, 0, read);
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(scratch);
            }

            // 拿完了再归槽，别等解压和写盘慢的那一步抢别人的连接
            return buffer.ToArray();
        }
        finally { _connectionBudget.Release(); }
    }

    /// <summary>
    /// 取官方 build info，按各分类下载并解析 sophon 清单；缺清单或分块地址的分类跳过。
    /// 官方返回的版本和要回退的版本不一致就报下架。
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Disposed after await")]
    private async Task<IReadOnlyList<CloudCategory>> LoadCategoriesAsync(string root, string tag, Action<string>? status, CancellationToken ct)
    {
        // Asks for build info in whatever region is current; PlanAsync has already switched to the
        // client's region.
        var build = await _apiService.GetBuildInfoAsync(tag, ct).ConfigureAwait(false);

        // A nonzero return code or no manifests means the server refused; its message is shown, or
        // the code when there is none.
        if (build.RetCode is not 0 || build.Data?.Manifests is null or { Count: 0 })
            throw new InvalidOperationException($"官方拒绝提供 {tag} 的资源清单：{build.Message ?? build.RetCode.ToString()}");
        // The server can answer with a different build than asked for, which means the requested
        // tag is no longer offered.
        if (GameInstallationReader.IsSameVersion(build.Data.Tag, tag) is false)
            throw new InvalidOperationException($"官方只提供 {build.Data.Tag} 的清单，{tag} 已经下架，只能整包重装。");

        var categories = new List<CloudCategory>();
        foreach (var manifest in build.Data.Manifests)
        {
            ct.ThrowIfCancellationRequested();
            // Entries lacking a manifest id or either URL prefix cannot be downloaded and are
            // skipped without error.
            if (string.IsNullOrWhiteSpace(manifest.Manifest?.Id)) continue;
            if (string.IsNullOrWhiteSpace(manifest.ManifestDownload?.UrlPrefix)) continue;
            if (string.IsNullOrWhiteSpace(manifest.ChunkDownload?.UrlPrefix)) continue;

            // The display name falls back to the category id and then to the manifest id.
            var name = manifest.CategoryName ?? manifest.CategoryId ?? manifest.Manifest.Id;
            status?.Invoke("正在下载官方清单 " + name + "…");
            // May come from the local cache when its checksum still matches.
            var raw = await DownloadManifestAsync(manifest, ct).ConfigureAwait(false);
            var files = ParseManifest(raw);

            // 主游戏（MatchingField 为 game）一律包含；其它分类本地装了才算包含
            var included = string.Equals(manifest.MatchingField, "game", StringComparison.OrdinalIgnoreCase) || IsCategoryInstalled(root, files);
            if (included is false) LogService.Info("云端校验跳过未安装的语音包: " + name);
            categories.Add(new CloudCategory
            {
                CategoryId = manifest.CategoryId ?? string.Empty,
                Name = name,
                ChunkPrefix = manifest.ChunkDownload.UrlPrefix!,
                Files = files,
                Included = included,
                PackageBytes = manifest.Stats?.CompressedSize ?? 0,
            });
        }
        return categories;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Http disposed in finally")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "Cache read/write is best-effort")]
    private async Task<byte[]> DownloadManifestAsync(BuildData manifest, CancellationToken ct)
    {
        // Cached under the app's local folder keyed by manifest id, so the same manifest is reused
        // across plans and across regions.
        var id = manifest.Manifest!.Id!;
        var cachePath = Path.Combine(CloudCacheDirectory(), id + ".zst");
        if (File.Exists(cachePath))
        {
            try
            {
                var cached = await File.ReadAllBytesAsync(cachePath, ct).ConfigureAwait(false);
                // The cache is trusted only with a checksum that matches; with no checksum the
                // manifest is always downloaded again and the cache overwritten.
                if (string.IsNullOrWhiteSpace(manifest.Manifest.CheckSum) is false && Md5Matches(cached, manifest.Manifest.CheckSum)) return cached;
            }
            catch (Exception ex) { LogService.Warn("读取清单缓存失败 " + id + ": " + ex.Message); }
        }

        // Prefix without trailing slash, then the escaped id, then the suffix; a null suffix adds
        // nothing.
        var url = manifest.ManifestDownload!.UrlPrefix!.TrimEnd('/') + "/" + Uri.EscapeDataString(id) + manifest.ManifestDownload.UrlSuffix;
        // Short-lived client for this single request; it is disposed when the method returns.
        using var http = _apiService.CreateDownloadClient(TimeSpan.FromMinutes(30));
        var bytes = await FetchWithClientAsync(url, http, ct).ConfigureAwait(false);
        try
        {
            // A cache write failure is only logged, because the downloaded bytes are already in
            // hand.
            Directory.CreateDirectory(CloudCacheDirectory());
            await File.WriteAllBytesAsync(cachePath, bytes, ct).ConfigureAwait(false);
        }
        catch (Exception ex) { LogService.Warn("写入清单缓存失败 " + id + ": " + ex.Message); }
        return bytes;
    }

    /// <summary>
    /// Single plain request with no retries, used for manifests; an injected fetcher replaces it
    /// completely.
    /// </summary>
    private async Task<byte[]> FetchWithClientAsync(string url, HttpClient? http, CancellationToken ct)
    {
        if (UrlFetcher is not null) return await UrlFetcher(url, ct).ConfigureAwait(false);
        if (http is null) throw new InvalidOperationException("没有可用的下载通道");

        using var response = await http.GetAsync(url, ct).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsByteArrayAsync(ct).ConfigureAwait(false);
    }

    /// <summary>解析官方清单：zstd 压缩的先解压，再按 sophon 的 protobuf 清单读出文件和分块。</summary>
    internal IReadOnlyList<CloudFile> ParseManifest(byte[] raw)
    {
        // Data starting with the zstd magic bytes is decompressed; anything else is taken as an
        // already plain protobuf manifest.
        var data = raw.Length >= 4 && raw[0] == 0x28 && raw[1] == 0xB5 && raw[2] == 0x2F && raw[3] == 0xFD ? _manifestParser.DecompressZstd(raw) : raw;
        // Fewer than 16 bytes is treated as a cut-off download rather than a valid empty manifest.
        if (data.Length < 16) throw new InvalidDataException("官方清单是空的，下载可能被截断");
        SophonChunkManifest parsed;
        List<CloudFile> result;
        // Parse errors are rethrown as InvalidDataException with the original as inner exception.
        try { parsed = SophonChunkManifest.Parser.ParseFrom(data); }
        catch (Exception parseException) { throw new InvalidDataException("官方清单格式不对，下载可能被截断", parseException); }
        result = new List<CloudFile>(parsed.Chuncks.Count);
        foreach (var file in parsed.Chuncks)
        {
            // Folder entries and entries without a file name produce no download items.
            if (file.IsFolder || string.IsNullOrWhiteSpace(file.File)) continue;
            var chunks = new List<CloudChunk>(file.Chunks.Count);
            foreach (var chunk in file.Chunks)
            {
                // A chunk without an id has no URL, so it is left out; its range of the file then
                // stays as zero bytes from the presizing.
                if (string.IsNullOrWhiteSpace(chunk.Id)) continue;
                chunks.Add(new CloudChunk
                {
                    Id = chunk.Id,
                    Offset = chunk.Offset,
                    CompressedSize = chunk.CompressedSize,
                    UncompressedSize = chunk.UncompressedSize,
                    Md5 = string.IsNullOrWhiteSpace(chunk.CompressedMd5) ? null : chunk.CompressedMd5,
                });
            }
            result.Add(new CloudFile
            {
                Path = file.File,
                Size = file.Size,
                Md5 = string.IsNullOrWhiteSpace(file.Md5) ? null : file.Md5,
                Chunks = chunks,
            });
        }
        return result;
    }

    /// <summary>
    /// 看分类前 40 个文件里有没有本地已经存在的；有就算装了，空分类也算装了。
    /// 没装的不补回来。
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "Names may contain characters the platform rejects")]
    private static bool IsCategoryInstalled(string root, IReadOnlyList<CloudFile> files)
    {
        // Only the first 40 listed files are probed; a category whose only local files come later
        // in the list is treated as not installed.
        foreach (var file in files.Take(40))
        {
            // ResolveUnderRoot rejects rooted or escaping paths with InvalidDataException; those
            // entries are skipped here and simply count as absent.
            try { if (File.Exists(ResolveUnderRoot(root, NormalizeRelative(file.Path)))) return true; }
            catch (InvalidDataException) { /* 官方清单里的异常路径由下载去报 */ }
        }
        // No local hit means not installed, except for an empty category, which counts as
        // installed.
        return files.Count == 0;
    }

    // -------------------------------------------------------------------------------------------
    // 跨区加速索引
    // -------------------------------------------------------------------------------------------

    /// <summary>
    /// 国际服客户端要补分块时，把国服侧同一版本清单里对应分类的分块 id 建成加速索引；
    /// 下载时这些分块先从国服 cdn 取一回，失败或对不上再回原 cdn。准备失败不影响回退。
    /// </summary>
    private async Task PrepareAccelIndexAsync(ServerRegionType clientRegion, string tag, CloudRestorePlan plan, Action<string>? status, CancellationToken ct)
    {
        // Reset first, so every early return below leaves no index at all.
        ResetAccel();
        // Only OS clients use the index; every other client downloads from its own CDN alone.
        if (clientRegion != ServerRegionType.OS) return;

        // Only categories that actually have Restore or Replace items need the other side's
        // manifests.
        var needed = plan.Items
            .Where(item => item.Kind is CloudRestoreKind.Restore or CloudRestoreKind.Replace)
            .Select(item => item.Category)
            .Where(name => string.IsNullOrWhiteSpace(name) is false)
            .Select(name => name!)
            .ToHashSet(StringComparer.OrdinalIgnoreCase);
        if (needed.Count == 0) return;

        // Because only OS clients get past the check above, this always resolves to CN.
        var other = clientRegion == ServerRegionType.CN ? ServerRegionType.OS : ServerRegionType.CN;
        var previous = _apiService.GetRegion();
        try
        {
            status?.Invoke("正在准备跨区加速…");
            // Switched for the build-info call and the manifest downloads; the finally restores
            // the previous region.
            _apiService.SetRegion(other);
            var build = await _apiService.GetBuildInfoAsync(tag, ct).ConfigureAwait(false);
            // When the other side has no manifest for this tag, acceleration is skipped and only
            // logged; the restore is unaffected.
            if (build.RetCode is not 0 || build.Data?.Manifests is null or { Count: 0 })
            {
                LogService.Info($"跨区加速跳过：{other} 侧拿不到 {tag} 的清单");
                return;
            }
            // A different build on the other side could share no chunks, so a version mismatch
            // also skips acceleration.
            if (GameInstallationReader.IsSameVersion(build.Data.Tag, tag) is false)
            {
                LogService.Info($"跨区加速跳过：{other} 侧只有 {build.Data.Tag}，与目标 {tag} 不一致");
                return;
            }

            var ids = new HashSet<string>(StringComparer.Ordinal);
            string? prefix = null;
            foreach (var manifest in build.Data.Manifests)
            {
                ct.ThrowIfCancellationRequested();
                var name = manifest.CategoryName ?? manifest.CategoryId ?? string.Empty;
                // Matched by name, so a category only takes part when both sides name it the same
                // way, ignoring case.
                if (needed.Contains(name) is false) continue;
                if (string.IsNullOrWhiteSpace(manifest.Manifest?.Id)) continue;
                if (string.IsNullOrWhiteSpace(manifest.ManifestDownload?.UrlPrefix)) continue;
                if (string.IsNullOrWhiteSpace(manifest.ChunkDownload?.UrlPrefix)) continue;

                var chunkPrefix = manifest.ChunkDownload.UrlPrefix!;
                // Only one alternate prefix is stored, so the first category fixes it and
                // categories on another chunk prefix are left out.
                if (prefix is null) prefix = chunkPrefix;
                else if (string.Equals(prefix, chunkPrefix, StringComparison.OrdinalIgnoreCase) is false) continue;

                status?.Invoke("正在准备跨区加速：" + name + "…");
                // Uses the same id-keyed cache as the main manifests.
                var raw = await DownloadManifestAsync(manifest, ct).ConfigureAwait(false);
                foreach (var file in ParseManifest(raw))
                    foreach (var chunk in file.Chunks)
                        ids.Add(chunk.Id);
            }
            // Nothing usable was found; the state stays reset and downloads use the primary CDN
            // only.
            if (ids.Count == 0 || string.IsNullOrWhiteSpace(prefix)) return;

            // Compressed bytes of planned downloads whose chunk ids appear in the index, for
            // example 2 of 3 chunks of 1000 bytes each give 2000.
            var accelBytes = 0L;
            foreach (var item in plan.Items)
            {
                if (item.Kind is not (CloudRestoreKind.Restore or CloudRestoreKind.Replace)) continue;
                foreach (var chunk in item.Chunks)
                    if (ids.Contains(chunk.Id)) accelBytes += chunk.CompressedSize;
            }

            // Published only after everything succeeded, so a failure partway leaves no half-built
            // index.
            _accelChunkIds = ids;
            _accelPrefix = prefix;
            AccelSourceRegion = other;
            LastPlanAccelBytes = accelBytes;
            LogService.Info($"跨区加速就绪：{other} 侧 {ids.Count:N0} 个分块，本次可覆盖 {accelBytes / 1024d / 1024d / 1024d:F1} GB" + $" / 共 {plan.DownloadBytes / 1024d / 1024d / 1024d:F1} GB");
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            LogService.Warn("跨区加速索引准备失败（不影响回退）: " + ex.Message);
            // Any failure apart from cancellation leaves acceleration off and the restore
            // continues normally.
            ResetAccel();
        }
        finally { _apiService.SetRegion(previous); }
    }

    // -------------------------------------------------------------------------------------------

    /// <summary>列出游戏目录下所有文件的相对路径（/ 分隔），跳过工具自己的目录和日志等。</summary>
    private static List<string> EnumerateLocalFiles(string root)
    {
        // An explicit stack instead of recursion, so deep folder trees cannot overflow the call
        // stack.
        var result = new List<string>();
        var pending = new Stack<string>();
        pending.Push(root);
        while (pending.Count > 0)
        {
            var directory = pending.Pop();
            var name = Path.GetFileName(directory);
            // Excluded folders are matched by name at any depth, and their whole subtree is
            // skipped.
            if (name.Length > 0 && IsSkippedFolder(name)) continue;
            try
            {
                foreach (var file in Directory.EnumerateFiles(directory))
                    result.Add(Path.GetRelativePath(root, file).Replace('\\', '/'));
                foreach (var child in Directory.EnumerateDirectories(directory))
                    pending.Push(child);
            }
            catch (Exception ex) { LogService.Warn("扫描目录失败 " + directory + ": " + ex.Message); }
        }
        return result;
    }

    /// <summary>
    /// Tool folders, logs, git data and staging folders are neither hashed nor ever treated as
    /// extras.
    /// </summary>
    private static bool IsSkippedFolder(string name) =>
        name.Equals(".nahida", StringComparison.OrdinalIgnoreCase)
        || name.Equals("logs", StringComparison.OrdinalIgnoreCase)
        || name.Equals(".git", StringComparison.OrdinalIgnoreCase)
        || name.StartsWith(".staging", StringComparison.OrdinalIgnoreCase);

    // -------------------------------------------------------------------------------------------
    // 工具
    // -------------------------------------------------------------------------------------------

    /// <summary>
    /// 判定清单没登记的本地文件要不要移出：在清单覆盖的顶层目录里、不在本地专属目录下、
    /// 不是本地专属后缀、不是还原临时文件、也不在未安装语音包的目录下。
    /// </summary>
    private static bool IsQuarantineCandidate(string relative, HashSet<string> coveredRoots, IReadOnlyList<string> excludedPrefixes)
    {
        // For example "a.dll" in the root has no slash and is always kept; "Data/x.pak" is a
        // candidate only if "Data" is a manifest top-level folder.
        var slash = relative.IndexOf('/');
        if (slash < 0) return false;                                        // 安装根目录下的直接文件一律算本体
        var topLevel = relative[..slash];
        if (coveredRoots.Contains(topLevel) is false) return false;         // 清单没登记过这个目录
        // Every segment is checked, so "Data/Persistent/x.bin" is kept however deep the local-only
        // folder sits.
        foreach (var segment in relative.Split('/'))
        {
            if (LocalOnlyFolders.Any(folder => folder.Equals(segment, StringComparison.OrdinalIgnoreCase))) return false;
        }

        // Path.GetExtension includes the dot, matching the entries in LocalOnlyExtensions.
        var extension = Path.GetExtension(relative);
        if (LocalOnlyExtensions.Any(ext => ext.Equals(extension, StringComparison.OrdinalIgnoreCase))) return false;
        if (relative.EndsWith(".nahida-new", StringComparison.OrdinalIgnoreCase)) return false;   // 残留的还原临时文件
        // Folders of uninstalled categories; for example the prefix "A/B" protects "A/B/c.pck" but
        // not "A/BC/d.pck", because of the added slash.
        foreach (var prefix in excludedPrefixes)
        {
            if (relative.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase)) return false;
        }

        return true;                                                        // 其余一律移出
    }

    /// <summary>一个分类的文件共享的目录（去掉文件名后），用来认出「没装的语言包落在哪个目录」。</summary>
    private static string? CommonDirectory(IReadOnlyList<CloudFile> files)
    {
        // No files means there is no folder to protect.
        if (files.Count == 0) return null;
        // The file name is excluded, so for "A/B/C/1.pck" the candidate is "A/B/C", three
        // segments.
        var first = NormalizeRelative(files[0].Path).Split('/');
        var common = Math.Max(0, first.Length - 1);
        foreach (var file in files.Skip(1))
        {
            var parts = NormalizeRelative(file.Path).Split('/');
            var shared = 0;
            while (shared < common && shared < parts.Length - 1 && string.Equals(first[shared], parts[shared], StringComparison.OrdinalIgnoreCase)) shared++;
            common = shared;
            // Nothing shared at the top means there is no common folder, so the scan stops early.
            if (common == 0) return null;
        }

        return common == 0 ? null : string.Join('/', first.Take(common));
    }

    /// <summary>清单里的分隔统一成 /，CDN 和本地都以 / 为准。</summary>
    private static string NormalizeRelative(string path) => path.Replace('\\', '/').TrimStart('/');

    /// <summary>
    /// Maps a manifest or plan path to an absolute path and refuses anything that would leave the
    /// root; for example "../x" resolves outside and throws.
    /// </summary>
    private static string ResolveUnderRoot(string root, string relative)
    {
        if (string.IsNullOrWhiteSpace(relative) || Path.IsPathRooted(relative)) throw new InvalidDataException("无效路径: " + relative);
        var full = Path.GetFullPath(Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar)));
        // A trailing separator is appended so that a sibling folder whose name starts with the
        // root's name does not pass the prefix check.
        var rootFull = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        if (full.StartsWith(rootFull, StringComparison.OrdinalIgnoreCase) is false) throw new InvalidDataException("路径越界: " + relative);
        return full;
    }

    /// <summary>
    /// Any resolution or file-system error is reported as -1, the same as a missing file.
    /// </summary>
    private static long TryGetLength(string root, string relative)
    {
        try
        {
            var path = ResolveUnderRoot(root, relative);
            return File.Exists(path) ? new FileInfo(path).Length : -1;
        }
        catch { return -1; }
    }

    /// <summary>
    /// Manifest cache folder inside the app's local data, outside the game install.
    /// </summary>
    private static string CloudCacheDirectory() => AppPaths.Local(CloudFolder);

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "Missing files are reported")]
    private static async Task<string?> ComputeMd5Async(string path, CancellationToken ct)
    {
        try
        {
            // Read sequentially in 1 MiB blocks, with the file open for reading by others as well.
            await using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 1024 * 1024, FileOptions.SequentialScan | FileOptions.Asynchronous);
            using var hash = IncrementalHash.CreateHash(HashAlgorithmName.MD5);
            var buffer = new byte[1024 * 1024];
            int read;
            while ((read = await stream.ReadAsync(buffer, ct).ConfigureAwait(false)) > 0)
            {
                ct.ThrowIfCancellationRequested();
                hash.AppendData(buffer, 0, read);
            }
            // Lowercase hex, compared case-insensitively with the manifest md5 during planning.
            return Convert.ToHexString(hash.GetHashAndReset()).ToLowerInvariant();
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex) { LogService.Warn("计算 md5 失败 " + path + ": " + ex.Message); return null; }
    }

    /// <summary>
    /// Chunk payloads use the same magic-byte check as manifests; anything else is written as
    /// received.
    /// </summary>
    private byte[] Decompress(byte[] compressed)
    {
        // zstd 以魔数 28 B5 2F FD 开头；不是 zstd 的分块原样返回。
        if (compressed.Length >= 4 && compressed[0] == 0x28 && compressed[1] == 0xB5 && compressed[2] == 0x2F && compressed[3] == 0xFD) return _manifestParser.DecompressZstd(compressed);
        return compressed;
    }

    /// <summary>
    /// The expected value is trimmed and lowercased, so uppercase or padded manifest md5 strings
    /// still match.
    /// </summary>
    private static bool Md5Matches(byte[] data, string expected) => string.Equals(
        Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant(),
        expected.Trim().ToLowerInvariant(),
        StringComparison.Ordinal);

    /// <summary>
    /// Errors are ignored; a leftover temporary file fails the size check on the next resume and is
    /// deleted then.
    /// </summary>
    private static void TryDeleteFile(string path)
    {
        try { if (File.Exists(path)) File.Delete(path); } catch { }
    }

    // 这些文件都是装完以后才写出来的，官方清单没有、也不可能有。
    private static readonly string[] LocalOnlyFolders = ["Persistent", "logs", "log", "webCaches", "Cache", "CrashReports", "CrashReport", "ScreenShot", "Screenshots", "BackUp", "temp", "Temp"];
    /// <summary>
    /// Matched against the full path's extension regardless of case; these files are never
    /// quarantined.
    /// </summary>
    private static readonly string[] LocalOnlyExtensions = [".log", ".dmp", ".tmp", ".bak", ".old", ".pdb", ".etl"];
}
