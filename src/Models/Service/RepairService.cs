/*
 * Holds the outcome of one repair run: an ordered list of titled steps marked done or failed with
 * detail text, plus an optional final health report. Success depends only on that report, while
 * ToPlainText renders steps, conclusion and report as a text block that can be copied.
 */
namespace RalmeMex.Models.Service;

/// <summary>一步修补的结果。</summary>
public sealed class RepairStep
{
    public required string Title { get; init; }
    public bool Ok { get; set; }
    public string Detail { get; set; } = string.Empty;
}

/// <summary>
/// 一次修补的完整结果：记录每一步的结果和详情，以及最终的自检报告。
/// </summary>
public sealed class RepairResult
{
    public string GameRoot { get; init; } = string.Empty;
    public List<RepairStep> Steps { get; } = new();
    public HealthReport? Final { get; set; }

    /// <summary>
    /// Failed steps do not change this; only the final report counts, and a missing report means
    /// false.
    /// </summary>
    public bool Success => Final?.ModsEffective == true;
    /// <summary>
    /// Counts the steps marked Ok, whatever the final report says.
    /// </summary>
    public int FixedCount => Steps.Count(s => s.Ok);

    public string ToPlainText()
    {
        var sb = new System.Text.StringBuilder();
        sb.AppendLine("Columbia Launcher · 3DM 修补");
        sb.AppendLine($"时间：{DateTime.Now:yyyy-MM-dd HH:mm:ss}");
        sb.AppendLine($"游戏目录：{(GameRoot.Length > 0 ? GameRoot : "(未设置)")}");
        sb.AppendLine();
        foreach (var s in Steps)
        {
            sb.AppendLine($"{(s.Ok ? "[完成]" : "[失败]")} {s.Title}");
            // Multi-line details are split, blank lines are dropped, and each line is indented
            // under its step title.
            foreach (var line in s.Detail.Split('\n'))
                if (line.Trim().Length > 0) sb.AppendLine("       " + line.TrimEnd());
        }
        if (Final is not null)
        {
            sb.AppendLine();
            // The conclusion text depends on ModsEffective; when it is false, the number of
            // remaining blocking items is taken from FailCount.
            sb.AppendLine(Final.ModsEffective
                ? "结论：3DMigoto 环境已修好，进游戏 MOD 会生效。"
                : $"结论：还剩 {Final.FailCount} 个阻断项，见下面的自检结果。");
            sb.AppendLine();
            sb.Append(Final.ToPlainText());
        }
        return sb.ToString();
    }
}
