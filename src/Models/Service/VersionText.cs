namespace RalmeMex.Models.Service;

/// <summary>游戏和启动器版本号的比较（"7.2.0" 这类纯数字段的版本号）。</summary>
internal static class VersionText
{
    /// <summary>left 比 right 高；任何一边缺失或读不出版本号都算不高。</summary>
    public static bool IsHigherThan(string? left, string? right) =>
        TryCompare(left, right, out var order) && order > 0;

    /// <summary>两边都读得出版本号时给出先后（left 低为负、相同为 0、高为正）；否则 order 为 0、返回 false。</summary>
    public static bool TryCompare(string? left, string? right, out int order)
    {
        order = 0;
        if (!TryParse(left, out var a) || !TryParse(right, out var b)) return false;
        order = a.CompareTo(b);
        return true;
    }

    /// <summary>
    /// System.Version 最多四段：正好五段的版本号（如 "1.2.3.4.1"）去掉第五段，其余原样返回。
    /// </summary>
    public static string CollapseExtraSegment(string text)
    {
        var parts = text.Split('.');
        return parts.Length == 5 ? string.Join('.', parts, 0, 4) : text;
    }

    private static bool TryParse(string? text, out Version version)
    {
        version = null!;
        if (string.IsNullOrWhiteSpace(text)) return false;
        return Version.TryParse(CollapseExtraSegment(text.Trim()), out version!);
    }
}
