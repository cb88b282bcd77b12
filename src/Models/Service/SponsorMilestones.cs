/*
 * Pure functions that decide at which launch counts a sponsor prompt fires. Contains tests a count
 * against the fixed table and against the tail points every TailStep after the last entry.
 * ShouldPrompt adds the high-water mark on top of that, and NextAfter gives the next milestone for
 * display.
 */
namespace RalmeMex.Models.Service;

/// <summary>
/// 赞助节点的纯计算逻辑，从 <see cref="SponsorService"/> 里拆出来，不依赖界面类型，自测因此可以在任何环境下跑。
///
/// 规则：按节点表提示，最后一项之后每隔 <see cref="TailStep"/> 次提示一次；提示过的节点记为水位，不再出现第二次。
/// </summary>
internal static class SponsorMilestones
{
    /// <summary>
    /// 节点表。最后一项之后按固定步长续上：<see cref="TailStep"/>
    /// </summary>
    internal static readonly int[] All = { 1, 5, 10, 15, 20, 25, 50, 55, 60, 65, 80, 100 };

    /// <summary>尾部步长：节点表之后每隔多少次提示一次。</summary>
    internal const int TailStep = 10;

    internal static int LastFixed => All[^1];

    internal static bool Contains(int count)
    {
        if (System.Array.IndexOf(All, count) >= 0) return true;
        var last = LastFixed;
        // With the last fixed entry at 100, 110 and 120 match but 105 does not. Counts at or below
        // 100 only match through the table.
        return count > last && (count - last) % TailStep == 0;
    }

    /// <summary>启动后进入主界面的当口，这次是否值得弹出便签。</summary>
    internal static bool ShouldPrompt(int count, int promptedMilestone)
    {
        return count > promptedMilestone && Contains(count);
    }

    /// <summary>
    /// 严格大于 count 的下一个节点，供「距下一档 N 次」之类的文案用；节点表走完后按尾部步长续上，
    /// 启动次数封顶在 int.MaxValue，再往后没有节点时返回 null。
    /// </summary>
    internal static int? NextAfter(int count)
    {
        foreach (var m in All)
            if (m > count)
                return m;

        var last = LastFixed;
        if (count < last) return last;
        // For count = 137: steps = 37 / 10 + 1 = 4, so next = 140. For count = 100 the result is
        // 110. Using long keeps last + steps * TailStep from overflowing near int.MaxValue.
        long steps = (count - last) / TailStep + 1;
        long next = last + steps * TailStep;
        return next <= int.MaxValue ? (int)next : null;
    }
}
