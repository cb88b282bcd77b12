/*
 * Scans the system environment, the launcher's drive, the game directory and its MOD folder, and
 * returns the results as a list of findings. It can then repair one finding at a time and build a
 * text report. ScanAsync gives each finding a fixed Id, and FixAsync picks its repair by that same
 * string, so the Id values in both methods must stay in step. Every repair first records files,
 * registry values or ACLs in the UltimateFixSession, or adds an irreversible note, and only then
 * makes its change. BuildReport reads the findings' Status and Result together with the session's
 * backup directory and notes.
 */
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Authentication;
using System.Security.Principal;
using System.Text;
using System.Text.Json;
using RalmeMex.Models.Config;
using RalmeMex.Models.Market;

namespace RalmeMex.Models.Service;

/// <summary>终极修复排查的范围，按页面上卡片的顺序排列。</summary>
public enum UltimateScope { System, LauncherDrive, Game, Mods }

/// <summary>
/// Only matters when NeedsFix is true. Ask findings carry an AskReason for the confirmation dialog.
/// Findings without a fix still get Auto, because Finding falls back to it.
/// </summary>
public enum UltimateFixPolicy { Auto, Ask }

/// <summary>
/// Stays None until a repair runs. BuildReport prints a result line only when the status is not
/// None.
/// </summary>
public enum UltimateFixStatus { None, Fixed, Failed, Skipped }

/// <summary>终极修复的一条排查结果，修复后带上处理状态。</summary>
public sealed class UltimateFinding
{
    /// <summary>
    /// FixAsync switches on this exact string, so renaming an Id here without renaming its case
    /// label sends that finding to the default branch, which fails.
    /// </summary>
    public string Id { get; init; } = string.Empty;
    public UltimateScope Scope { get; init; }
    public string Title { get; init; } = string.Empty;
    public string Detail { get; init; } = string.Empty;

    /// <summary>需要确认的修复在对话框里说明「这次修复会」做什么。</summary>
    public string AskReason { get; init; } = string.Empty;

    public DiagnosticLevel Level { get; init; }
    public bool NeedsFix { get; init; }
    public UltimateFixPolicy Policy { get; init; }
    public bool RestartsLauncher { get; init; }
    /// <summary>
    /// Status and Result are the only settable members, and FixAsync writes them after a scan.
    /// </summary>
    public UltimateFixStatus Status { get; set; }
    public string Result { get; set; } = string.Empty;

    /// <summary>修复要用的对象（变量名、目录）。</summary>
    internal string? Payload { get; init; }
}

/// <summary>
/// 终极修复：排查 C 盘系统环境、启动器所在盘和游戏目录（含 MOD 加载），
/// 修复前把要改的文件、注册表值和目录权限记进 <see cref="UltimateFixSession"/>。
/// </summary>
public static class UltimateFixService
{
    /// <summary>
    /// The clock check passes when the drift is at most 5 minutes in either direction: a 4-minute
    /// drift passes and a 6-minute drift warns.
    /// </summary>
    private static readonly TimeSpan ClockTolerance = TimeSpan.FromMinutes(5);
    /// <summary>
    /// The long suffix keeps the product at 2147483648 bytes (2 GiB); as int arithmetic it would
    /// overflow.
    /// </summary>
    private const long LowSpaceBytes = 2L * 1024 * 1024 * 1024;

    private static string HostsPath => Path.Combine(Environment.SystemDirectory, "drivers", "etc", "hosts");

    /// <summary>
    /// The checks run in page order: system, launcher drive, game, then mods. If the game path is
    /// empty or missing, the method returns early and no game-file or MOD findings are produced.
    /// </summary>
    public static async Task<List<UltimateFinding>> ScanAsync(AppSettings settings, IProgress<string> progress, CancellationToken ct)
    {
        var list = new List<UltimateFinding>();

        // ---------- C 盘系统环境 ----------
        progress.Report("正在检查 hosts 与 DNS…");
        // A line counts once even if it maps several server names.
        var overrides = ReadHosts().Count(IsServerOverride);
        list.Add(overrides == 0
            ? Finding("sys-hosts", UltimateScope.System, "hosts 文件", DiagnosticLevel.Pass, "没有把启动器服务器指到别处的记录。")
            : Finding("sys-hosts", UltimateScope.System, "hosts 文件", DiagnosticLevel.Warn,
                $"hosts 里有 {overrides} 行把启动器服务器指到了别的地址。", UltimateFixPolicy.Ask,
                $"备份 hosts 后删掉这 {overrides} 行（改系统文件，需要管理员权限）。"));

        var unresolved = await SystemDiagnosticService.UnresolvedHostsAsync(ct);
        list.Add(unresolved.Count == 0
            ? Finding("sys-dns", UltimateScope.System, "DNS 解析", DiagnosticLevel.Pass, "启动器服务器的域名都能解析。")
            : Finding("sys-dns", UltimateScope.System, "DNS 解析", DiagnosticLevel.Warn, "无法解析：" + string.Join("、", unresolved), UltimateFixPolicy.Auto));

        progress.Report("正在连接启动器服务器…");
        // A null status means no HTTP response came back; a null date only skips the clock check
        // and does not affect the certificate check below.
        var (status, date, error) = await SystemDiagnosticService.ProbeServerAsync(ct);
        if (date is null)
        {
            list.Add(Finding("sys-clock", UltimateScope.System, "系统时间", DiagnosticLevel.Info, "没能从服务器取到时间，跳过对时检查。"));
        }
        else
        {
            // The drift is positive when the local clock runs ahead. Duration() makes it absolute,
            // so a clock 10 minutes behind gives -600 s, fails the tolerance check, and reports
            // "-10" minutes.
            var drift = DateTimeOffset.UtcNow - date.Value;
            list.Add(drift.Duration() <= ClockTolerance
                ? Finding("sys-clock", UltimateScope.System, "系统时间", DiagnosticLevel.Pass, $"与服务器相差 {drift.TotalSeconds:F0} 秒。")
                : Finding("sys-clock", UltimateScope.System, "系统时间", DiagnosticLevel.Warn,
                    $"与服务器相差 {drift.TotalMinutes:F0} 分钟，登录和证书校验会失败。", UltimateFixPolicy.Ask,
                    "让 Windows 时间服务立即重新对时（w32tm /resync，需要管理员权限，不可撤销）。"));
        }

        // A certificate rejection is recognised only when there was no response and the exception,
        // or its inner exception, is an AuthenticationException.
        bool certRejected = status is null && (error is AuthenticationException || error?.InnerException is AuthenticationException);
        // With verification already off, a rejected certificate falls through to the Warn branch
        // with no fix.
        list.Add(certRejected && CertificatePolicy.VerifyEnabled
            ? Finding("sys-cert", UltimateScope.System, "HTTPS 证书校验", DiagnosticLevel.Fail,
                "已开启证书校验，但启动器服务器的证书没有通过。", UltimateFixPolicy.Ask,
                "关闭 HTTPS 证书校验，接受自签证书（会降低安全防护；先备份设置文件，可撤销）。")
            : Finding("sys-cert", UltimateScope.System, "HTTPS 证书校验",
                status is null ? DiagnosticLevel.Warn : DiagnosticLevel.Pass,
                status is null ? "连不上启动器服务器：" + error?.Message : $"服务器已连通（HTTP {(int)status}）。"));

        // This check fails only when a user proxy variable exists and cannot be reached. The
        // variable name goes into Payload, because the fix needs it after the scan.
        if (SystemDiagnosticService.UserProxyVariable() is { } variable && !await SystemDiagnosticService.CanConnectAsync(variable.Value, ct))
            list.Add(Finding("sys-env-proxy", UltimateScope.System, "代理环境变量", DiagnosticLevel.Fail,
                $"{variable.Name}={variable.Value}，但这个代理连不上，所有请求都会失败。", UltimateFixPolicy.Ask,
                $"删掉用户环境变量 {variable.Name}（注册表 HKCU\\Environment，先备份原值），然后重启启动器让改动生效。",
                restarts: true, payload: variable.Name));
        else
            list.Add(Finding("sys-env-proxy", UltimateScope.System, "代理环境变量", DiagnosticLevel.Pass, "没有失效的代理环境变量。"));

        // ---------- 启动器所在盘 ----------
        progress.Report("正在检查启动器所在盘…");
        var launcherDir = AppContext.BaseDirectory;
        // The free-space check uses the volume that holds the launcher's base directory, not
        // necessarily C:.
        var drive = new DriveInfo(Path.GetPathRoot(launcherDir)!);
        list.Add(drive.AvailableFreeSpace >= LowSpaceBytes
            ? Finding("launcher-space", UltimateScope.LauncherDrive, "剩余空间", DiagnosticLevel.Pass, $"{drive.Name} 剩余 {Gb(drive.AvailableFreeSpace)}。")
            : Finding("launcher-space", UltimateScope.LauncherDrive, "剩余空间", DiagnosticLevel.Warn,
                $"{drive.Name} 只剩 {Gb(drive.AvailableFreeSpace)}，更新包和备份可能写不下，请清理这个盘。"));
        list.Add(WriteFinding("launcher-write", UltimateScope.LauncherDrive, "启动器目录写入", launcherDir));

        // A missing settings file counts as not broken. Only a JSON parse error marks it broken;
        // I/O errors propagate out of the scan.
        bool settingsBroken = false;
        if (File.Exists(AppSettings.FilePath))
        {
            // The parsed document is disposed of at once, because only whether it parses matters.
            try { using var _ = JsonDocument.Parse(await File.ReadAllTextAsync(AppSettings.FilePath, ct)); }
            catch (JsonException) { settingsBroken = true; }
        }
        list.Add(settingsBroken
            ? Finding("launcher-settings", UltimateScope.LauncherDrive, "设置文件", DiagnosticLevel.Fail,
                "设置文件损坏，启动器正在用默认设置，改什么都存不住。", UltimateFixPolicy.Auto)
            : Finding("launcher-settings", UltimateScope.LauncherDrive, "设置文件", DiagnosticLevel.Pass, "设置文件可以正常读取。"));

        // ---------- 游戏目录（含 MOD 加载） ----------
        progress.Report("正在检查游戏目录…");
        var root = settings.GameInstallPath;
        // Returning here is needed because every later check reads files under root.
        if (string.IsNullOrWhiteSpace(root) || !Directory.Exists(root))
        {
            list.Add(Finding("game-path", UltimateScope.Game, "游戏目录", DiagnosticLevel.Fail,
                string.IsNullOrWhiteSpace(root) ? "还没有选择游戏目录，请到设置里选择。" : $"游戏目录不存在：{root}，请到设置里重新选择。"));
            return list;
        }

        list.Add(Finding("game-path", UltimateScope.Game, "游戏目录", DiagnosticLevel.Pass, root));

        var inspect = GameFileRepairService.Inspect(root);
        list.Add(inspect.Healthy
            ? Finding("game-files", UltimateScope.Game, "关键文件", DiagnosticLevel.Pass, GameFileRepairService.Describe(inspect))
            : Finding("game-files", UltimateScope.Game, "关键文件", DiagnosticLevel.Fail, "缺少 " + string.Join("、", inspect.Missing) + "。", UltimateFixPolicy.Auto));

        try
        {
            var info = await GameInstallationReader.ReadAsync(root, ct);
            // This passes only when both the region and the version match the values stored in the
            // settings.
            list.Add(info.Region == settings.Region && GameInstallationReader.IsSameVersion(info.Version, settings.GameVersion)
                ? Finding("game-version", UltimateScope.Game, "区服与版本", DiagnosticLevel.Pass, $"{info.Region} {info.Version}")
                : Finding("game-version", UltimateScope.Game, "区服与版本", DiagnosticLevel.Warn,
                    $"设置里记录的是 {settings.Region} {settings.GameVersion ?? "未知"}，目录里实际是 {info.Region} {info.Version}。", UltimateFixPolicy.Auto));
        }
        catch (GameInstallationDetectionException ex)
        {
            // A detection failure has no automatic fix; the user is sent to the update page.
            list.Add(Finding("game-version", UltimateScope.Game, "区服与版本", DiagnosticLevel.Fail,
                Lang.GameInstallationIssueMessage(ex.Issue) + " 请到游戏更新页重新下载。"));
        }

        list.Add(WriteFinding("game-write", UltimateScope.Game, "游戏目录写入", root));

        progress.Report("正在检查 MOD 加载…");
        var probes = MarketInstallerKeys.LoaderProbeFiles.Where(f => File.Exists(Path.Combine(root, f))).ToList();
        // No loader files at all and a complete set are both Info. Only a partial set warns: with
        // 3 probe files and 1 present, the 2 missing names are listed. This warning carries no fix
        // policy.
        list.Add(probes.Count == 0 || probes.Count == MarketInstallerKeys.LoaderProbeFiles.Length
            ? Finding("mod-loader", UltimateScope.Mods, "MOD 加载器", DiagnosticLevel.Info,
                probes.Count == 0 ? "游戏目录里没有加载器文件。" : "加载器文件齐全。")
            : Finding("mod-loader", UltimateScope.Mods, "MOD 加载器", DiagnosticLevel.Warn,
                "加载器只装了一半（缺 " + string.Join("、", MarketInstallerKeys.LoaderProbeFiles.Except(probes)) + "），MOD 不会加载；请到插件市场重新安装加载器。"));

        var nested = NestedMods(root);
        list.Add(nested.Count == 0
            ? Finding("mod-nested", UltimateScope.Mods, "MOD 目录结构", DiagnosticLevel.Pass, "没有多套一层文件夹的 MOD。")
            : Finding("mod-nested", UltimateScope.Mods, "MOD 目录结构", DiagnosticLevel.Warn,
                $"{nested.Count} 个 MOD 多套了一层文件夹，加载器读不到：" + string.Join("、", nested.Select(Path.GetFileName)), UltimateFixPolicy.Auto));
        return list;
    }

    public static bool GameRunning(AppSettings settings)
    {
        // The process handle is disposed of immediately; only whether one exists is reported.
        using var process = GameLauncherService.GetRunningProcess(settings.Region);
        return process is not null;
    }

    /// <summary>执行一条修复，结果写回 finding 的 Status 与 Result。</summary>
    public static async Task FixAsync(UltimateFinding finding, UltimateFixSession session, AppSettings settings, CancellationToken ct)
    {
        // Any failure marks the finding Failed instead of throwing. Only cancellation that comes
        // from ct is rethrown.
        try
        {
            // An unset game path becomes an empty string, so the game cases fail on their own
            // calls instead of on a null.
            var root = settings.GameInstallPath ?? string.Empty;
            string result;
            switch (finding.Id)
            {
                case "sys-hosts":
                {
                    // The lines are read before the backup and the rewrite, so the removed count
                    // below is taken from the original content.
                    var lines = ReadHosts();
                    session.BackupFile(HostsPath);
                    await File.WriteAllLinesAsync(HostsPath, lines.Where(l => !IsServerOverride(l)), ct);
                    result = $"已删掉 {lines.Count(IsServerOverride)} 行，原文件已备份。";
                    break;
                }
                case "sys-dns":
                {
                    var flush = SystemDiagnosticService.FlushDns();
                    // A failed flush becomes an exception, which the outer catch records as
                    // Failed.
                    if (!flush.Success) throw new InvalidOperationException(flush.Message);
                    session.Note("DNS 刷新：清空的是系统缓存，不需要也不能还原。");
                    result = flush.Message;
                    break;
                }
                case "sys-clock":
                {
                    using var process = Process.Start(new ProcessStartInfo("w32tm", "/resync") { CreateNoWindow = true, UseShellExecute = false, RedirectStandardOutput = true })!;
                    // Standard output is read to the end before waiting for exit, so a full output
                    // pipe cannot stall the child process. On a non-zero exit code, that output
                    // becomes the failure message.
                    var output = await process.StandardOutput.ReadToEndAsync(ct);
                    await process.WaitForExitAsync(ct);
                    if (process.ExitCode != 0) throw new InvalidOperationException(output.Trim());
                    session.Note("系统对时：系统时间已与时间服务器同步，不会还原。");
                    result = "已重新对时。";
                    break;
                }
                case "sys-cert":
                    // The settings file is backed up first, so turning verification off can be
                    // undone. Both the global policy and the in-memory settings object are
                    // updated.
                    session.BackupFile(AppSettings.FilePath);
                    CertificatePolicy.Set(false);
                    settings.VerifyServerCertificate = false;
                    result = "已关闭 HTTPS 证书校验，可在环境自检里重新开启。";
                    break;
                case "sys-env-proxy":
                {
                    // Only the proxy finding built in ScanAsync sets Payload, so this case relies
                    // on that finding.
                    var name = finding.Payload!;
                    session.BackupEnvironment(name, Environment.GetEnvironmentVariable(name, EnvironmentVariableTarget.User));
                    Environment.SetEnvironmentVariable(name, null, EnvironmentVariableTarget.User);
                    // 新进程继承本进程的环境块，这里也删掉，重启后的启动器才不再带着它。
                    Environment.SetEnvironmentVariable(name, null);
                    // The status is written here because Environment.Exit below ends the process
                    // before the common assignment after the switch.
                    finding.Status = UltimateFixStatus.Fixed;
                    finding.Result = $"已删除 {name}，正在重启启动器。";
                    // 先释放单实例锁，重启的启动器才不会被当成第二个实例而自行退出。
                    App.ReleaseSingleInstanceForUpdate();
                    Process.Start(new ProcessStartInfo(AppLinks.ExecutablePath) { UseShellExecute = false });
                    Environment.Exit(0);
                    // The case still needs a jump statement to end it, even though the process has
                    // already exited.
                    return;
                }
                case "launcher-write":
                    result = GrantModify(AppContext.BaseDirectory, session);
                    break;
                case "game-write":
                    result = GrantModify(root, session);
                    break;
                case "launcher-settings":
                    // The corrupt file is kept in the session backup before it is overwritten.
                    session.BackupFile(AppSettings.FilePath);
                    // 读不出来时 Load 给默认值，Update 再把它写回，损坏的文件就被替换了。
                    AppSettings.Update(_ => { });
                    result = "损坏的设置文件已备份，并重建为默认设置。";
                    break;
                case "game-files":
                {
                    // If files are still missing after the repair, the result is Failed, but any
                    // files that were restored stay restored and are noted as irreversible.
                    var report = await GameFileRepairService.RepairAsync(root, ct);
                    if (report.Restored.Count > 0)
                        session.Note("补回的缺失文件：" + string.Join("、", report.Restored) + " 是从本地备份复制回来的，不会还原。");
                    if (!report.Healthy) throw new InvalidOperationException(GameFileRepairService.Describe(report));
                    result = GameFileRepairService.Describe(report);
                    break;
                }
                case "game-version":
                {
                    // The installation is read again instead of reusing the scan result, because
                    // the directory may have changed since the scan.
                    var info = await GameInstallationReader.ReadAsync(root, ct);
                    session.BackupFile(AppSettings.FilePath);
                    result = SystemDiagnosticService.RecordInstalled(settings, info);
                    break;
                }
                case "mod-nested":
                {
                    // The nested list is worked out again at fix time, so only folders that still
                    // match are flattened.
                    var moved = NestedMods(root);
                    foreach (var dir in moved) Flatten(dir);
                    session.Note("MOD 拍平：" + string.Join("、", moved.Select(Path.GetFileName)) + " 的内容上移了一层，不会还原。");
                    result = $"已拍平 {moved.Count} 个 MOD。";
                    break;
                }
                default:
                    // Findings that had no fix offered, such as launcher-space or mod-loader, end
                    // up here and are marked Failed.
                    throw new InvalidOperationException("这一项没有可执行的修复。");
            }

            finding.Status = UltimateFixStatus.Fixed;
            finding.Result = result;
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            throw;
        }
        catch (Exception ex)
        {
            finding.Status = UltimateFixStatus.Failed;
            finding.Result = ex.Message;
            LogService.Warn($"终极修复 {finding.Id} 失败：{ex.Message}");
        }
    }

    public static string BuildReport(List<UltimateFinding> findings, UltimateFixSession? session)
    {
        var sb = new StringBuilder();
        sb.AppendLine($"终极修复报告 {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
        // Groups are sorted by enum value (System, LauncherDrive, Game, Mods), and each group
        // keeps the scan order.
        foreach (var group in findings.GroupBy(f => f.Scope).OrderBy(g => g.Key))
        {
            sb.AppendLine().AppendLine($"[{ScopeName(group.Key)}]");
            foreach (var f in group)
            {
                sb.AppendLine($"- [{f.Level}] {f.Title}：{f.Detail}");
                if (f.Status != UltimateFixStatus.None) sb.AppendLine($"  {StatusName(f.Status)}：{f.Result}");
            }
        }

        // Without a session, neither the backup directory nor the irreversible notes are listed.
        if (session is not null)
        {
            sb.AppendLine().AppendLine("备份目录：" + session.BackupDir);
            foreach (var note in session.Notes()) sb.AppendLine("不可撤销 · " + note);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Any value outside the four cases falls back to the enum's own name.
    /// </summary>
    public static string ScopeName(UltimateScope scope) => scope switch
    {
        UltimateScope.System => "C 盘系统环境",
        UltimateScope.LauncherDrive => "启动器所在盘",
        UltimateScope.Game => "游戏目录",
        UltimateScope.Mods => "MOD 加载",
        _ => scope.ToString(),
    };

    /// <summary>
    /// None, and any unlisted value, shows as unhandled.
    /// </summary>
    public static string StatusName(UltimateFixStatus status) => status switch
    {
        UltimateFixStatus.Fixed => "已修复",
        UltimateFixStatus.Failed => "修复失败",
        UltimateFixStatus.Skipped => "已跳过",
        _ => "未处理",
    };

    /// <summary>
    /// NeedsFix is true exactly when a policy is passed, so a finding without one can never be
    /// marked as fixable.
    /// </summary>
    private static UltimateFinding Finding(string id, UltimateScope scope, string title, DiagnosticLevel level, string detail,
        UltimateFixPolicy? fix = null, string askReason = "", bool restarts = false, string? payload = null) =>
        new()
        {
            Id = id, Scope = scope, Title = title, Level = level, Detail = detail,
            NeedsFix = fix is not null, Policy = fix ?? UltimateFixPolicy.Auto, AskReason = askReason,
            RestartsLauncher = restarts, Payload = payload,
        };

    private static UltimateFinding WriteFinding(string id, UltimateScope scope, string title, string dir)
    {
        // WriteProbe returns null on success and an error message otherwise; a denial produces the
        // Ask fix that grants permissions.
        var error = SystemDiagnosticService.WriteProbe(dir);
        return error is null
            ? Finding(id, scope, title, DiagnosticLevel.Pass, "可以写入 " + dir)
            : Finding(id, scope, title, DiagnosticLevel.Fail, $"写入 {dir} 被拒绝：{error}", UltimateFixPolicy.Ask,
                "给当前用户加上这个目录的修改权限（先备份原权限，可撤销；需要管理员权限）。");
    }

    /// <summary>
    /// The value is shown in GiB to one decimal place; 1610612736 bytes prints as "1.5 GB".
    /// </summary>
    private static string Gb(long bytes) => $"{bytes / 1024.0 / 1024 / 1024:F1} GB";

    /// <summary>
    /// A missing hosts file reads as no lines, so the scan reports it as clean.
    /// </summary>
    private static List<string> ReadHosts() => File.Exists(HostsPath) ? File.ReadAllLines(HostsPath).ToList() : [];

    /// <summary>hosts 里把启动器服务器域名映射到某个地址的有效行。</summary>
    private static bool IsServerOverride(string line)
    {
        var text = line.Split('#')[0];
        var parts = text.Split([' ', '\t'], StringSplitOptions.RemoveEmptyEntries);
        return parts.Skip(1).Any(h => SystemDiagnosticService.ServerHosts.Contains(h, StringComparer.OrdinalIgnoreCase));
    }

    /// <summary>给当前用户加上目录（含子项）的修改权限，原权限先记进会话。</summary>
    private static string GrantModify(string dir, UltimateFixSession session)
    {
        // The original ACL is saved before any change, so the grant can be reverted from the
        // session.
        session.BackupAcl(dir);
        var info = new DirectoryInfo(dir);
        var security = info.GetAccessControl();
        // ContainerInherit, ObjectInherit and no propagation flags apply the rule to the directory
        // itself and to all its subfolders and files.
        security.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User!, FileSystemRights.Modify,
            InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
        info.SetAccessControl(security);
        // A second write probe confirms the grant worked. If it still fails, the ACL change stays
        // in place, recorded in the backup, and the finding is marked Failed.
        var error = SystemDiagnosticService.WriteProbe(dir);
        if (error is not null) throw new UnauthorizedAccessException(error);
        return "已加上当前用户的修改权限，原权限已备份。";
    }

    /// <summary>
    /// Mods 下多套了一层的 MOD：本层没有文件、只有一个子文件夹，而 .ini 在那个子文件夹里。
    /// </summary>
    private static List<string> NestedMods(string root)
    {
        var mods = Path.Combine(root, MarketInstallerKeys.ModsRoot);
        if (!Directory.Exists(mods)) return [];
        // For example, Mods/A with no files and a single A/A folder holding x.ini counts as
        // nested. It does not count if A has any file, two subfolders, or the .ini sits one level
        // deeper.
        return Directory.EnumerateDirectories(mods)
            .Where(d => !Directory.EnumerateFiles(d).Any()
                        && Directory.GetDirectories(d) is [var inner]
                        && Directory.EnumerateFiles(inner, "*.ini").Any())
            .ToList();
    }

    /// <summary>把唯一的子文件夹里的内容上移一层，再删掉空的子文件夹。</summary>
    private static void Flatten(string dir)
    {
        // 先改成临时名，子项里有与它同名的文件夹时也不会冲突。
        var inner = Directory.GetDirectories(dir)[0];
        // The temporary name is unique inside dir, so it cannot match the inner folder's name or
        // anything inside it.
        var temp = Path.Combine(dir, ".flatten-" + Guid.NewGuid().ToString("N"));
        Directory.Move(inner, temp);
        // The entries are copied into a list before moving, so the enumeration never sees a folder
        // that is changing. The caller has already required dir to have no files of its own, so
        // after the rename the moved items cannot collide with anything.
        foreach (var entry in Directory.EnumerateFileSystemEntries(temp).ToList())
        {
            var target = Path.Combine(dir, Path.GetFileName(entry));
            if (Directory.Exists(entry)) Directory.Move(entry, target);
            else File.Move(entry, target);
        }

        // This is a non-recursive delete, so it succeeds only once every entry has been moved out.
        Directory.Delete(temp);
    }
}
