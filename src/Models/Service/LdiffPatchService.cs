using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using RalmeMex.Models.Enum;

namespace RalmeMex.Models.Service;

/// <summary>一个可用的增量补丁：从哪个版本升到哪个版本、补丁编号和下载大小。</summary>
public sealed class LdiffUpdateInfo
{
    public string SourceVersion { get; set; } = string.Empty;

    public string TargetVersion { get; set; } = string.Empty;

    public string PatchId { get; set; } = string.Empty;

    public long DownloadSize { get; set; }

    public string DownloadUrl { get; set; } = string.Empty;
}

/// <summary>补丁工作目录里的 patch-state.json：回退和版本存档都靠它认出这次补丁。</summary>
public sealed class LdiffPatchJournal
{
    public string? SourceVersion { get; set; }

    public string? TargetVersion { get; set; }

    /// <summary>补丁的文件都已写完、版本号也已改好。</summary>
    public bool Completed { get; set; }

    /// <summary>补丁新加进游戏目录的文件（相对路径，正斜杠），退回旧版本时要移除。</summary>
    public List<string> AddedFiles { get; set; } = new();
}

/// <summary>官方没有能从已安装版本升上去的增量补丁。</summary>
public sealed class LdiffPrerequisiteException : InvalidOperationException
{
    public LdiffPrerequisiteException(string installed, string target)
        : base($"没有从 {installed} 升到 {target} 的增量补丁")
    {
    }
}

/// <summary>一次补丁更新的结果。</summary>
public sealed class LdiffUpdateResult
{
    public int ReplacedFiles { get; set; }

    public int AddedFiles { get; set; }

    public int DeletedFiles { get; set; }

    public string? VersionAfter { get; set; }

    /// <summary>旧版本原件收成的存档；没建成时为 null。</summary>
    public GameVersionSnapshot? Snapshot { get; set; }
}

/// <summary>
/// 增量补丁：向下载接口要从已装版本到官方当前版本的补丁，下载后应用到游戏目录。
/// 补丁包（zip）里 files/ 下是新增或改动的文件，deleted.txt 列出要删除的文件。
/// 应用时工作目录在 GameRoot/.nahida/ldiff/&lt;补丁编号&gt;/：被替换的原件进 backup/，被删的进 deleted-backup/，
/// 进度记在 patch-state.json；做完后原件收进版本存档，之后能从「游戏更新与回退」退回。
/// </summary>
public sealed class LdiffPatchService
{
    private const string JournalFileName = "patch-state.json";
    private const string FilesPrefix = "files/";
    private const string DeletedListName = "deleted.txt";

    private readonly ApiService _api;

    public LdiffPatchService(ApiService api)
    {
        _api = api;
    }

    /// <summary>已是最新时返回 null；官方没有适合已装版本的补丁时抛 LdiffPrerequisiteException。</summary>
    public async Task<LdiffUpdateInfo?> GetAvailableUpdateAsync(string version, VoiceLanguageType voice, CancellationToken ct = default)
    {
        var branch = await _api.GetGameBranchAsync(ct).ConfigureAwait(false);
        string target = branch?.Main?.Tag?.Trim() ?? string.Empty;
        if (target.Length == 0)
            throw new InvalidOperationException("没有取到官方当前版本");

        string installed = version?.Trim() ?? string.Empty;
        if (GameInstallationReader.IsSameVersion(installed, target) || VersionText.IsHigherThan(installed, target))
            return null;

        string url = $"{ApiService.ApiHost}/{_api.RegionPath}/patch?from={Uri.EscapeDataString(installed)}&to={Uri.EscapeDataString(target)}"
            + "&voice=" + Uri.EscapeDataString(voice.ToString());
        using var client = _api.CreateDownloadClient(TimeSpan.FromSeconds(30));
        var response = await client.GetFromJsonAsync<LdiffPatchResponse>(url, ct).ConfigureAwait(false);
        var data = response?.RetCode == 0 ? response.Data : null;
        if (data is null || string.IsNullOrWhiteSpace(data.Id) || string.IsNullOrWhiteSpace(data.Url))
            throw new LdiffPrerequisiteException(installed, target);

        return new LdiffUpdateInfo
        {
            SourceVersion = installed,
            TargetVersion = string.IsNullOrWhiteSpace(data.Target) ? target : data.Target,
            PatchId = data.Id,
            DownloadSize = data.Size,
            DownloadUrl = data.Url,
        };
    }

    /// <summary>下载并应用补丁，改好版本号，再把旧版本原件收进存档。中途失败或取消时工作目录留着，可以再来一次或回退。</summary>
    public async Task<LdiffUpdateResult> UpdateAsync(string? gameRoot, LdiffUpdateInfo update,
        Action<string>? status = null, IProgress<double>? progress = null, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(gameRoot))
            throw new InvalidOperationException("未设置游戏安装路径");

        string root = Path.GetFullPath(gameRoot);
        if (!Directory.Exists(root))
            throw new DirectoryNotFoundException("游戏目录不存在: " + root);

        string? installed = await GameInstallationReader.TryReadVersionAsync(root, ct).ConfigureAwait(false);
        if (!GameInstallationReader.IsSameVersion(installed, update.SourceVersion))
            throw new InvalidOperationException($"当前版本 {installed ?? "未知"} 不是补丁的起点 {update.SourceVersion}，请重新检查更新。");

        string workRoot = Path.Combine(root, ".nahida", "ldiff", SafeName(update.PatchId));
        string backupRoot = Path.Combine(workRoot, "backup");
        string deletedRoot = Path.Combine(workRoot, "deleted-backup");
        Directory.CreateDirectory(workRoot);

        // 同一个补丁上次没做完时接着它的记录，已备份的原件和已记下的新增文件都不再动。
        var journal = ReadJournal(workRoot) is { Completed: false } previous
                      && GameInstallationReader.IsSameVersion(previous.SourceVersion, update.SourceVersion)
                      && GameInstallationReader.IsSameVersion(previous.TargetVersion, update.TargetVersion)
            ? previous
            : new LdiffPatchJournal { SourceVersion = update.SourceVersion, TargetVersion = update.TargetVersion };
        SaveJournal(workRoot, journal);

        string package = Path.Combine(workRoot, "patch.zip");
        status?.Invoke("正在下载补丁 " + update.SourceVersion + " → " + update.TargetVersion);
        await DownloadAsync(update, package, progress, ct).ConfigureAwait(false);

        var result = new LdiffUpdateResult();
        using (ZipArchive archive = ZipFile.OpenRead(package))
        {
            var files = archive.Entries
                .Where(static entry => entry.FullName.StartsWith(FilesPrefix, StringComparison.Ordinal) && !entry.FullName.EndsWith('/'))
                .ToList();
            int done = 0;
            foreach (ZipArchiveEntry entry in files)
            {
                ct.ThrowIfCancellationRequested();
                string relative = entry.FullName[FilesPrefix.Length..];
                string target = ResolveUnderRoot(root, relative);
                string backup = ResolveUnderRoot(backupRoot, relative);
                if (!journal.AddedFiles.Contains(relative, StringComparer.OrdinalIgnoreCase) && !File.Exists(backup))
                {
                    if (File.Exists(target))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(backup)!);
                        File.Copy(target, backup);
                        result.ReplacedFiles++;
                    }
                    else
                    {
                        // 先记下再写入：中断后重来也知道这是补丁加的文件。
                        journal.AddedFiles.Add(relative);
                        SaveJournal(workRoot, journal);
                        result.AddedFiles++;
                    }
                }

                status?.Invoke("正在写入 " + relative);
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                string temporary = target + ".nahida-new";
                entry.ExtractToFile(temporary, overwrite: true);
                File.Move(temporary, target, overwrite: true);
                progress?.Report((double)++done / files.Count);
            }

            foreach (string relative in ReadDeletedList(archive))
            {
                ct.ThrowIfCancellationRequested();
                string target = ResolveUnderRoot(root, relative);
                if (!File.Exists(target))
                    continue;

                status?.Invoke("正在移除 " + relative);
                string backup = ResolveUnderRoot(deletedRoot, relative);
                Directory.CreateDirectory(Path.GetDirectoryName(backup)!);
                File.Move(target, backup, overwrite: true);
                result.DeletedFiles++;
            }
        }

        status?.Invoke("正在把版本号改成 " + update.TargetVersion);
        if (!GameInstallationReader.IsSameVersion(await GameInstallationReader.TryReadVersionAsync(root, ct).ConfigureAwait(false), update.TargetVersion))
            await LdiffRollbackService.TryRewriteVersionAsync(root, update.TargetVersion, ct).ConfigureAwait(false);
        GameVersionArchiveService.UpdateConfigVersion(root, update.TargetVersion);
        result.VersionAfter = await GameInstallationReader.TryReadVersionAsync(root, ct).ConfigureAwait(false) ?? update.TargetVersion;

        journal.Completed = true;
        SaveJournal(workRoot, journal);
        File.Delete(package);

        status?.Invoke("正在存档 " + update.SourceVersion);
        result.Snapshot = GameVersionArchiveService.ArchiveFromWorkDirectory(root, workRoot, update, journal);
        GameVersionArchiveService.Prune(root);
        // 原件已收进存档（或存档里已有这一版）时工作目录就没用了；存档没建成而原件还在时留着，仍能回退更新。
        if (result.Snapshot is not null || !HasFiles(backupRoot) && !HasFiles(deletedRoot))
        {
            try { Directory.Delete(workRoot, recursive: true); }
            catch (Exception ex) { LogService.Warn("删除补丁工作目录失败: " + ex.Message); }
        }

        return result;
    }

    private async Task DownloadAsync(LdiffUpdateInfo update, string path, IProgress<double>? progress, CancellationToken ct)
    {
        using var client = _api.CreateDownloadClient(TimeSpan.FromMinutes(30));
        using var response = await client.GetAsync(update.DownloadUrl, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        long total = response.Content.Headers.ContentLength ?? update.DownloadSize;
        await using var input = await response.Content.ReadAsStreamAsync(ct).ConfigureAwait(false);
        await using var output = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None, 1024 * 1024, FileOptions.Asynchronous);
        var buffer = new byte[81920];
        long received = 0;
        int read;
        while ((read = await input.ReadAsync(buffer, ct).ConfigureAwait(false)) > 0)
        {
            await output.WriteAsync(buffer.AsMemory(0, read), ct).ConfigureAwait(false);
            received += read;
            if (total > 0)
                progress?.Report(Math.Min(1d, (double)received / total));
        }
    }

    private static bool HasFiles(string folder) =>
        Directory.Exists(folder) && Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).Any();

    private static IEnumerable<string> ReadDeletedList(ZipArchive archive)
    {
        var entry = archive.GetEntry(DeletedListName);
        if (entry is null)
            return Array.Empty<string>();

        using var reader = new StreamReader(entry.Open());
        return reader.ReadToEnd()
            .Split('\n')
            .Select(static line => line.Trim())
            .Where(static line => line.Length > 0)
            .ToList();
    }

    private static LdiffPatchJournal? ReadJournal(string workRoot)
    {
        string path = Path.Combine(workRoot, JournalFileName);
        try
        {
            return File.Exists(path)
                ? JsonSerializer.Deserialize(File.ReadAllText(path), LdiffPatchJournalJsonContext.Default.LdiffPatchJournal)
                : null;
        }
        catch (Exception ex)
        {
            LogService.Warn($"读取补丁记录失败 {path}: {ex.Message}");
            return null;
        }
    }

    private static void SaveJournal(string workRoot, LdiffPatchJournal journal)
    {
        string path = Path.Combine(workRoot, JournalFileName);
        File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(journal, LdiffPatchJournalJsonContext.Default.LdiffPatchJournal));
        File.Move(path + ".tmp", path, overwrite: true);
    }

    private static string ResolveUnderRoot(string root, string relative)
    {
        string normalized = relative.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar);
        string prefix = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(Path.Combine(root, normalized));
        if (Path.IsPathRooted(normalized) || !full.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            throw new InvalidDataException("补丁包含越界路径: " + relative);

        return full;
    }

    private static string SafeName(string value)
    {
        var name = new string(value.Select(static c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray()).Trim();
        return name.Length == 0 || name.Trim('.').Length == 0 ? "patch" : name;
    }
}

internal sealed class LdiffPatchResponse
{
    [JsonPropertyName("retcode")]
    public int RetCode { get; set; }

    [JsonPropertyName("message")]
    public string? Message { get; set; }

    [JsonPropertyName("data")]
    public LdiffPatchData? Data { get; set; }
}

internal sealed class LdiffPatchData
{
    [JsonPropertyName("id")]
    public string Id { get; set; } = string.Empty;

    [JsonPropertyName("source")]
    public string? Source { get; set; }

    [JsonPropertyName("target")]
    public string? Target { get; set; }

    [JsonPropertyName("size")]
    public long Size { get; set; }

    [JsonPropertyName("url")]
    public string Url { get; set; } = string.Empty;
}
