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
        // After 100 the tail points are 110, 120 and so on. For example, 130 matches because (130
        // - 100) % 10 == 0.
        return count > last && (count - last) % TailStep == 0;
    }

    /// <summary>启动后进入主界面的当口，这次是否值得弹出便签。</summary>
    internal static bool ShouldPrompt(int count, int promptedMilestone)
    {
        // Strictly greater, so a count equal to or below the watermark never prompts again.
        return count > promptedMilestone && Contains(count);
    }

    /// <summary>严格大于已提示水位的下一个节点，供便签末尾「距下一档 N 次」之类的文案用；全部点完则走尾部步长。</summary>
    internal static int? NextAfter(int promptedMilestone)
    {
        foreach (var m in All)
            if (m > promptedMilestone)
                return m;

        var last = LastFixed;
        if (promptedMilestone < last) return last;
        // For example, 100 gives 0/10 + 1 = 1 step, so 110. 137 gives 37/10 + 1 = 4 steps, so 140.
        var steps = (promptedMilestone - last) / TailStep + 1;
        return last + steps * TailStep;
    }
}
