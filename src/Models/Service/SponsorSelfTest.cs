/*
 * Command-line self-test for the milestone rules. IsRequested detects the flag. Run checks the
 * table against an independent copy, checks that it strictly increases, and runs a 300-launch
 * simulation. It writes every result line to a temp file and returns exit code 0 only when nothing
 * failed. Check is the single place that records results into the static Lines and _failed, so a
 * second Run in the same process would add to the earlier totals.
 */
using System;
using System.IO;
using System.Linq;
using RalmeMex.Models.Service;

namespace RalmeMex.Models.Service;

/// <summary>
/// 赞助节点逻辑的命令行自测：随启动器自带，走 --sponsor-selftest 跑完退出。
///
/// 用它而不是单独建测试工程：项目本来就要打包分发，把自测编进去之后每台机器都能一键验一遍节点
/// 规则，不必把开发环境搬过去；结论写到临时目录下的一个文本文件里，看不到控制台输出时也不影响判断。
/// </summary>
public static class SponsorSelfTest
{
    private const string Argument = "--sponsor-selftest";

    public static bool IsRequested()
    {
        var args = Environment.GetCommandLineArgs();
        return args.Any(a => string.Equals(a, Argument, StringComparison.OrdinalIgnoreCase));
    }

    public static int Run()
    {
        try
        {
            Check("节点表与约定一致",
                SponsorMilestones.All.SequenceEqual(Expected),
                string.Join(",", SponsorMilestones.All));

            Check("节点表严格递增",
                SponsorMilestones.All.Zip(SponsorMilestones.All.Skip(1)).All(p => p.Second > p.First),
                string.Join(",", SponsorMilestones.All));

            CheckSimulation();

            var path = Path.Combine(Path.GetTempPath(), "cyronex-sponsor-selftest.txt");
            File.WriteAllLines(path, Lines);

            // The passed count is the number of lines minus the failures, because each Check adds
            // exactly one line.
            Console.WriteLine($"sponsor selftest: {Lines.Count - _failed}/{Lines.Count} passed");
            Console.WriteLine($"report: {path}");
            return _failed == 0 ? 0 : 1;
        }
        catch (Exception ex)
        {
            Console.WriteLine("sponsor selftest crashed: " + ex);
            return 1;
        }
    }

    /// <summary>不达阈值一路启动 300 次，应当恰好只出现在每个节点上。</summary>
    private static void CheckSimulation()
    {
        int prompted = 0;
        var shown = new System.Collections.Generic.List<int>();
        // Mirrors RecordGameLaunch: the mark advances to the current count only when a prompt
        // fires.
        for (int launches = 1; launches <= 300; launches++)
        {
            if (SponsorMilestones.ShouldPrompt(launches, prompted))
            {
                shown.Add(launches);
                prompted = launches;
            }
        }

        // 300 内：节点表里的固定节点，再加上最后一个固定节点之后每 10 次一个尾部节点。
        var expectedTimes = new System.Collections.Generic.List<int>(Expected);
        // Tail points run from 110 to 300 in steps of 10, which is 20 points. Together with the 12
        // fixed entries, the simulation expects 32 prompts.
        for (int n = SponsorMilestones.LastFixed + SponsorMilestones.TailStep; n <= 300; n += SponsorMilestones.TailStep)
            expectedTimes.Add(n);
        Check($"300 次启动共提示 {expectedTimes.Count} 回", shown.Count == expectedTimes.Count, $"{shown.Count} 回");
        Check("提示恰好落在约定节点上", shown.SequenceEqual(expectedTimes), string.Join(",", shown));

        // 提示过一次之后同一数值不会再出现，哪怕这时计数再碰到同一个节点
        bool repeated = Expected.Any(m => SponsorMilestones.ShouldPrompt(m, promptedMilestone: m));
        Check("同一节点不会重复提示", !repeated, repeated ? "有节点会重复" : "ok");

        // 水位推进后下一个节点照常出现
        Check("点过之后下一个节点照常提示", SponsorMilestones.ShouldPrompt(5, promptedMilestone: 1), "第 5 次被吞掉了");

        // 非节点的普通次数一定不打扰（节点含尾部的 110、120……）
        int stray = Enumerable.Range(1, 300)
            .Count(c => !expectedTimes.Contains(c) && SponsorMilestones.ShouldPrompt(c, promptedMilestone: 0));
        Check("非节点次数不打扰", stray == 0, $"{stray} 次多余提示");

        // 水位到 100 之后只在每 10 次的尾部节点上出现。
        int tailStray = Enumerable.Range(101, 200)
            .Count(c => SponsorMilestones.ShouldPrompt(c, promptedMilestone: 100) && (c - 100) % 10 != 0);
        Check("100 次之后每 10 次一次", tailStray == 0, $"{tailStray} 次多余提示");

        // 已经走到固定节点之后，下一个节点的距离计算仍然正确
        Check("水位推进后下一个节点往上走",
            SponsorMilestones.NextAfter(100) == 110 && SponsorMilestones.NextAfter(137) == 140,
            $"{SponsorMilestones.NextAfter(100)} / {SponsorMilestones.NextAfter(137)}");
    }

    private static readonly System.Collections.Generic.List<string> Lines = new();
    private static int _failed;
    /// <summary>
    /// Kept separate from All, so any change to the table fails the first check instead of silently
    /// moving the expectations.
    /// </summary>
    private static readonly int[] Expected = { 1, 5, 10, 15, 20, 25, 50, 55, 60, 65, 80, 100 };

    private static void Check(string name, bool ok, string detail)
    {
        if (!ok) _failed++;
        Lines.Add($"{(ok ? "PASS" : "FAIL")}  {name}（{detail}）");
        if (!ok) Console.WriteLine($"FAIL  {name}（{detail}）");
    }
}
