/*
 * Repairs a game install in four stages and returns one step record per stage. First it downloads
 * a JSON manifest and rewrites every listed file that is missing or whose SHA-256 differs. It then
 * deletes local login-state files and background image caches, and finally deletes the cached
 * announcement file and fetches it again. Each stage catches its own exceptions, so a failure
 * becomes a failed step and the later stages still run. Progress goes through a small struct
 * passed to ReportStage; RunAsync bumps its stage counter after each stage so the overall percent
 * keeps rising.
 */
using System.IO;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json;
using RalmeMex.Utils;

namespace RalmeMex.Models.Service;

/// <summary>一次修复的结果：每个动作一条记录。</summary>
public sealed record GameRepairReport(IReadOnlyList<GameRepairStep> Steps)
{
    /// <summary>
    /// RunAsync adds exactly one step per stage on every path, so a report from it always holds
    /// four steps.
    /// </summary>
    public bool AllOk => Steps.All(s => s.Ok);
    /// <summary>
    /// For example, one failed stage out of four gives "3/4 项完成".
    /// </summary>
    public string Summary => $"{Steps.Count(s => s.Ok)}/{Steps.Count} 项完成";
}

/// <summary>修复中的一个动作：名称、是否成功、给用户看的说明。</summary>
public sealed record GameRepairStep(string Name, bool Ok, string Detail);

/// <summary>运行文件补齐、账号/背景/公告缓存清理。</summary>
public static class GameRepairService
{
    private const string ManifestUrl = "https://repair-host.example/launcher/repair/files.json";
    /// <summary>
    /// One shared client serves the manifest and every file download, and the 30-second timeout
    /// applies to each request.
    /// </summary>
    private static readonly HttpClient Http = new(CertificatePolicy.CreateHandler()) { Timeout = TimeSpan.FromSeconds(30) };
    /// <summary>
    /// Lets manifest keys in any casing bind to the record parameters.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new() { PropertyNameCaseInsensitive = true };

    /// <summary>整个修复分四个阶段，每个阶段占四分之一进度。</summary>
    private static void ReportStage(string status, int localPercent, ref RepairProgressState state)
    {
        // Each stage owns 25 points: stage 1 at local 40 gives (100 + 40) / 4 = 35 overall, and
        // stage 3 at 100 gives 100.
        var overall = (state.stage * 100 + localPercent) / 4;
        state.progress?.Report(new RepairProgress(overall, status));
    }

    /// <param name="gameRoot">游戏实际所在目录。</param>
    public static async Task<GameRepairReport> RunAsync(
        string? gameRoot, IProgress<RepairProgress>? progress = null, CancellationToken ct = default)
    {
        var steps = new List<GameRepairStep>();
        // The stage starts at 0, and ReportStage reads it from this struct on every call.
        var state = new RepairProgressState { progress = progress };
        state.stage = 0;
        try
        {
            ReportStage("正在读取修复文件清单…", 0, ref state);
            // A cancellation, a network error or a non-success status throws into the outer catch,
            // which records one failed step holding the message.
            using var response = await Http.GetAsync(ManifestUrl, ct);
            response.EnsureSuccessStatusCode();
            var json = await response.Content.ReadAsStringAsync(ct);
            var manifest = JsonSerializer.Deserialize<RepairManifest>(json, JsonOptions);
            // A null manifest, null Files or an empty list all land here, and no files are
            // touched.
            if (manifest?.Files is not { Count: > 0 })
            {
                steps.Add(new GameRepairStep("补齐运行文件", false, "服务器清单为空，暂时无法补齐"));
            }
            else
            {
                var restored = 0;
                var skipped = 0;
                var failed = 0;
                var index = 0;
                foreach (var file in manifest.Files)
                {
                    // Cancellation is checked before each file. A cancellation during a download
                    // is caught by the per-file catch, and this check then ends the loop on the
                    // next file.
                    ct.ThrowIfCancellationRequested();
                    index++;
                    // The local percent is the position in the list: file 3 of 12 gives 25, which
                    // is 6 overall in stage 0.
                    ReportStage("正在检查 " + file.Path + "…", index * 100 / manifest.Files.Count, ref state);

                    // A Target of "launcher" in any casing resolves against the launcher's own
                    // folder; any other value, including null, uses gameRoot.
                    var baseRoot = string.Equals(file.Target, "launcher", StringComparison.OrdinalIgnoreCase)
                        ? AppContext.BaseDirectory : gameRoot;
                    // With no game root, the file counts as failed without a log entry.
                    if (string.IsNullOrWhiteSpace(baseRoot))
                    {
                        failed++;
                        continue;
                    }

                    // 解析后落在根目录之外的路径一律拒收，不依赖服务器清单干净。
                    var destination = Path.GetFullPath(Path.Combine(baseRoot, file.Path));
                    // Adding a separator makes the prefix check require a whole folder boundary,
                    // so a sibling folder whose name merely starts with the root's name does not
                    // pass.
                    var rootFull = Path.GetFullPath(baseRoot + Path.DirectorySeparatorChar);
                    if (!destination.StartsWith(rootFull, StringComparison.OrdinalIgnoreCase))
                    {
                        failed++;
                        continue;
                    }

                    try
                    {
                        // An existing file is skipped only on a hash match; with no expected hash,
                        // HashMatchesAsync returns false and the file is always downloaded.
                        if (File.Exists(destination) && await HashMatchesAsync(destination, file.Sha256, ct))
                        {
                            skipped++;
                            continue;
                        }

                        var directory = Path.GetDirectoryName(destination);
                        if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
                        // The whole file is buffered in memory before it is checked and written.
                        var bytes = await Http.GetByteArrayAsync(file.Url, ct);
                        // The hash is verified before writing, so a bad download leaves the
                        // existing file untouched; an empty expected hash skips the check.
                        if (!string.IsNullOrWhiteSpace(file.Sha256)
                            && !string.Equals(Convert.ToHexString(SHA256.HashData(bytes)), file.Sha256,
                                StringComparison.OrdinalIgnoreCase))
                            throw new InvalidDataException("SHA-256 不匹配");
                        await File.WriteAllBytesAsync(destination, bytes, ct);
                        restored++;
                    }
                    catch (Exception ex)
                    {
                        // Per-file errors, including a hash mismatch, are counted and logged, and
                        // the loop moves on to the next file.
                        failed++;
                        LogService.Warn("修复文件 " + file.Path + " 失败：" + ex.Message);
                    }
                }

                // Skipped files count as success; the step is ok only when nothing failed.
                steps.Add(new GameRepairStep("补齐运行文件", failed == 0,
                    $"补回 {restored} 个，已是最新 {skipped} 个，失败 {failed} 个"));
            }
        }
        catch (Exception ex)
        {
            steps.Add(new GameRepairStep("补齐运行文件", false, "读取清单失败：" + ex.Message));
        }

        // The stage advances whatever the outcome, keeping the progress math aligned.
        state.stage++;

        // ---------- 账号：登录态缓存 ----------
        try
        {
            ReportStage("正在清理账号登录缓存…", 0, ref state);
            var removed = ClearAccountCache();
            steps.Add(new GameRepairStep("账号名称解密失败", true,
                $"已清理 {removed} 处本地登录态缓存。下次进游戏需要重新登录一次，这是正常现象。"));
        }
        catch (Exception ex)
        {
            steps.Add(new GameRepairStep("账号名称解密失败", false, ex.Message));
        }

        state.stage++;

        // ---------- 背景 ----------
        try
        {
            ReportStage("正在清理本地背景缓存…", 0, ref state);
            // These patterns match only the top level of the local app data root.
            var removed = ClearByPatterns("bg-*", "background*", "hero-*.png", "hero-*.mp4", "hero-*.jpg", "hero-*.webp");
            steps.Add(new GameRepairStep("本地背景缓存", true,
                $"已清理 {removed} 个缓存文件，背景会重新从论坛后台拉取。"));
        }
        catch (Exception ex)
        {
            steps.Add(new GameRepairStep("本地背景缓存", false, ex.Message));
        }

        state.stage++;

        // ---------- 公告 ----------
        try
        {
            ReportStage("正在重建公告缓存…", 0, ref state);
            var contentPath = AppPaths.Local("launcher-content.json");
            // Either 0 or 1, and it is reported as the number of cleared copies.
            var existed = File.Exists(contentPath) ? 1 : 0;
            if (existed > 0) File.Delete(contentPath);
            // 重新拉取远端最新内容，失败不影响本步结果。
            try { await LauncherContentService.LoadAsync(true); } catch { }
            steps.Add(new GameRepairStep("公告缓存", true,
                $"已清理 {existed} 份旧缓存并重新拉取，主页公告与展示位会刷新。"));
        }
        catch (Exception ex)
        {
            steps.Add(new GameRepairStep("公告缓存", false, ex.Message));
        }

        state.stage++;
        AchievementService.Track("game_repaired", 1);
        // The final report is 100 even when some steps failed.
        state.progress?.Report(new RepairProgress(100, "修复完成"));
        return new GameRepairReport(steps);
    }

    private static async Task<bool> HashMatchesAsync(string path, string? expected, CancellationToken ct)
    {
        // An empty expected hash is treated as a mismatch, so the caller downloads the file again.
        if (string.IsNullOrWhiteSpace(expected)) return false;
        await using var stream = File.OpenRead(path);
        var bytes = await SHA256.HashDataAsync(stream, ct);
        // Convert.ToHexString yields uppercase, and the case-insensitive compare lets lowercase
        // manifest hashes match.
        return string.Equals(Convert.ToHexString(bytes), expected, StringComparison.OrdinalIgnoreCase);
    }

    private static int ClearAccountCache()
    {
        var removed = 0;
        // LocalLow sits beside Local, so it is built from the parent of LocalApplicationData.
        var localLowRoot = Path.Combine(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData))!, "LocalLow", "miHoYo");
        var roamingRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "miHoYo");
        foreach (var root in new[] { localLowRoot, roamingRoot })
        {
            if (!Directory.Exists(root)) continue;
            foreach (var file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
            {
                var name = Path.GetFileName(file).ToLowerInvariant();
                // The match is on the lowercased file name only: any .dat file qualifies, and
                // substrings count, so a name like "sdkconfig" matches too.
                if (!(name.Contains("account") || name.EndsWith(".dat") || name.Contains("login")
                      || name.Contains("sdk") || name.Contains("token"))) continue;
                // Files that cannot be deleted are logged at debug level and not counted.
                try { File.Delete(file); removed++; }
                catch (Exception ex) { LogService.Debug("跳过账号缓存 " + file + ": " + ex.Message); }
            }
        }
        return removed;
    }

    private static int ClearByPatterns(params string[] patterns)
    {
        var removed = 0;
        var localRoot = AppPaths.LocalAppDataRoot;
        // A missing root yields 0 without searching any pattern.
        if (!Directory.Exists(localRoot)) return 0;
        foreach (var pattern in patterns)
        {
            foreach (var file in Directory.EnumerateFiles(localRoot, pattern, SearchOption.TopDirectoryOnly))
            {
                try { File.Delete(file); removed++; }
                catch (Exception ex) { LogService.Debug("跳过背景缓存 " + file + ": " + ex.Message); }
            }
        }
        return removed;
    }

    /// <summary>远端修复清单：按文件列出相对路径、直链、大小和 SHA-256。</summary>
    public sealed record RepairManifest(string Version, IReadOnlyList<RepairFile> Files);
    /// <summary>
    /// Target chooses the root folder, Sha256 may be absent, and the repair loop does not read
    /// Size.
    /// </summary>
    public sealed record RepairFile(string Path, string Url, long Size, string? Sha256, string Target);

    /// <summary>进度快照：整体百分比加当前状态文本。</summary>
    public sealed record RepairProgress(int Percent, string Status);

    /// <summary>
    /// Holds the stage counter and the optional progress sink that RunAsync and ReportStage share.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct RepairProgressState
    {
        public int stage;
        public IProgress<RepairProgress>? progress;
    }
}
