/*
 * Checks a game root for the required DLLs and for at least one of two entry executables, and can
 * copy missing files back from backup folders under that root. Inspect only reads the disk and
 * builds a Report. RepairAsync runs Inspect first, looks up each missing name through FindLocally,
 * and copies the match into the root. Describe turns any Report into one sentence for the UI.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RalmeMex.Models.Service;

/// <summary>
/// 启动前的关键文件自检与补救。
///
/// 启动那一刻缺失的关键文件，只尝试从本地的替换前备份
/// （.nahida/quarantine 或 .nahida/backup 里有同名文件）补回；
/// 补不回的文件原样报告给调用方。
/// </summary>
public static class GameFileRepairService
{
    /// <summary>
    /// Each name is checked as a plain file directly under the game root, and RepairAsync restores
    /// it under the same name.
    /// </summary>
    private static readonly string[] CriticalFiles =
    [
        "play_pc_sdk.dll",
        "UnityPlayer.dll",
    ];

    private static readonly string[] EntryExes = ["GenshinImpact.exe", "YuanShen.exe"];

    /// <summary>单个文件的查找记录。</summary>
    public sealed record Finding(string FileName, string[] SearchedFrom);

    /// <summary>检查结果。</summary>
    public sealed record Report(
        bool Healthy,
        IReadOnlyList<string> Missing,
        IReadOnlyList<string> Restored,
        IReadOnlyList<string> Unrecoverable);

    /// <summary>只检查，不联网、不写盘。</summary>
    public static Report Inspect(string? gameRoot)
    {
        var missing = new List<string>();
        // A blank or nonexistent root leaves the list empty, so the report comes back Healthy.
        if (!string.IsNullOrWhiteSpace(gameRoot) && Directory.Exists(gameRoot))
        {
            foreach (var name in CriticalFiles)
                if (!File.Exists(Path.Combine(gameRoot, name)))
                    missing.Add(name);

            // Only one of the two executables has to exist. When neither does, a single combined
            // entry containing a slash is recorded, and RepairAsync never tries to restore it.
            bool anyEntry = EntryExes.Any(n => File.Exists(Path.Combine(gameRoot, n)));
            if (!anyEntry)
                missing.Add("GenshinImpact.exe / YuanShen.exe");
        }

        // Before any repair, every missing file also counts as unrecoverable and nothing counts as
        // restored.
        return new Report(missing.Count == 0, missing, [], missing);
    }

    /// <summary>
    /// 从本地备份恢复缺失的关键文件；找不到备份或复制失败的文件记入 Unrecoverable。
    /// </summary>
    public static async System.Threading.Tasks.Task<Report> RepairAsync(string? gameRoot,
        System.Threading.CancellationToken ct = default)
    {
        var before = Inspect(gameRoot);
        if (before.Healthy) return before;

        var restored = new List<string>();
        var unrecoverable = new List<string>();
        foreach (var rel in before.Missing)
        {
            ct.ThrowIfCancellationRequested();
            // 入口 exe 二选一这类组合条目无法按单个文件名补回
            if (rel.Contains('/'))
            {
                unrecoverable.Add(rel);
                continue;
            }

            // The null-forgiving gameRoot! holds here because Missing can only be non-empty when
            // Inspect found the root directory.
            string? source = FindLocally(gameRoot!, rel);
            if (source is null)
            {
                unrecoverable.Add(rel);
                continue;
            }

            try
            {
                // With overwrite set, a file that reappeared after Inspect is replaced instead of
                // making the copy throw.
                File.Copy(source, Path.Combine(gameRoot!, rel), overwrite: true);
                restored.Add(rel);
                LogService.Info($"关键文件已补回：{rel}（来源 {source}）");
            }
            catch (Exception ex)
            {
                LogService.Warn($"补回 {rel} 失败：{ex.Message}");
                unrecoverable.Add(rel);
            }
            // Hands control back between files, so the caller's context is not held for the whole
            // loop.
            await System.Threading.Tasks.Task.Yield();
        }

        // Healthy depends only on Unrecoverable, while Missing keeps the state before repair. For
        // example, two missing with one restored gives Healthy false, one Restored and one
        // Unrecoverable.
        return new Report(unrecoverable.Count == 0, before.Missing, restored, unrecoverable);
    }

    /// <summary>在备份目录里按文件名找一份可用副本；返回 null 表示没有。</summary>
    private static string? FindLocally(string gameRoot, string fileName)
    {
        // Quarantine is searched before backup, including subfolders, and the first match wins.
        // With several copies, the one picked depends on enumeration order.
        var roots = new List<string>
        {
            Path.Combine(gameRoot, ".nahida", "quarantine"),
            Path.Combine(gameRoot, ".nahida", "backup"),
        };

        foreach (var root in roots)
        {
            if (!Directory.Exists(root)) continue;
            try
            {
                var hit = Directory.EnumerateFiles(root, fileName, SearchOption.AllDirectories)
                    .FirstOrDefault();
                if (hit is not null) return hit;
            }
            catch (Exception ex)
            {
                // An enumeration error in one root is only logged, and the next root is still
                // tried.
                LogService.Debug($"在 {root} 里找 {fileName} 失败：{ex.Message}");
            }
        }

        return null;
    }

    /// <summary>给 UI 一句话级别的结论。</summary>
    public static string Describe(Report report)
    {
        if (report.Healthy) return "关键文件齐全。";
        // Once anything was restored, the message names only the restored files, even if others
        // stayed unrecoverable.
        if (report.Restored.Count > 0)
            return "已从本地备份补回：" + string.Join("、", report.Restored) + "。";

        return report.Missing.Count == 0
            ? "关键文件齐全。"
            : "缺少 " + string.Join("、", report.Missing) + "。本地没有备份，需要重新安装客户端或做一次云端回退。";
    }
}
