using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using RalmeMex.Models.Config;
using RalmeMex.Models.Market;
using SharpCompress.Archives;

namespace RalmeMex.Models.Service;

/// <summary>
/// 市场安装器：下载、校验、解压、备份被覆盖的文件，并按条目 ID 在数据目录下保存安装记录。
/// </summary>
public static class MarketInstaller
{
    private static readonly JsonSerializerOptions RecordJson = new() { WriteIndented = true };

    private static readonly HttpClient Http = CertificatePolicy.CreateClient(
        TimeSpan.FromMinutes(30), "ColumbiaLauncher/" + AppVersion.Current, "*/*");

    /// <summary>MOD 被禁用时目录名前加的前缀（3DMigoto 跳过以它开头的目录）。</summary>
    private const string DisabledPrefix = "DISABLED";

    /// <summary>覆盖安装前备份的原文件：&lt;id&gt;\&lt;相对路径&gt;。</summary>
    private static string BackupDir(string id) => AppPaths.Local(Path.Combine("market-backups", SafeName(id)));

    // ===== 查询 =====

    /// <summary>记录的版本与安装位置都和条目一致，且记录的文件都还在 root 下。</summary>
    public static bool IsInstalled(MarketItem item, string root)
    {
        if (string.IsNullOrWhiteSpace(root)) return false;
        var record = ReadRecord(item.Id);
        return record != null && record.Matches(item)
               && record.Files.All(f => File.Exists(Path.Combine(root, OnDisk(record, Full(record, f)))));
    }

    /// <summary>加载器的探测文件（d3d11.dll、d3dx.ini）都在 root 下。</summary>
    public static bool IsLoaderInstalled(string root) =>
        !string.IsNullOrWhiteSpace(root)
        && MarketInstallerKeys.LoaderProbeFiles.All(f => File.Exists(Path.Combine(root, f)));

    // ===== 安装 =====

    /// <summary>
    /// 从 Url、再依次从各镜像下载条目，校验 SHA-256 后解压到 root\InstallTo，备份被覆盖的原文件并写安装记录。
    /// 校验不过的包不会写入任何文件。
    /// </summary>
    public static async Task InstallAsync(MarketItem item, string root, IProgress<MarketProgress>? progress, CancellationToken ct = default)
    {
        RequireRoot(root);
        var package = await DownloadAsync(item, progress, ct).ConfigureAwait(false);
        try
        {
            progress?.Report(new MarketProgress(75, "正在解压…"));
            using var archive = ArchiveFactory.Open(package);
            // 换加载器：先卸掉装在同一根目录下的其他加载器，它们共用 d3d11.dll 等文件。
            if (item.IsLoader)
                foreach (var other in MarketCatalog.Current.Where(l => l.IsLoader && l.Id != item.Id
                             && string.Equals(ReadRecord(l.Id)?.Root, root, StringComparison.OrdinalIgnoreCase)))
                    Uninstall(other.Id, root);
            Apply(item.Id, item.Version, item.InstallTo, root, Entries(archive), progress, ct);
        }
        finally
        {
            TryDelete(package);
        }
    }

    /// <summary>安装本地插件包：按根目录条目铺开，记录 ID 为 local-&lt;包名&gt;。</summary>
    public static Task InstallLocalAsync(string zipPath, string root, IProgress<MarketProgress>? progress) =>
        Task.Run(() =>
        {
            RequireRoot(root);
            using var archive = ArchiveFactory.Open(zipPath);
            var entries = Entries(archive);
            // 注入器只认 config.ini，插件目录里没有它就不会被加载。
            var pluginDirs = entries.Select(e => Segments(e.Path))
                .Where(s => s.Length > 2 && s[0].Equals("Plugins", StringComparison.OrdinalIgnoreCase))
                .Select(s => s[1]).Distinct(StringComparer.OrdinalIgnoreCase);
            foreach (var dir in pluginDirs)
            {
                if (!entries.Any(e => Segments(e.Path) is { Length: 3 } s && s[1].Equals(dir, StringComparison.OrdinalIgnoreCase)
                                      && s[2].Equals("config.ini", StringComparison.OrdinalIgnoreCase)))
                    throw new InvalidDataException($"插件包结构不对：Plugins\\{dir} 里缺少 config.ini");
            }
            Apply("local-" + SafeName(Path.GetFileNameWithoutExtension(zipPath)), LocalVersion(), string.Empty,
                root, entries, progress, CancellationToken.None);
        });

    /// <summary>
    /// 安装本地 MOD 包：含 Mods\ 前缀的包按原样铺开，否则整包放进 Mods\local-mod-&lt;包名&gt;。
    /// </summary>
    public static Task InstallLocalModAsync(string zipPath, string root, IProgress<MarketProgress>? progress, CancellationToken ct) =>
        Task.Run(() =>
        {
            RequireRoot(root);
            using var archive = ArchiveFactory.Open(zipPath);
            var entries = Entries(archive);
            var name = "local-mod-" + SafeName(Path.GetFileNameWithoutExtension(zipPath));
            var asIs = entries.Any(e => Segments(e.Path) is { Length: > 1 } s
                                        && s[0].Equals(MarketInstallerKeys.ModsRoot, StringComparison.OrdinalIgnoreCase));
            Apply(name, LocalVersion(), asIs ? string.Empty : Path.Combine(MarketInstallerKeys.ModsRoot, name),
                root, entries, progress, ct);
        }, ct);

    /// <summary>把已经下载好的 MOD 压缩包（zip / rar / 7z）解压到 root\item.InstallTo 并写安装记录。</summary>
    public static void InstallModArchive(string archivePath, MarketItem item, string root, IProgress<MarketProgress>? progress, CancellationToken ct)
    {
        RequireRoot(root);
        progress?.Report(new MarketProgress(88, "正在解压…"));
        using var archive = ArchiveFactory.Open(archivePath);
        Apply(item.Id, item.Version, item.InstallTo, root, Entries(archive), progress, ct);
    }

    private static async Task<string> DownloadAsync(MarketItem item, IProgress<MarketProgress>? progress, CancellationToken ct)
    {
        var sources = new[] { item.Url }.Concat(item.Mirrors).Where(u => !string.IsNullOrWhiteSpace(u)).ToList();
        if (sources.Count == 0)
            throw new InvalidOperationException($"「{item.Name}」没有下载地址");

        Directory.CreateDirectory(AppPaths.Local("market-downloads"));
        var target = AppPaths.Local(Path.Combine("market-downloads", SafeName(item.Id) + ".part"));
        Exception? last = null;
        foreach (var url in sources)
        {
            try
            {
                await DownloadFileAsync(url, target, progress, ct).ConfigureAwait(false);
                progress?.Report(new MarketProgress(72, "正在校验 SHA-256…"));
                if (item.Sha256.Length == 0 || HashMatches(target, item.Sha256))
                    return target;
                last = new InvalidDataException($"SHA-256 校验失败（{url}）");
            }
            catch (Exception ex) when (ex is not OperationCanceledException || !ct.IsCancellationRequested)
            {
                last = ex;
            }
            LogService.Warn($"下载 {item.Id} 失败，换下一个地址：{last.Message}");
            TryDelete(target);
        }
        throw last!;
    }

    private static async Task DownloadFileAsync(string url, string target, IProgress<MarketProgress>? progress, CancellationToken ct)
    {
        using var response = await Http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        var total = response.Content.Headers.ContentLength ?? 0;
        await using var source = await response.Content.ReadAsStreamAsync(ct).ConfigureAwait(false);
        await using var output = File.Create(target);
        var buffer = new byte[81920];
        long received = 0;
        int read;
        while ((read = await source.ReadAsync(buffer, ct).ConfigureAwait(false)) > 0)
        {
            await output.WriteAsync(buffer.AsMemory(0, read), ct).ConfigureAwait(false);
            received += read;
            if (total > 0)
                progress?.Report(new MarketProgress((int)(received * 70 / total), $"正在下载 {received / 1024} / {total / 1024} KB"));
        }
    }

    private static bool HashMatches(string path, string expected)
    {
        using var stream = File.OpenRead(path);
        return string.Equals(Convert.ToHexString(SHA256.HashData(stream)), expected.Trim(), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>压缩包里的文件条目，路径换成本机分隔符；越出目标目录的路径拒绝安装。</summary>
    private static List<(string Path, IArchiveEntry Entry)> Entries(IArchive archive)
    {
        var list = new List<(string, IArchiveEntry)>();
        foreach (var entry in archive.Entries)
        {
            if (entry.IsDirectory || string.IsNullOrEmpty(entry.Key)) continue;
            var path = Norm(entry.Key);
            if (Path.IsPathRooted(path) || Segments(path).Any(s => s == ".."))
                throw new InvalidDataException("压缩包里有越出安装目录的路径：" + entry.Key);
            list.Add((path, entry));
        }
        if (list.Count == 0)
            throw new InvalidDataException("压缩包是空的");
        return list;
    }

    /// <summary>
    /// 写入文件并更新记录：同一条目上次装的文件直接覆盖（上次有、这次没有的删掉），别人的文件先备份；
    /// 已存在的 Plugins 下 config.ini 保留用户改过的内容。
    /// </summary>
    private static void Apply(string id, string version, string installTo, string root,
        List<(string Path, IArchiveEntry Entry)> entries, IProgress<MarketProgress>? progress, CancellationToken ct)
    {
        var previous = ReadRecord(id);
        if (previous is { Enabled: false })
            SetEnabled(id, root, true);
        var ours = new HashSet<string>(previous?.Files.Select(f => Full(previous, f)) ?? [], StringComparer.OrdinalIgnoreCase);
        var record = new MarketInstallRecord
        {
            Id = id,
            Version = version,
            InstallTo = installTo,
            Root = root,
            Backups = previous?.Backups ?? [],
            InstalledAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
        };

        for (var i = 0; i < entries.Count; i++)
        {
            ct.ThrowIfCancellationRequested();
            var (rel, entry) = entries[i];
            var full = Path.Combine(Norm(installTo), rel);
            var target = Path.Combine(root, full);
            record.Files.Add(rel);
            if (File.Exists(target))
            {
                if (IsPluginConfig(full)) continue;
                if (!ours.Contains(full) && !record.Backups.Contains(full, StringComparer.OrdinalIgnoreCase))
                {
                    var backup = Path.Combine(BackupDir(id), full);
                    Directory.CreateDirectory(Path.GetDirectoryName(backup)!);
                    File.Copy(target, backup, true);
                    record.Backups.Add(full);
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            using (var input = entry.OpenEntryStream())
            using (var output = File.Create(target))
                input.CopyTo(output);
            progress?.Report(new MarketProgress(75 + 23 * (i + 1) / entries.Count, "正在写入 " + rel));
        }

        var now = new HashSet<string>(record.Files.Select(f => Full(record, f)), StringComparer.OrdinalIgnoreCase);
        foreach (var stale in ours.Where(f => !now.Contains(f)))
            RemoveFile(id, root, stale, record.Backups);
        WriteRecord(record);
        progress?.Report(new MarketProgress(100, "安装完成"));
        LogService.Info($"已安装 {id} {version} → {Path.Combine(root, Norm(installTo))}（{record.Files.Count} 个文件，备份 {record.Backups.Count} 个）");
    }

    // ===== 卸载 / 启用 =====

    /// <summary>删除记录里的文件、还原被覆盖的原文件并删除记录。没有记录时什么也不做。</summary>
    public static void Uninstall(string id, string root, IProgress<MarketProgress>? progress = null)
    {
        var record = ReadRecord(id);
        if (record == null) return;
        if (string.IsNullOrWhiteSpace(root)) root = record.Root;
        RequireRoot(root);
        progress?.Report(new MarketProgress(10, "正在删除文件…"));
        foreach (var file in record.Files)
            RemoveFile(id, root, OnDisk(record, Full(record, file)), record.Backups);
        foreach (var backup in record.Backups.ToList())
            RemoveFile(id, root, backup, record.Backups);
        if (Directory.Exists(BackupDir(id))) Directory.Delete(BackupDir(id), true);
        DeleteRecord(id);
        progress?.Report(new MarketProgress(100, "已卸载"));
        LogService.Info($"已卸载 {id}（{record.Files.Count} 个文件）");
    }

    /// <summary>
    /// 启用或禁用：MOD 目录（Mods\&lt;名&gt;）加 / 去 DISABLED 前缀；其余插件把 config.ini 改名为 config.ini.off。
    /// </summary>
    public static void SetEnabled(string id, string root, bool on, IProgress<MarketProgress>? progress = null)
    {
        var record = ReadRecord(id) ?? throw new InvalidOperationException($"没有找到 {id} 的安装记录");
        if (record.Enabled == on) return;
        if (string.IsNullOrWhiteSpace(root)) root = record.Root;
        RequireRoot(root);
        progress?.Report(new MarketProgress(50, on ? "正在启用…" : "正在停用…"));
        var enabledPaths = record.Files.Select(f => Full(record, f)).ToList();
        foreach (var folder in enabledPaths.Select(ModFolder).OfType<string>().Distinct(StringComparer.OrdinalIgnoreCase))
        {
            var (from, to) = on ? (Disabled(folder), folder) : (folder, Disabled(folder));
            if (Directory.Exists(Path.Combine(root, from)))
                Directory.Move(Path.Combine(root, from), Path.Combine(root, to));
        }
        foreach (var config in enabledPaths.Where(p => ModFolder(p) == null && IsConfig(p)))
        {
            var (from, to) = on ? (config + ".off", config) : (config, config + ".off");
            if (File.Exists(Path.Combine(root, from)))
                File.Move(Path.Combine(root, from), Path.Combine(root, to), true);
        }
        record.Enabled = on;
        WriteRecord(record);
        progress?.Report(new MarketProgress(100, on ? "已启用" : "已停用"));
    }

    /// <summary>磁盘上的 MOD 目录 folderPath 归哪条安装记录（启停都走这条记录）；没有返回 null。</summary>
    public static MarketInstallRecord? OwnerOf(string folderPath) =>
        ReadAll().FirstOrDefault(r => r.Files.Select(f => ModFolder(OnDisk(r, Full(r, f)))).OfType<string>()
            .Any(m => string.Equals(Path.GetFullPath(Path.Combine(r.Root, m)), Path.GetFullPath(folderPath), StringComparison.OrdinalIgnoreCase)));

    // ===== 路径工具 =====

    /// <summary>删掉一个文件；有备份就还原备份，并清掉删空的上级目录（根目录和 Mods 目录本身保留）。</summary>
    private static void RemoveFile(string id, string root, string full, List<string> backups)
    {
        var target = Path.Combine(root, full);
        if (File.Exists(target)) File.Delete(target);
        var backup = Path.Combine(BackupDir(id), full);
        if (backups.RemoveAll(b => string.Equals(b, full, StringComparison.OrdinalIgnoreCase)) > 0 && File.Exists(backup))
        {
            File.Move(backup, target, true);
            return;
        }
        var dir = Path.GetDirectoryName(target);
        var top = Path.GetFullPath(root);
        var mods = Path.Combine(top, MarketInstallerKeys.ModsRoot);
        while (dir != null && Path.GetFullPath(dir).Length > top.Length
               && !string.Equals(Path.GetFullPath(dir), mods, StringComparison.OrdinalIgnoreCase)
               && Directory.Exists(dir) && !Directory.EnumerateFileSystemEntries(dir).Any())
        {
            Directory.Delete(dir);
            dir = Path.GetDirectoryName(dir);
        }
    }

    /// <summary>记录里的文件相对安装目标；这里换成相对根目录的路径。</summary>
    private static string Full(MarketInstallRecord record, string file) => Path.Combine(Norm(record.InstallTo), Norm(file));

    /// <summary>禁用状态下文件在磁盘上的实际位置。</summary>
    private static string OnDisk(MarketInstallRecord record, string full)
    {
        if (record.Enabled) return full;
        if (ModFolder(full) is { } folder) return Disabled(folder) + full[folder.Length..];
        return IsConfig(full) ? full + ".off" : full;
    }

    /// <summary>Mods\&lt;名&gt;\… 的 MOD 目录 Mods\&lt;名&gt;；不在某个 MOD 目录里返回 null。</summary>
    private static string? ModFolder(string full)
    {
        var s = Segments(full);
        return s.Length > 2 && s[0].Equals(MarketInstallerKeys.ModsRoot, StringComparison.OrdinalIgnoreCase)
            ? Path.Combine(s[0], s[1])
            : null;
    }

    private static string Disabled(string modFolder) =>
        Path.Combine(Path.GetDirectoryName(modFolder)!, DisabledPrefix + Path.GetFileName(modFolder));

    private static bool IsConfig(string path) =>
        string.Equals(Path.GetFileName(path), "config.ini", StringComparison.OrdinalIgnoreCase);

    private static bool IsPluginConfig(string full) =>
        IsConfig(full) && Segments(full)[0].Equals("Plugins", StringComparison.OrdinalIgnoreCase);

    /// <summary>'/' 与 '\' 统一成本机分隔符，去掉首尾分隔符。</summary>
    internal static string Norm(string? path) =>
        (path ?? string.Empty).Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar).Trim(Path.DirectorySeparatorChar);

    private static string[] Segments(string path) =>
        Norm(path).Split(Path.DirectorySeparatorChar, StringSplitOptions.RemoveEmptyEntries);

    private static string LocalVersion() => DateTime.Now.ToString("yyyy.MM.dd.HHmmss", CultureInfo.InvariantCulture);

    private static void RequireRoot(string root)
    {
        if (string.IsNullOrWhiteSpace(root) || !Directory.Exists(root))
            throw new DirectoryNotFoundException("游戏目录不存在，请先在设置里选择游戏目录");
    }

    private static void TryDelete(string path)
    {
        try { if (File.Exists(path)) File.Delete(path); }
        catch (Exception ex) { LogService.Debug($"删除临时文件失败：{ex.Message}"); }
    }

    // ===== 安装记录 =====

    /// <summary>安装记录目录：每个条目一个 &lt;id&gt;.json。</summary>
    private static string RecordDir => AppPaths.Local("market-installs");

    private static string RecordPath(string id) => Path.Combine(RecordDir, SafeName(id) + ".json");

    /// <summary>全部安装记录；读不出的记录跳过。</summary>
    public static IReadOnlyList<MarketInstallRecord> ReadAll()
    {
        var list = new List<MarketInstallRecord>();
        if (!Directory.Exists(RecordDir)) return list;
        foreach (var file in Directory.EnumerateFiles(RecordDir, "*.json"))
        {
            if (Load(file) is { } record) list.Add(record);
        }
        return list;
    }

    /// <summary>某个条目的安装记录；没装过返回 null。</summary>
    public static MarketInstallRecord? ReadRecord(string id) =>
        string.IsNullOrWhiteSpace(id) ? null : Load(RecordPath(id));

    private static MarketInstallRecord? Load(string path)
    {
        try
        {
            return File.Exists(path)
                ? JsonSerializer.Deserialize<MarketInstallRecord>(File.ReadAllText(path), RecordJson)
                : null;
        }
        catch (Exception ex)
        {
            LogService.Warn($"读取安装记录失败（{Path.GetFileName(path)}）：{ex.Message}");
            return null;
        }
    }

    private static void WriteRecord(MarketInstallRecord record)
    {
        Directory.CreateDirectory(RecordDir);
        var path = RecordPath(record.Id);
        File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(record, RecordJson));
        File.Move(path + ".tmp", path, true);
    }

    private static void DeleteRecord(string id)
    {
        var path = RecordPath(id);
        if (File.Exists(path)) File.Delete(path);
    }

    /// <summary>文件名里不能用的字符和空白换成 '_'。</summary>
    private static string SafeName(string name) =>
        string.Concat(name.Select(ch => Path.GetInvalidFileNameChars().Contains(ch) || ch is '/' or '\\' || char.IsWhiteSpace(ch) ? '_' : ch));
}
