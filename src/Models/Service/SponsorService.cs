/*
 * Persists the launch count and the prompt high-water mark in a small JSON file, and uses
 * SponsorMilestones to decide whether a game launch shows a sponsor prompt. Every read and write
 * runs under FileLock. Since a C# lock is reentrant, Read works inside RecordGameLaunch's lock,
 * and the read-increment-write there is atomic within the process. Read failures count as zeros
 * and write failures are only logged, so none of this throws to callers.
 */
using System;
using System.IO;
using System.Text.Json;

namespace RalmeMex.Models.Service;

/// <summary>赞助节点提示：记录启动次数与已提示的节点水位。</summary>
public static class SponsorService
{
    private const string FileName = "sponsor.json";
    private static readonly object FileLock = new();

    private static string FilePath => AppPaths.Local(FileName);

    /// <summary>已启动游戏（点了「开启行动」）的累计次数。</summary>
    public static int LaunchCount => Read().launches;

    /// <summary>已经提示过的最大节点（含）。</summary>
    public static int PromptedMilestone => Read().prompted;

    /// <summary>
    /// 记一次真正启动游戏，并返回这次要不要弹出提示。返回 null 表示这次不提。
    ///
    /// 每个节点只落到一次这里，命中即把水位推上去，所以同一个数值不会再出现第二次。
    /// </summary>
    public static int? RecordGameLaunch()
    {
        lock (FileLock)
        {
            var (launches, prompted) = Read();

            // The count stops at int.MaxValue instead of wrapping to a negative number.
            if (launches < int.MaxValue) launches++;

            int? shownAt = null;
            // Example: the file holds launches 9 and prompted 5. The count becomes 10, a milestone
            // above 5, so prompted becomes 10 and 10 is returned.
            if (SponsorMilestones.ShouldPrompt(launches, prompted))
            {
                prompted = launches;   // 点过就记上，哪怕用户直接把窗口关掉——节点只消费一次。
                shownAt = launches;
            }

            Write(launches, prompted);
            return shownAt;
        }
    }

    /// <summary>某个节点是否已经出过便签。</summary>
    public static bool HasPrompted(int milestone) => PromptedMilestone >= milestone;

    /// <summary>严格大于当前启动次数的下一个节点，页面的「距下一档」用它。</summary>
    public static int? NextMilestone() => SponsorMilestones.NextAfter(LaunchCount);

    /// <summary>把已提示水位清零，之后的节点重新按规则提示；启动次数保留。</summary>
    public static void ResumePrompts()
    {
        // Once the mark is 0, the next milestone the count reaches prompts again. Milestones
        // already passed are not replayed, because only the count reached on a launch is tested.
        lock (FileLock) Write(Read().launches, prompted: 0);
    }

    // ------------------------------------------------------------------
    // 存储
    // ------------------------------------------------------------------

    private static (int launches, int prompted) Read()
    {
        lock (FileLock)
        {
            try
            {
                if (!File.Exists(FilePath)) return (0, 0);
                using var doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                var root = doc.RootElement;
                return (ReadInt(root, "launches"), ReadInt(root, "prompted"));
            }
            catch (Exception ex)
            {
                LogService.Warn("读取赞助计数失败，按 0 处理: " + ex.Message);
                return (0, 0);
            }
        }
    }

    private static int ReadInt(JsonElement root, string name)
    {
        if (!root.TryGetProperty(name, out var el) || el.ValueKind != JsonValueKind.Number)
            return 0;
        // Negative values clamp to 0. Fractions and values beyond the int range also read as 0.
        return el.TryGetInt32(out var v) ? Math.Max(0, v) : 0;
    }

    private static void Write(int launches, int prompted)
    {
        try
        {
            var dir = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            // 直接拼 JSON，不经过 ToJson/序列化工具：这里只有两个数，读写路径又是自己掌控的。
            File.WriteAllText(FilePath, $"{{\"launches\":{launches},\"prompted\":{prompted}}}");
        }
        catch (Exception ex)
        {
            LogService.Warn("保存赞助计数失败: " + ex.Message);
        }
    }
}
