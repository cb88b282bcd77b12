namespace RalmeMex.Models.Service;

/// <summary>启动器渲染所需的全部横幅字段。</summary>
public sealed class BetaStatus
{
    public BetaState State { get; init; }
    public int Uid { get; init; }
    /// <summary>
    /// Strings start empty rather than null; an unset ReviewedAt is DateTimeOffset.MinValue.
    /// </summary>
    public string Title { get; init; } = string.Empty;
    public string Reason { get; init; } = string.Empty;
    public string Note { get; init; } = string.Empty;
    public string BackgroundUrl { get; init; } = string.Empty;
    public DateTimeOffset ReviewedAt { get; init; }
}
