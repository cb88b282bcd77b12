/*
 * Runs a headless self-test of the system diagnostics when the process starts with a flag, writes
 * a PASS/FAIL text report to the temp folder, and returns an exit code. Run loads settings, takes
 * the expected item list from the service, and collects the live results through a callback on a
 * background thread. It compares the two by count, Id set and field content, probes two fix
 * requests, and checks that each group is non-empty. Check is the one place that records a result
 * line and raises the shared failure counter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RalmeMex.Models.Config;

namespace RalmeMex.Models.Service;

/// <summary>
/// 系统诊断的无头自检（<c>--diag-selftest</c>）。
///
/// 目的是把"检查项清单"烤到一份真实产物上:清单里有几项、分几组、哪几项带修复入口、
/// 跑一遍实际会得到什么结论,报告写进 <c>%TEMP%\nahida-diag-selftest.txt</c>,供 UI 测试
/// 对照——页面上展示的就是这份结果,而不是代码里的几行字面量。
///
/// 只核对结构与可用性,不核对个人电脑上具体会查出什么(那是机器状态,不稳定)。
/// 不碰 WinUI,不弹窗,跑完返回退出码。
/// </summary>
internal static class DiagnosticSelfTest
{
    /// <summary>
    /// Compared case-insensitively against every command-line argument, so any casing of the flag
    /// triggers the self-test.
    /// </summary>
    private const string Argument = "--diag-selftest";

    /// <summary>本次启动是否带了自检参数。</summary>
    public static bool IsRequested() =>
        Environment.GetCommandLineArgs()
            .Any(a => string.Equals(a, Argument, StringComparison.OrdinalIgnoreCase));

    /// <summary>执行全部检查。返回值即进程退出码: 0 全绿 / 1 有断言失败或抛异常。</summary>
    public static int Run()
    {
        var report = new StringBuilder();
        // Counts failed checks, plus one if an exception escapes; any non-zero value makes Run
        // return 1.
        var failures = 0;

        // An exception stops the remaining checks and counts as a single failure, but the report
        // is still written below.
        try
        {
            var settings = AppSettings.Load();
            var skeleton = SystemDiagnosticService.Skeleton();

            // 在后台线程里跑。WinUI 的 DispatcherQueue 在 Application.Start 内部才创建,
            // 而那里当前就是入口线程——这里若用 .GetAwaiter().GetResult() 同步等待,
            // 续体挂在 DispatcherQueue 上却排不进一条还没开始泵消息的队列,整个进程会无限挂住。
            // 真实页面里 LoadAsync 也是 await 回来的,本来就不占着 UI 线程等结果。
            var collected = new List<DiagnosticItem>();
            // The callback may be invoked from other threads, so each add to the shared list goes
            // through this lock.
            var sync = new object();
            Task.Run(() => SystemDiagnosticService.RunAsync(settings, item =>
            {
                lock (sync) collected.Add(item);
            })).GetAwaiter().GetResult();

            report.AppendLine($"== 检查项清单 == {skeleton.Count}");
            report.AppendLine($"== 实际返回 == {collected.Count}");
            report.AppendLine();

            // 1) 数量与 Id 集合
            Check(skeleton.Count == 14, $"清单里应有 14 项，实际 {skeleton.Count}", ref report, ref failures);
            // Count and Id-set checks are kept separate: duplicate Ids could keep the count but
            // shrink the set, and a wrong Id could keep the count too.
            Check(collected.Count == skeleton.Count, $"应返回 {skeleton.Count} 项结果，实际 {collected.Count}", ref report, ref failures);

            var skeletonIds = skeleton.Select(s => s.Id).ToHashSet(StringComparer.Ordinal);
            var collectedIds = collected.Select(c => c.Id).ToHashSet(StringComparer.Ordinal);
            Check(collectedIds.SetEquals(skeletonIds), "Id 集合与清单一致", ref report, ref failures);

            // 2) 每项都带结论文本(没有"读数失败了什么都不说"的项)
            Check(collected.All(c => !string.IsNullOrWhiteSpace(c.Title)), "每一项都有标题", ref report, ref failures);
            Check(collected.All(c => !string.IsNullOrWhiteSpace(c.Detail)), "每一项都有结论文本", ref report, ref failures);
            Check(collected.All(c => System.Enum.IsDefined(c.Level)), "每一项的状态值合法", ref report, ref failures);

            // 3) 修复入口: 至少要有一项给出下一步(可修或可去原页)
            var fixable = collected.Where(c => c.CanFix).ToList();
            // Passes when at least one item offers a fix or a navigation target; the fixable count
            // only appears in the label and is not asserted.
            Check(collected.Any(c => c.CanFix || c.NavigateTo is not null), $"有问题的项能给出下一步入口（可修 {fixable.Count} 项）", ref report, ref failures);

            // 4) 未知 Id 的修复请求必须被拒绝
            var guard = Task.Run(() => SystemDiagnosticService.FixAsync(new DiagnosticItem { Id = "__unknown__" }, settings))
                .GetAwaiter().GetResult();
            // A made-up Id must come back with Success false; if it throws instead, the catch
            // counts it as one failure.
            Check(!guard.Success, "未知 Id 的修复请求被拒绝", ref report, ref failures);

            // 5) 刷新 DNS 的修复动作可执行
            var dns = Task.Run(() => SystemDiagnosticService.FixAsync(new DiagnosticItem { Id = "dns" }, settings))
                .GetAwaiter().GetResult();
            // This really performs the dns fix on the machine, and the returned Message is shown
            // in the label whether it passes or fails.
            Check(dns.Success, $"刷新 DNS 的修复入口可用（{dns.Message}）", ref report, ref failures);

            // 6) 每个分组至少要有一项
            foreach (var group in System.Enum.GetValues<DiagnosticGroup>())
            {
                // Walks every defined enum value, so a group with no checklist items fails here.
                var count = skeleton.Count(s => s.Group == group);
                Check(count > 0, $"分组 {group} 有 {count} 项", ref report, ref failures);
            }

            // 本次真实结果——这段文本与页面上看到的一致,可以直接对照
            report.AppendLine();
            report.AppendLine("== 本次真实结果 ==");
            foreach (var c in collected.OrderBy(c => c.Group).ThenBy(c => c.Title))
            {
                // For example, a fixable item whose FixLabel is X gets " [可修: X]" appended; other
                // items get nothing.
                var fix = c.CanFix ? $" [可修: {c.FixLabel}]" : string.Empty;
                // The -9 and -5 alignments left-justify group and level into fixed-width columns
                // so the lines read as a table.
                report.AppendLine($"{c.Group,-9} {c.Level,-5} {c.Title}: {c.Detail}{fix}");
            }
        }
        catch (Exception ex)
        {
            failures++;
            report.AppendLine($"[FAIL] 自检抛出异常: {ex}");
        }

        report.AppendLine();
        report.AppendLine(failures == 0 ? "全部通过" : $"失败 {failures} 项");

        // Written after the try/catch so the report exists even when a check threw; the encoding
        // is UTF-8 without a BOM.
        var reportPath = Path.Combine(Path.GetTempPath(), "nahida-diag-selftest.txt");
        File.WriteAllText(reportPath, report.ToString(), new UTF8Encoding(false));
        return failures == 0 ? 0 : 1;
    }

    /// <summary>
    /// failures is passed by ref so each failed check raises the caller's counter, and the label
    /// line is written whether the check passes or fails.
    /// </summary>
    private static void Check(bool ok, string label, ref StringBuilder sb, ref int failures)
    {
        sb.AppendLine($"[{(ok ? "PASS" : "FAIL")}] {label}");
        if (!ok) failures++;
    }
}
