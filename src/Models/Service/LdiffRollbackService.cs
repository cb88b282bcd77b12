/*
 * Restores game files from patch working folders under GameRoot/.nahida/ldiff. Each folder holds a
 * backup tree of overwritten files, a deleted-backup tree of removed files and an optional
 * patch-state.json journal. Scan builds one LdiffStateInfo per folder, and CanRollback, Inspect,
 * GetRollbackTargetVersion, ClearState and RollbackAsync all start from it, so each call re-reads
 * the disk. RollbackAsync copies each backed-up file over its counterpart under the game root and
 * deletes the working folders only when no file failed. It then aligns the metadata version with
 * the first recorded source version through TryRewriteVersionAsync, and partial failures surface
 * as LdiffRollbackException carrying the counts reached.
 */
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace RalmeMex.Models.Service;

/// <summary>
/// 把补丁应用出的工作目录（ldiff）里备份的原文件还原回游戏目录。
///
/// 工作目录位于 GameRoot/.nahida/ldiff/&lt;hash&gt;/，被改动文件的原版本在 backup/&lt;相对路径&gt;，
/// 被删除的文件整份在 deleted-backup/ 里。
/// 于是只要工作目录还在，就能把游戏里文件内容还原到「应用补丁之前」的状态。
/// </summary>
public static class LdiffRollbackService
{
    /// <summary>
    /// Scan combines this name with the game root, so every working folder is a direct child of
    /// GameRoot/.nahida/ldiff.
    /// </summary>
    private const string StateFolderName = "ldiff";

    // ── 扫描 ──────────────────────────────────────────────────────────

    /// <summary>列出某个游戏目录下所有仍在工作的补丁状态。</summary>
    public static IReadOnlyList<LdiffStateInfo> Scan(string? gameRoot)
    {
        // A null or blank root yields an empty list rather than an exception, so CanRollback
        // reports false and Inspect reports zero counts.
        if (string.IsNullOrWhiteSpace(gameRoot))
            return Array.Empty<LdiffStateInfo>();

        var stateRoot = Path.Combine(gameRoot, ".nahida", StateFolderName);
        if (!Directory.Exists(stateRoot))
            return Array.Empty<LdiffStateInfo>();

        var result = new List<LdiffStateInfo>();
        try
        {
            // One try covers the whole loop: if enumerating the folders throws part way, the
            // warning is logged and the states gathered so far are still returned.
            foreach (var dir in Directory.EnumerateDirectories(stateRoot))
            {
                // A missing or unparsable journal gives null, so the state is still listed with
                // null versions and Completed false, and its file counts come from the trees
                // alone.
                var journal = ReadJournal(dir);
                result.Add(new LdiffStateInfo
                {
                    Directory = dir,
                    SourceVersion = journal?.SourceVersion,
                    TargetVersion = journal?.TargetVersion,
                    Completed = journal?.Completed ?? false,
                    BackupFiles = CountFiles(Path.Combine(dir, "backup")),
                    DeletionFiles = CountFiles(Path.Combine(dir, "deleted-backup")),
                });
            }
        }
        catch (Exception ex)
        {
            LogService.Warn($"扫描 LDiff 工作目录失败: {ex.Message}");
        }

        return result;
    }

    /// <summary>某个状态里是否真的有可以还原的备份文件。</summary>
    public static bool CanRollback(string? gameRoot) =>
        Scan(gameRoot).Any(state => state.BackupFiles > 0 || state.DeletionFiles > 0);

    /// <summary>给界面用的一站式快照：可还原文件数、关联的补丁版本号。</summary>
    public static LdiffSnapshot Inspect(string? gameRoot)
    {
        var states = Scan(gameRoot);
        // TargetVersion takes the first non-blank SourceVersion in scan order, and FileCount sums
        // both trees over all states; for example, states with 3+1 and 2+0 files give 6.
        return new LdiffSnapshot
        {
            TargetVersion = states
                .Select(state => state.SourceVersion)
                .FirstOrDefault(version => !string.IsNullOrWhiteSpace(version)),
            FileCount = states.Sum(state => state.BackupFiles + state.DeletionFiles),
            StateCount = states.Count,
        };
    }

    /// <summary>快照里记下的「版本号」，给状态栏和提示文案用。</summary>
    public static string? GetRollbackTargetVersion(string? gameRoot) =>
        Scan(gameRoot)
            .Select(state => state.SourceVersion)
            .FirstOrDefault(version => !string.IsNullOrWhiteSpace(version));

    // ── 回退 ──────────────────────────────────────────────────────────

    public static async Task<LdiffRollbackResult> RollbackAsync(
        string? gameRoot,
        Action<string>? status = null,
        CancellationToken ct = default)
    {
        // Unlike Scan, this throws on a blank or missing root, because it is about to write files.
        if (string.IsNullOrWhiteSpace(gameRoot))
            throw new InvalidOperationException("未设置游戏安装路径");

        // The root is normalised once so that ResolveUnderRoot compares fully resolved targets
        // against the same absolute form.
        var root = Path.GetFullPath(gameRoot);
        if (!Directory.Exists(root))
            throw new DirectoryNotFoundException($"游戏目录不存在: {root}");

        var result = new LdiffRollbackResult();
        var states = Scan(root);
        // With no working folders the result comes back with all counts zero, and no version is
        // read or rewritten.
        if (states.Count == 0)
            return result;

        // Only the first non-blank source version is used for the guard and the rewrite, and later
        // states' versions are ignored.
        var sourceVersion = states
            .Select(state => state.SourceVersion)
            .FirstOrDefault(version => !string.IsNullOrWhiteSpace(version));

        // VersionBefore is read before any copying, so the guard below and the result both
        // describe the untouched installation.
        result.VersionBefore = await GameInstallationReader.TryReadVersionAsync(root, ct)
            .ConfigureAwait(false);

        // 补丁记下的源版本比游戏当前版本还高时，就没有可回退的对象。
        // 不拦的话下面的版本覆写会把版本号改得更高，回退反而成了升级。
        if (VersionText.IsHigherThan(sourceVersion, result.VersionBefore))
            throw new LdiffRollbackException(
                $"回退目标 {sourceVersion} 比当前版本 {result.VersionBefore} 还高，无法作为回退执行。"
                + "请到「游戏更新与回退」里点「清除回退信息」，再用「自选版本升级」对齐版本。",
                result);

        // Failures are collected instead of thrown so that one locked or out-of-range file does
        // not stop the rest; each entry is the relative path followed by the message.
        var failures = new List<string>();

        // Within each state the backup tree goes before the deleted-backup tree. Since copies
        // truncate the target, when two states hold the same relative path the one processed later
        // wins.
        foreach (var state in states)
        {
            ct.ThrowIfCancellationRequested();

            var backupRoot = Path.Combine(state.Directory, "backup");
            var deletionRoot = Path.Combine(state.Directory, "deleted-backup");
            string relative;

            foreach (var source in EnumerateFiles(backupRoot))
            {
                ct.ThrowIfCancellationRequested();
                // The path inside backup mirrors the path under the game root; for example,
                // backup/Data/a.pak restores to <root>/Data/a.pak.
                relative = Path.GetRelativePath(backupRoot, source);
                try
                {
                    // An escaping path throws InvalidDataException here, which the catch below
                    // records as an ordinary failure.
                    var target = ResolveUnderRoot(root, relative);
                    // The target's folder may no longer exist; CreateDirectory does nothing when
                    // it already does.
                    Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                    status?.Invoke($"正在还原 {relative}");
                    // Cancellation raised here passes through the rethrow below. A cancelled
                    // rollback therefore skips folder deletion and the version rewrite, and leaves
                    // every working folder in place for a retry.
                    await CopyOverwriteAsync(source, target, ct).ConfigureAwait(false);
                    result.RestoredAssets++;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    failures.Add($"{relative}（{ex.Message}）");
                    LogService.Warn($"回滚文件失败 {relative}: {ex.Message}");
                }
            }

            // Files the patch deleted are put back the same way, but counted in RestoredDeletions
            // instead of RestoredAssets.
            foreach (var source in EnumerateFiles(deletionRoot))
            {
                ct.ThrowIfCancellationRequested();
                relative = Path.GetRelativePath(deletionRoot, source);
                try
                {
                    var target = ResolveUnderRoot(root, relative);
                    Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                    status?.Invoke($"正在放回 {relative}");
                    await CopyOverwriteAsync(source, target, ct).ConfigureAwait(false);
                    result.RestoredDeletions++;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    failures.Add($"{relative}（{ex.Message}）");
                    LogService.Warn($"回滚已删除文件失败 {relative}: {ex.Message}");
                }
            }
        }

        // 只有完整回退后才删除工作目录：这样发生异常时用户还可以单独处理剩余文件。
        if (failures.Count == 0)
        {
            // This runs only after every file in every state succeeded; a folder that fails to
            // delete is logged and left out of RemovedStates.
            foreach (var state in states)
            {
                if (TryDeleteDirectory(state.Directory))
                    result.RemovedStates++;
            }
        }

        // 回退之后要把 metadata 里的版本号一起改回去——否则启动器会一直显示新版本号，
        // 而文件其实已经是旧版本了。
        result.VersionAfter = await GameInstallationReader.TryReadVersionAsync(root, ct)
            .ConfigureAwait(false);

        // A blank source version leaves nothing to compare against, so the result counts as
        // aligned without touching metadata.
        if (string.IsNullOrWhiteSpace(sourceVersion))
        {
            result.VersionAligned = true;
        }
        else if (GameInstallationReader.IsSameVersion(result.VersionAfter, sourceVersion))
        {
            result.VersionAligned = true;
        }
        else
        {
            status?.Invoke($"正在把版本号改回 {sourceVersion}");
            // False means the metadata file or its app_version value was not found; VersionAfter
            // is re-read only after a successful write.
            result.VersionForced = await TryRewriteVersionAsync(root, sourceVersion, ct).ConfigureAwait(false);
            if (result.VersionForced)
                result.VersionAfter = await GameInstallationReader.TryReadVersionAsync(root, ct)
                    .ConfigureAwait(false);

            // A forced write counts as aligned; otherwise the version read back is compared with
            // the source version.
            result.VersionAligned = result.VersionForced
                || GameInstallationReader.IsSameVersion(result.VersionAfter, sourceVersion);
        }

        // The version has already been handled even when files failed, so the exception's Result
        // shows both the partial counts and the version outcome, and the working folders remain
        // for another attempt.
        if (failures.Count > 0)
            throw new LdiffRollbackException(
                $"有 {failures.Count} 个文件没能还原，工作目录已保留，可以再试一次。首个失败：{failures[0]}",
                result);

        return result;
    }

    /// <summary>只清掉可重建的补丁工作目录，不碰游戏目录里的任何文件。</summary>
    public static int ClearState(string? gameRoot)
    {
        // Only working folders are deleted; the return value is how many were removed.
        if (string.IsNullOrWhiteSpace(gameRoot))
            return 0;

        var removed = 0;
        foreach (var state in Scan(gameRoot))
        {
            if (TryDeleteDirectory(state.Directory))
                removed++;
        }

        return removed;
    }

    /// <summary>
    /// 把游戏的 metadata 文件里写的版本号换成指定版本。
    /// 原地改字符串，只替换引号里那段的版本号部分，不动 hash 等其他字段。
    /// </summary>
    internal static async Task<bool> TryRewriteVersionAsync(
        string root,
        string version,
        CancellationToken ct)
    {
        // Returns false without writing when no metadata file is located.
        var path = GameInstallationReader.FindMetadataPath(root);
        if (path is null || !File.Exists(path))
            return false;

        var source = await File.ReadAllTextAsync(path, ct).ConfigureAwait(false);
        // Matches the first "app_version": "<value>" pair, allowing whitespace around the colon;
        // group 1 is the quoted value, and an empty value counts as not found.
        var appVersion = Regex.Match(source, "\"app_version\"\\s*:\\s*\"([^\"]*)\"");
        if (!appVersion.Success || appVersion.Groups[1].Length == 0)
            return false;

        var current = appVersion.Groups[1].Value;
        // Only the first x.y.z run inside the value is swapped; for example, value "1.2.3_ab" with
        // version "1.1.0" becomes "1.1.0_ab", keeping any prefix or suffix.
        var currentVersion = Regex.Match(current, @"\d+\.\d+\.\d+");
        if (!currentVersion.Success)
            return false;

        var replacement = current[..currentVersion.Index] + version
            + current[(currentVersion.Index + currentVersion.Length)..];

        // The new value is spliced in at the group's index, so the text before and after it is
        // written back as read.
        var valueIndex = appVersion.Groups[1].Index;
        var updated = source[..valueIndex] + replacement
            + source[(valueIndex + current.Length)..];

        await File.WriteAllTextAsync(path, updated, ct).ConfigureAwait(false);
        return true;
    }

    private static string ResolveUnderRoot(string root, string relative)
    {
        // GetFullPath collapses ".." segments, so "..\x" under C:\Game resolves to C:\x, which
        // then fails the prefix check.
        var full = Path.GetFullPath(Path.Combine(root, relative));
        // A separator is appended to the trimmed root so that a sibling such as C:\GameOld does
        // not pass as lying under C:\Game; case is ignored.
        if (!full.StartsWith(
                root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                    + Path.DirectorySeparatorChar,
                StringComparison.OrdinalIgnoreCase))
        {
            throw new InvalidDataException($"备份路径越界: {relative}");
        }

        return full;
    }

    private static async Task CopyOverwriteAsync(string source, string target, CancellationToken ct)
    {
        await using var input = new FileStream(
            source, FileMode.Open, FileAccess.Read, FileShare.Read,
            1024 * 1024, FileOptions.SequentialScan | FileOptions.Asynchronous);
        // FileMode.Create truncates an existing target, so a longer patched file is fully
        // replaced. FileShare.None makes a file held open elsewhere fail, and it is recorded as a
        // failure.
        await using var output = new FileStream(
            target, FileMode.Create, FileAccess.Write, FileShare.None,
            1024 * 1024, FileOptions.SequentialScan | FileOptions.Asynchronous);
        await input.CopyToAsync(output, ct).ConfigureAwait(false);
        await output.FlushAsync(ct).ConfigureAwait(false);
    }

    private static LdiffPatchJournal? ReadJournal(string workRoot)
    {
        var path = Path.Combine(workRoot, "patch-state.json");
        if (!File.Exists(path))
            return null;

        try
        {
            // Any read or parse error is logged and treated the same as a missing journal.
            return JsonSerializer.Deserialize(File.ReadAllText(path), LdiffPatchJournalJsonContext.Default.LdiffPatchJournal);
        }
        catch (Exception ex)
        {
            LogService.Warn($"读取补丁记录失败 {path}: {ex.Message}");
            return null;
        }
    }

    private static IEnumerable<string> EnumerateFiles(string folder)
    {
        try
        {
            // ToList forces the walk inside this try, so an access error is caught here and yields
            // no files for that tree, rather than surfacing inside RollbackAsync's loop.
            return Directory.Exists(folder)
                ? Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).ToList()
                : Array.Empty<string>();
        }
        catch (Exception ex)
        {
            LogService.Warn($"枚举目录失败 {folder}: {ex.Message}");
            return Array.Empty<string>();
        }
    }

    private static int CountFiles(string folder)
    {
        try
        {
            // Any error counts the tree as empty, without logging, which can make CanRollback
            // false for that state.
            return Directory.Exists(folder)
                ? Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).Count()
                : 0;
        }
        catch
        {
            return 0;
        }
    }

    private static bool TryDeleteDirectory(string path)
    {
        try
        {
            // A folder that is already gone still returns true and counts as removed.
            if (Directory.Exists(path))
                Directory.Delete(path, recursive: true);

            return true;
        }
        catch (Exception ex)
        {
            LogService.Warn($"删除补丁工作目录失败 {path}: {ex.Message}");
            return false;
        }
    }
}

/// <summary>一个补丁工作目录的状态信息。</summary>
public sealed class LdiffStateInfo
{
    public required string Directory { get; init; }

    /// <summary>
    /// Null when the journal is missing or unreadable.
    /// </summary>
    public string? SourceVersion { get; init; }

    public string? TargetVersion { get; init; }

    public bool Completed { get; init; }

    /// <summary>
    /// Counted recursively over the backup tree.
    /// </summary>
    public int BackupFiles { get; init; }

    public int DeletionFiles { get; init; }
}

/// <summary>给界面用的快照。</summary>
public sealed class LdiffSnapshot
{
    /// <summary>补丁工作目录里记下的「源版本」——回退后这就是游戏的版本号。</summary>
    public string? TargetVersion { get; init; }

    /// <summary>工作目录里的可还原文件数。</summary>
    public int FileCount { get; init; }

    /// <summary>工作目录个数。</summary>
    public int StateCount { get; init; }
}

/// <summary>一次补丁回退的结果。</summary>
public sealed class LdiffRollbackResult
{
    /// <summary>还原了多少个被补丁改动过的资源文件。</summary>
    public int RestoredAssets { get; set; }

    /// <summary>放回了多少个被补丁删掉的文件。</summary>
    public int RestoredDeletions { get; set; }

    /// <summary>清掉了多少份工作目录。</summary>
    public int RemovedStates { get; set; }

    /// <summary>回退之前的 metadata 版本号。</summary>
    public string? VersionBefore { get; set; }

    /// <summary>回退之后的 metadata 版本号。</summary>
    public string? VersionAfter { get; set; }

    /// <summary>回退之后 metadata 里的版本号和工作目录记下的「源版本」是否一致。</summary>
    public bool VersionAligned { get; set; }

    /// <summary>版本号是不是由回退步骤强行改回去的（而不是原来就对齐）。</summary>
    public bool VersionForced { get; set; }

    /// <summary>
    /// Counts restored and put-back files together; RemovedStates stays separate.
    /// </summary>
    public int TotalFiles => RestoredAssets + RestoredDeletions;

    /// <summary>有没有真的动过游戏目录里的任何文件。</summary>
    public bool DidAnything => TotalFiles > 0 || RemovedStates > 0;
}

/// <summary>回退没有完成；Result 里记着已经处理了的部分。</summary>
public sealed class LdiffRollbackException : InvalidOperationException
{
    public LdiffRollbackException(string message, LdiffRollbackResult result)
        : base(message)
    {
        // This is the object RollbackAsync was filling, so its counts reflect progress up to the
        // failure.
        Result = result;
    }

    public LdiffRollbackResult Result { get; }
}

/// <summary>
/// 启动游戏时发现补丁改动还在工作目录里——
/// 游戏目录里的文件已经不是原版，但原版内容就在工作目录里可以还原。
/// 这种情况直接启动游戏会拿着改过的文件进游戏，所以单独抛出来让 UI 提示用户。
/// </summary>
public sealed class LdiffPendingUpdateException : InvalidOperationException
{
    public LdiffPendingUpdateException(string gameRoot)
        : base(Lang.Ldiff_PendingLaunchBlocked)
    {
        GameRoot = gameRoot;
    }

    /// <summary>
    /// CanRollback below re-scans this root on every read, so its answer follows the current disk
    /// state.
    /// </summary>
    public string GameRoot { get; }

    /// <summary>工作目录里是不是真的还有原版文件可以还原。</summary>
    public bool CanRollback => LdiffRollbackService.Inspect(GameRoot).FileCount > 0;
}
