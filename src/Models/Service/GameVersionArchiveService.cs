/*
 * Keeps the originals that a patch upgrade replaced or deleted, plus a list of the files it added,
 * as one snapshot folder per source version under the game's versions directory, and later uses
 * them to step the game back down. ArchiveFromWorkDirectory builds each snapshot from a patch work
 * directory, and Scan reads them back from their meta files, newest first. Prune and Clear trim
 * that set. BuildPlanAsync chains snapshots from the current version down to a target by matching
 * each snapshot's TargetVersion to the version reached so far, then merges their file changes.
 * ApplyAsync runs that plan, rewrites the version, and removes the snapshots it used.
 */
using System.Text;
using System.Text.Json;

namespace RalmeMex.Models.Service;

/// <summary>
/// 补丁升级后的旧版本存档。每成功升级一次，被补丁改动过的原件会被收起来，
/// 这样 2.3 升到 3.0 之后仍然能一路退回 2.3、2.2。
/// </summary>
public static class GameVersionArchiveService {
    /// <summary>
    /// Snapshot layout is versions/&lt;source version&gt;/ holding meta.json, files/ (originals the
    /// patch replaced), deleted/ (originals the patch removed) and added.txt (relative paths the
    /// patch created, one per line).
    /// </summary>
    private const string VersionsFolder = "versions";
    private const string TrashFolder = ".trash";
    private const string MetaFileName = "meta.json";
    private const string FilesFolder = "files";
    private const string DeletedFolder = "deleted";
    private const string AddedFileName = "added.txt";

    /// <summary>
    /// Prune always keeps the newest snapshot, so a keep count below 1 acts as 1.
    /// </summary>
    public const int DefaultKeepCount = 2;
    /// <summary>
    /// 18 × 1024³ bytes, compared against the sum of each kept snapshot's recorded TotalBytes
    /// rather than real disk usage.
    /// </summary>
    public const long DefaultMaxBytes = 18L * 1024 * 1024 * 1024;

    /// <summary>
    /// Returns snapshots sorted newest first by CreatedAt, then by version text descending. Prune
    /// relies on index 0 being the newest, and BuildPlanAsync relies on the first snapshot seen for
    /// a target being the newest.
    /// </summary>
    public static IReadOnlyList<GameVersionSnapshot> Scan(string? gameRoot) {
        if (string.IsNullOrWhiteSpace(gameRoot)) {
            return Array.Empty<GameVersionSnapshot>();
        }

        string versionsPath = VersionsPath(gameRoot);
        if (!Directory.Exists(versionsPath)) {
            return Array.Empty<GameVersionSnapshot>();
        }

        var snapshots = new List<GameVersionSnapshot>();
        try {
            foreach (string folder in Directory.EnumerateDirectories(versionsPath)) {
                string name = Path.GetFileName(folder);
                // Dot-prefixed folders such as .trash and the .staging-* work folders are never
                // treated as snapshots, so a half-built snapshot stays invisible until its final
                // rename.
                if (name.StartsWith(".", StringComparison.Ordinal)) {
                    continue;
                }

                GameVersionSnapshotMeta? meta = ReadMeta(folder);
                // A folder without a readable meta.json or with an empty Version is skipped rather
                // than reported as an error.
                if (meta is null || string.IsNullOrWhiteSpace(meta.Version)) {
                    continue;
                }

                snapshots.Add(FromMeta(folder, meta));
            }
        }
        catch (Exception ex) {
            LogService.Warn("扫描版本存档失败: " + ex.Message);
        }

        // An unparsable CreatedAt becomes DateTimeOffset.MinValue in FromMeta, so such snapshots
        // sort last and are the first to be pruned.
        return snapshots
            .OrderByDescending(static item => item.CreatedAt)
            .ThenByDescending(static item => item.Version, StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    /// <summary>
    /// Sums the sizes recorded in each valid snapshot's meta, which count only stored originals.
    /// DiskUsage instead measures every file actually present, including meta files, staging
    /// folders and trash.
    /// </summary>
    public static long TotalBytes(string? gameRoot)
        => Scan(gameRoot).Sum(static item => item.TotalBytes);

    public static long DiskUsage(string? gameRoot) {
        if (string.IsNullOrWhiteSpace(gameRoot)) {
            return 0;
        }

        string versionsPath = VersionsPath(gameRoot);
        if (!Directory.Exists(versionsPath)) {
            return 0;
        }

        long total = 0;
        try {
            // Walks every file under the versions folder, dot folders included, so leftover
            // staging and trash count too.
            foreach (string file in Directory.EnumerateFiles(versionsPath, "*", SearchOption.AllDirectories)) {
                try {
                    total += new FileInfo(file).Length;
                }
                catch {
                    // 单个文件读失败不影响整体统计
                }
            }
        }
        catch (Exception ex) {
            LogService.Warn("统计存档占用失败: " + ex.Message);
        }

        return total;
    }

    /// <summary>
    /// Moves the patch's backup and deleted-backup folders out of workRoot instead of copying them,
    /// so on success workRoot no longer holds them. Returns null when there is nothing to record or
    /// when building fails.
    /// </summary>
    internal static GameVersionSnapshot? ArchiveFromWorkDirectory(string? gameRoot, string workRoot, LdiffUpdateInfo update, LdiffPatchJournal journal) {
        if (string.IsNullOrWhiteSpace(gameRoot) || !Directory.Exists(workRoot)) {
            return null;
        }

        string sourceVersion = update.SourceVersion?.Trim() ?? string.Empty;
        if (sourceVersion.Length == 0) {
            return null;
        }

        string versionsPath = VersionsPath(gameRoot);
        string snapshotFolder = Path.Combine(versionsPath, SafeFolderName(sourceVersion));
        // In this case the work directory's backups are left where they are and nothing is moved.
        if (Directory.Exists(snapshotFolder)) {
            // 同一个旧版本已有快照时沿用现有的那份
            return ReadSnapshot(snapshotFolder);
        }

        string backup = Path.Combine(workRoot, "backup");
        string deletedBackup = Path.Combine(workRoot, "deleted-backup");
        string[] added = journal.AddedFiles?.ToArray() ?? Array.Empty<string>();

        bool hasReplaced = HasAnyFile(backup);
        bool hasDeleted = HasAnyFile(deletedBackup);
        // A patch that replaced, deleted and added nothing produces no snapshot.
        if (!hasReplaced && !hasDeleted && added.Length == 0) {
            return null;
        }

        // Everything is assembled in a dot-prefixed staging folder and renamed into place only
        // once meta.json exists. Scan therefore either sees the complete snapshot or nothing.
        string staging = Path.Combine(versionsPath, ".staging-" + Guid.NewGuid().ToString("N"));
        try {
            Directory.CreateDirectory(staging);

            (int replaced, long replacedBytes) = MoveInto(backup, Path.Combine(staging, FilesFolder));
            (int deleted, long deletedBytes) = MoveInto(deletedBackup, Path.Combine(staging, DeletedFolder));
            if (added.Length > 0) {
                File.WriteAllLines(Path.Combine(staging, AddedFileName), added.Where(static path => !string.IsNullOrWhiteSpace(path)));
            }

            var meta = new GameVersionSnapshotMeta {
                Version = sourceVersion,
                TargetVersion = update.TargetVersion,
                PatchId = update.PatchId,
                CreatedAt = DateTimeOffset.Now.ToString("O", System.Globalization.CultureInfo.InvariantCulture),
                ReplacedFiles = replaced,
                DeletedFiles = deleted,
                AddedFiles = added.Length,
                TotalBytes = replacedBytes + deletedBytes
            };
            File.WriteAllText(Path.Combine(staging, MetaFileName), JsonSerializer.Serialize(meta, GameVersionSnapshotJsonContext.Default.GameVersionSnapshotMeta));

            // If a folder for this version appeared after the existence check above, this move
            // throws, and the catch below returns the backups to workRoot.
            Directory.Move(staging, snapshotFolder);
            LogService.Info($"已建立版本快照 {sourceVersion}：替换 {replaced}、删除 {deleted}、新增 {added.Length}");
            return ReadSnapshot(snapshotFolder);
        }
        catch (Exception ex) {
            LogService.Warn("建立版本快照失败（" + sourceVersion + "）: " + ex.Message);
            // Puts the moved backups back into workRoot so a failed archive does not lose the
            // originals, then discards the staging folder.
            RestoreStaging(staging, workRoot);
            return null;
        }
    }

    /// <summary>
    /// 数量与空间统一卡住。至少留一个，免得刚升完一个快照就把自己清掉。
    /// </summary>
    public static int Prune(string? gameRoot, int keepCount = DefaultKeepCount, long maxBytes = DefaultMaxBytes) {
        IReadOnlyList<GameVersionSnapshot> snapshots = Scan(gameRoot);
        if (snapshots.Count == 0) {
            return 0;
        }

        int removed = 0;
        int keep = Math.Max(1, keepCount);
        // Index 0, the newest snapshot, is kept without any check, and its size seeds the running
        // total. Example with keep 2, max 18 GiB and sizes 10, 9: index 1 gives 10 + 9 = 19 GiB
        // over the limit, so it is deleted even though the count allows two.
        long kept = snapshots[0].TotalBytes;

        for (int index = 1; index < snapshots.Count; index++) {
            GameVersionSnapshot snapshot = snapshots[index];
            bool overCount = index >= keep;
            // A deleted snapshot's size is not added to kept, so a later, smaller snapshot can
            // still fit under the byte limit as long as the count limit allows it.
            bool overSize = kept + snapshot.TotalBytes > maxBytes;
            if (!overCount && !overSize) {
                kept += snapshot.TotalBytes;
                continue;
            }

            // TryDeleteDirectory also returns true for a folder that has already vanished, so such
            // a snapshot is counted as removed.
            if (TryDeleteDirectory(snapshot.Directory)) {
                removed++;
            }
        }

        if (removed > 0) {
            LogService.Info($"已清理 {removed} 个旧版本快照");
        }

        return removed;
    }

    public static int Clear(string? gameRoot) {
        if (string.IsNullOrWhiteSpace(gameRoot)) {
            return 0;
        }

        int removed = 0;
        foreach (GameVersionSnapshot snapshot in Scan(gameRoot)) {
            if (TryDeleteDirectory(snapshot.Directory)) {
                removed++;
            }
        }

        // 顺带清掉 .trash
        TryDeleteDirectory(Path.Combine(VersionsPath(gameRoot), TrashFolder));
        return removed;
    }

    /// <summary>
    /// 以当前版本为起点，沿快照链一步步往回走到目标版本。
    /// 越早的快照越后合并，同一路径以更早版本的原件为准。
    /// </summary>
    public static async Task<GameVersionArchivePlan> BuildPlanAsync(string gameRoot, string targetVersion, CancellationToken ct = default) {
        // The path is made absolute before scanning and reading the version, so the plan's changes
        // resolve the same way that ApplyAsync will resolve them.
        string root = Path.GetFullPath(gameRoot);
        IReadOnlyList<GameVersionSnapshot> snapshots = Scan(root);
        string? current = await GameInstallationReader.TryReadVersionAsync(root, ct).ConfigureAwait(false);

        // Going up is refused here. The plan has no steps and BrokenAt holds the target itself.
        if (VersionText.IsHigherThan(targetVersion, current)) {
            return new GameVersionArchivePlan {
                CurrentVersion = current,
                TargetVersion = targetVersion,
                TargetIsHigher = true,
                BrokenAt = targetVersion
            };
        }

        var byTarget = new Dictionary<string, GameVersionSnapshot>(StringComparer.OrdinalIgnoreCase);
        foreach (GameVersionSnapshot snapshot in snapshots) {
            if (string.IsNullOrWhiteSpace(snapshot.TargetVersion)) {
                continue;
            }

            // 同一个目标版本有多份快照时，取最新的那一份
            if (!byTarget.ContainsKey(snapshot.TargetVersion)) {
                byTarget[snapshot.TargetVersion] = snapshot;
            }
        }

        var steps = new List<GameVersionSnapshot>();
        string? brokenAt = null;
        string cursor = current ?? string.Empty;
        // When the current version cannot be read, BrokenAt is set to an empty string, so no
        // changes are gathered and the chain is reported as broken.
        if (cursor.Length == 0) {
            brokenAt = string.Empty;
        }
        else {
            // Example: current 3.0, target 2.2, a snapshot with Version 2.3/Target 3.0 and one
            // with Version 2.2/Target 2.3. Lookup of 3.0 picks the first and the cursor becomes
            // 2.3. Lookup of 2.3 picks the second and the cursor becomes 2.2, which ends the loop
            // with two steps.
            while (!GameInstallationReader.IsSameVersion(cursor, targetVersion)) {
                GameVersionSnapshot? step;
                if (!byTarget.TryGetValue(cursor, out step)) {
                    // 序列在这里断了，回退只能到这儿为止
                    brokenAt = cursor;
                    break;
                }

                // Stops the walk when a snapshot would repeat, which would form a loop, or once 16
                // steps have been taken, and reports the version reached as the break point.
                if (steps.Contains(step) || steps.Count >= 16) {
                    brokenAt = cursor;
                    break;
                }

                steps.Add(step);
                cursor = step.Version;
            }
        }

        var changes = new Dictionary<string, GameVersionFileChange>(StringComparer.OrdinalIgnoreCase);
        // Changes are merged only for a complete chain. Later steps are older versions and
        // overwrite earlier entries for the same path, so the oldest original wins.
        if (brokenAt is null) {
            foreach (GameVersionSnapshot step in steps) {
                foreach (GameVersionFileChange change in EnumerateChanges(root, step)) {
                    changes[change.RelativePath] = change;
                }
            }
        }

        // Counts restores whose stored original is missing from the archive. Deletions need no
        // source file, so they never count here.
        int unavailable = changes.Values.Count(change =>
            change.Kind != GameVersionChangeKind.Delete &&
            (string.IsNullOrWhiteSpace(change.SourcePath) || !File.Exists(change.SourcePath)));

        return new GameVersionArchivePlan {
            CurrentVersion = current,
            TargetVersion = targetVersion,
            Steps = steps,
            Changes = changes.Values
                .OrderBy(static change => change.Kind)
                .ThenBy(static change => change.RelativePath, StringComparer.OrdinalIgnoreCase)
                .ToList(),
            BrokenAt = brokenAt,
            UnavailableCount = unavailable
        };
    }

    /// <summary>
    /// Rechecks the live game folder at plan time. A stored original becomes Replace if the file
    /// currently exists and Restore if it does not. Anything under deleted/ is always Restore. An
    /// added path yields a Delete only while the file is still present.
    /// </summary>
    private static IEnumerable<GameVersionFileChange> EnumerateChanges(string gameRoot, GameVersionSnapshot snapshot) {
        string filesRoot = Path.Combine(snapshot.Directory, FilesFolder);
        foreach ((string relativePath, long size, string source) in EnumerateIndexed(filesRoot)) {
            string target = ResolveUnderRoot(gameRoot, relativePath);
            yield return new GameVersionFileChange {
                RelativePath = relativePath,
                Kind = File.Exists(target) ? GameVersionChangeKind.Replace : GameVersionChangeKind.Restore,
                Size = size,
                SourcePath = source
            };
        }

        string deletedRoot = Path.Combine(snapshot.Directory, DeletedFolder);
        foreach ((string relativePath, long size, string source) in EnumerateIndexed(deletedRoot)) {
            yield return new GameVersionFileChange {
                RelativePath = relativePath,
                Kind = GameVersionChangeKind.Restore,
                Size = size,
                SourcePath = source
            };
        }

        foreach (string relativePath in ReadAddedList(snapshot.Directory)) {
            string target;
            try {
                // An added-list entry that is empty, rooted or escapes the game folder is silently
                // skipped rather than failing the whole plan.
                target = ResolveUnderRoot(gameRoot, relativePath);
            }
            catch (InvalidDataException) {
                continue;
            }

            if (File.Exists(target)) {
                // The size of the file to be deleted is informational only. If it cannot be read,
                // 0 is used.
                long size = 0;
                try {
                    size = new FileInfo(target).Length;
                }
                catch {
                    // ignore
                }

                yield return new GameVersionFileChange {
                    RelativePath = relativePath,
                    Kind = GameVersionChangeKind.Delete,
                    Size = size
                };
            }
        }
    }

    public static async Task<GameVersionArchiveResult> ApplyAsync(string? gameRoot, GameVersionArchivePlan plan,
        Action<string>? status = null, IProgress<double>? progress = null, CancellationToken ct = default) {
        if (string.IsNullOrWhiteSpace(gameRoot)) {
            throw new InvalidOperationException("未设置游戏安装路径");
        }

        string root = Path.GetFullPath(gameRoot);
        if (!Directory.Exists(root)) {
            throw new DirectoryNotFoundException("游戏目录不存在: " + root);
        }

        if (!plan.CanApply) {
            throw new InvalidOperationException("当前没有可执行的回退计划");
        }

        // The version is read again because the game may have changed since the plan was built. A
        // plan that now points upward is refused.
        string? currentVersion = await GameInstallationReader.TryReadVersionAsync(root, ct).ConfigureAwait(false);
        if (plan.TargetIsHigher || VersionText.IsHigherThan(plan.TargetVersion, currentVersion)) {
            throw new InvalidOperationException("回退不能退到比当前更高的版本；如需升到更高版本，请使用「自选版本升级」。");
        }

        var result = new GameVersionArchiveResult { VersionBefore = currentVersion };

        // Each run gets its own timestamped trash folder, so removed files from different runs do
        // not overwrite each other.
        string trashRoot = Path.Combine(VersionsPath(root), TrashFolder, DateTime.Now.ToString("yyyyMMdd-HHmmss", System.Globalization.CultureInfo.InvariantCulture));
        var failures = new List<string>();
        // Progress is reported before each change is processed. With 4 changes it reads 0.25, 0.5,
        // 0.75 and 1.0. The Max keeps the divisor nonzero.
        int total = Math.Max(1, plan.Changes.Count);
        int done = 0;

        foreach (GameVersionFileChange change in plan.Changes) {
            ct.ThrowIfCancellationRequested();
            progress?.Report((double)++done / total);

            try {
                if (change.Kind == GameVersionChangeKind.Delete) {
                    status?.Invoke("正在移除 " + change.RelativePath);
                    string target = ResolveUnderRoot(root, change.RelativePath);
                    // A file that is already gone needs no deletion and is not counted.
                    if (!File.Exists(target)) {
                        continue;
                    }

                    string discard = ResolveUnderRoot(trashRoot, change.RelativePath);
                    Directory.CreateDirectory(Path.GetDirectoryName(discard)!);
                    // The file is moved into trash instead of deleted, so it survives a run that
                    // ends in failure. The trash is removed only after the whole plan succeeds.
                    File.Move(target, discard, overwrite: true);
                    result.DeletedFiles++;
                    continue;
                }

                status?.Invoke("正在还原 " + change.RelativePath);
                // A missing original is recorded as a failure and the loop carries on, so one gap
                // does not stop the other files.
                if (string.IsNullOrWhiteSpace(change.SourcePath) || !File.Exists(change.SourcePath)) {
                    failures.Add(change.RelativePath + "（存档缺少原件）");
                    continue;
                }

                string destination = ResolveUnderRoot(root, change.RelativePath);
                Directory.CreateDirectory(Path.GetDirectoryName(destination)!);
                await CopyOverwriteAsync(change.SourcePath!, destination, ct).ConfigureAwait(false);
                if (change.Kind == GameVersionChangeKind.Replace) {
                    result.ReplacedFiles++;
                }
                else {
                    result.RestoredFiles++;
                }
            }
            catch (OperationCanceledException) {
                throw;
            }
            catch (Exception ex) {
                failures.Add(change.RelativePath + "（" + ex.Message + "）");
                LogService.Warn("回退文件失败 " + change.RelativePath + ": " + ex.Message);
            }
        }

        // This throw happens before the version rewrite and before any snapshot is removed, so a
        // retry can rebuild the same plan. The exception carries the partial counts.
        if (failures.Count > 0) {
            throw new GameVersionArchiveException($"有 {failures.Count} 个文件没能处理，存档已保留，可以再试一次。首个失败：{failures[0]}", result);
        }

        status?.Invoke("正在把版本号改回 " + plan.TargetVersion);
        result.VersionForced = await LdiffRollbackService.TryRewriteVersionAsync(root, plan.TargetVersion, ct).ConfigureAwait(false);
        // Both rewrite paths run: the rollback service's result goes into VersionForced, and
        // config.ini is updated regardless of that result.
        UpdateConfigVersion(root, plan.TargetVersion);
        result.VersionAfter = await GameInstallationReader.TryReadVersionAsync(root, ct).ConfigureAwait(false);
        // When the game's version still cannot be read after the rewrite, the result reports the
        // target version instead.
        if (string.IsNullOrWhiteSpace(result.VersionAfter)) {
            result.VersionAfter = plan.TargetVersion;
        }

        // The snapshots used by the plan describe upgrades out of versions the game is now below,
        // so they are removed once the rollback succeeds.
        foreach (GameVersionSnapshot step in plan.Steps) {
            if (TryDeleteDirectory(step.Directory)) {
                result.RemovedArchives++;
            }
        }

        TryDeleteDirectory(trashRoot);
        // This also clears trash left by earlier runs that ended in failure.
        TryDeleteDirectory(Path.Combine(VersionsPath(root), TrashFolder));
        return result;
    }

    /// <summary>
    /// Callers check gameRoot for blank before calling, except BuildPlanAsync and ApplyAsync, which
    /// pass an absolute path.
    /// </summary>
    private static string VersionsPath(string? gameRoot) => Path.Combine(gameRoot!, ".nahida", VersionsFolder);

    private static GameVersionSnapshot? ReadSnapshot(string folder) {
        GameVersionSnapshotMeta? meta = ReadMeta(folder);
        return meta is null ? null : FromMeta(folder, meta);
    }

    private static GameVersionSnapshot FromMeta(string folder, GameVersionSnapshotMeta meta) => new() {
        Version = meta.Version,
        Directory = folder,
        TargetVersion = meta.TargetVersion,
        PatchId = meta.PatchId,
        CreatedAt = DateTimeOffset.TryParse(meta.CreatedAt, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out var created)
            ? created
            : DateTimeOffset.MinValue,
        ReplacedFiles = meta.ReplacedFiles,
        DeletedFiles = meta.DeletedFiles,
        AddedFiles = meta.AddedFiles,
        TotalBytes = meta.TotalBytes
    };

    /// <summary>
    /// Returns null for a missing file, unreadable JSON, or JSON that deserializes to null. Callers
    /// skip such folders.
    /// </summary>
    private static GameVersionSnapshotMeta? ReadMeta(string folder) {
        string path = Path.Combine(folder, MetaFileName);
        if (!File.Exists(path)) {
            return null;
        }

        try {
            return JsonSerializer.Deserialize(File.ReadAllText(path), GameVersionSnapshotJsonContext.Default.GameVersionSnapshotMeta);
        }
        catch (Exception ex) {
            LogService.Warn("读取版本存档信息失败 " + path + ": " + ex.Message);
            return null;
        }
    }

    private static (int Count, long Bytes) MoveInto(string source, string destination) {
        if (!HasAnyFile(source)) {
            return (0, 0L);
        }

        int count = 0;
        long bytes = 0;
        // Counts and sizes the files before the move, because afterward the source path no longer
        // exists.
        foreach ((_, long size, _) in EnumerateIndexed(source)) {
            count++;
            bytes += size;
        }

        Directory.CreateDirectory(Path.GetDirectoryName(destination)!);
        // Any leftover destination is cleared so that Directory.Move, which needs a free target,
        // can succeed.
        if (Directory.Exists(destination)) {
            Directory.Delete(destination, recursive: true);
        }

        try {
            // 同一卷直接改名，避免把几 GB 重新读一遍
            Directory.Move(source, destination);
        }
        catch (Exception ex) {
            // A rename fails across volumes and in some other cases. The fallback copies the
            // files, then best-effort deletes the source, and still returns the counts taken
            // above.
            LogService.Warn("移动存档目录失败，改用复制: " + ex.Message);
            CopyDirectory(source, destination);
            TryDeleteDirectory(source);
        }

        return (count, bytes);
    }

    private static void RestoreStaging(string staging, string workRoot) {
        try {
            MoveBack(Path.Combine(staging, FilesFolder), Path.Combine(workRoot, "backup"));
            MoveBack(Path.Combine(staging, DeletedFolder), Path.Combine(workRoot, "deleted-backup"));
        }
        catch (Exception ex) {
            LogService.Warn("还原归档暂存目录失败: " + ex.Message);
        }

        TryDeleteDirectory(staging);
    }

    /// <summary>
    /// When the destination already exists, the files are copied over it with overwrite, and the
    /// source is left for RestoreStaging to delete along with the staging folder.
    /// </summary>
    private static void MoveBack(string source, string destination) {
        if (!Directory.Exists(source)) {
            return;
        }

        if (Directory.Exists(destination)) {
            CopyDirectory(source, destination);
            return;
        }

        Directory.Move(source, destination);
    }

    private static void CopyDirectory(string source, string destination) {
        Directory.CreateDirectory(destination);
        // Target paths are made by replacing the source prefix in each full path,
        // case-insensitively, with the destination.
        foreach (string directory in Directory.EnumerateDirectories(source, "*", SearchOption.AllDirectories)) {
            Directory.CreateDirectory(directory.Replace(source, destination, StringComparison.OrdinalIgnoreCase));
        }

        foreach (string file in Directory.EnumerateFiles(source, "*", SearchOption.AllDirectories)) {
            string target = file.Replace(source, destination, StringComparison.OrdinalIgnoreCase);
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            File.Copy(file, target, overwrite: true);
        }
    }

    private static IEnumerable<(string RelativePath, long Size, string Source)> EnumerateIndexed(string folder) {
        if (!Directory.Exists(folder)) {
            yield break;
        }

        // The listing is materialized inside try because C# forbids yield return inside a try
        // block that has a catch. A listing failure yields nothing instead of throwing midway
        // through.
        List<string> files;
        try {
            files = Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).ToList();
        }
        catch (Exception ex) {
            LogService.Warn("枚举存档目录失败 " + folder + ": " + ex.Message);
            yield break;
        }

        foreach (string file in files) {
            long size = 0;
            try {
                size = new FileInfo(file).Length;
            }
            catch {
                // ignore
            }

            // The relative path uses this platform's separator. It doubles as the key for merging
            // plan changes across snapshots.
            yield return (Path.GetRelativePath(folder, file), size, file);
        }
    }

    private static IEnumerable<string> ReadAddedList(string snapshotFolder) {
        string path = Path.Combine(snapshotFolder, AddedFileName);
        if (!File.Exists(path)) {
            return Array.Empty<string>();
        }

        try {
            // Lines are trimmed and blank lines dropped. A read failure yields an empty list, so a
            // plan then makes no deletions for that snapshot.
            return File.ReadAllLines(path)
                .Select(static line => line.Trim())
                .Where(static line => line.Length > 0)
                .ToList();
        }
        catch (Exception ex) {
            LogService.Warn("读取新增文件列表失败 " + path + ": " + ex.Message);
            return Array.Empty<string>();
        }
    }

    /// <summary>
    /// Any error while checking, such as denied access, counts as no files.
    /// </summary>
    private static bool HasAnyFile(string folder) {
        try {
            return !string.IsNullOrWhiteSpace(folder) && Directory.Exists(folder) &&
                   Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).Any();
        }
        catch {
            return false;
        }
    }

    private static async Task CopyOverwriteAsync(string source, string destination, CancellationToken ct) {
        await using var input = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read, 1024 * 1024, FileOptions.SequentialScan | FileOptions.Asynchronous);
        // FileMode.Create truncates an existing file before the copy, and FileShare.None keeps
        // other writers out during it.
        await using var output = new FileStream(destination, FileMode.Create, FileAccess.Write, FileShare.None, 1024 * 1024, FileOptions.SequentialScan | FileOptions.Asynchronous);
        await input.CopyToAsync(output, ct).ConfigureAwait(false);
        await output.FlushAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Rejects empty and rooted paths, turns '/' into the platform separator, strips leading
    /// separators, and requires the full result to start with root plus a separator. A path like
    /// ../x that climbs out of root fails that test, and so does a path that resolves to root
    /// itself.
    /// </summary>
    private static string ResolveUnderRoot(string root, string relativePath) {
        if (string.IsNullOrWhiteSpace(relativePath) || Path.IsPathRooted(relativePath)) {
            throw new InvalidDataException("存档包含无效路径: " + relativePath);
        }

        string normalized = relativePath.Replace('/', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
        string fullRoot = Path.GetFullPath(root);
        string full = Path.GetFullPath(Path.Combine(root, normalized));
        string rootPrefix = fullRoot.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        if (!full.StartsWith(rootPrefix, StringComparison.OrdinalIgnoreCase)) {
            throw new InvalidDataException("存档路径越界: " + relativePath);
        }

        return full;
    }

    /// <summary>
    /// 回退后把 config.ini 里的版本号改成目标版本，没有这一行就补上。
    /// </summary>
    internal static void UpdateConfigVersion(string gameRoot, string version) {
        string config = Path.Combine(gameRoot, "config.ini");
        if (!File.Exists(config)) {
            return;
        }

        try {
            string[] lines = File.ReadAllLines(config);
            bool changed = false;
            for (int index = 0; index < lines.Length; index++) {
                // Only the first matching line is rewritten. Other lines, and their order, are
                // written back unchanged.
                if (lines[index].StartsWith("game_version=", StringComparison.OrdinalIgnoreCase)) {
                    lines[index] = "game_version=" + version;
                    changed = true;
                    break;
                }
            }

            if (!changed) {
                lines = lines.Append("game_version=" + version).ToArray();
            }

            // Writing to a temporary file and then moving it over config.ini means a failed write
            // leaves the old file whole. Any error is only logged.
            string temporary = config + ".nahida.tmp";
            File.WriteAllLines(temporary, lines);
            File.Move(temporary, config, overwrite: true);
        }
        catch (Exception ex) {
            LogService.Warn("写入 config.ini 版本号失败: " + ex.Message);
        }
    }

    /// <summary>
    /// Each character that is invalid in a file name becomes '_', so "2.3/beta" maps to "2.3_beta".
    /// If nothing is left after trimming, "unknown" is used.
    /// </summary>
    private static string SafeFolderName(string value) {
        var builder = new StringBuilder(value.Length);
        foreach (char c in value) {
            builder.Append(Path.GetInvalidFileNameChars().Contains(c) ? '_' : c);
        }

        string result = builder.ToString().Trim();
        return result.Length == 0 ? "unknown" : result;
    }

    /// <summary>
    /// Returns true both when the folder was deleted and when it did not exist, and false only when
    /// deletion threw.
    /// </summary>
    private static bool TryDeleteDirectory(string? path) {
        try {
            if (Directory.Exists(path)) {
                Directory.Delete(path!, recursive: true);
            }

            return true;
        }
        catch (Exception ex) {
            LogService.Warn("删除目录失败 " + path + ": " + ex.Message);
            return false;
        }
    }
}

/// <summary>
/// Thrown by ApplyAsync when some files could not be handled. It carries the result counts gathered
/// up to that point, so callers can report partial progress while the snapshots stay in place for
/// another attempt.
/// </summary>
public sealed class GameVersionArchiveException : InvalidOperationException {
    public GameVersionArchiveException(string message, GameVersionArchiveResult result) : base(message) {
        Result = result;
    }

    public GameVersionArchiveResult Result { get; }
}
