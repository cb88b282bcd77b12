/*
 * Carries one beta-application record for the launcher banner: its state, uid, texts, background
 * address and review time. The enum below gives the possible states.
 */
namespace RalmeMex.Models.Service;

/// <summary>启动器渲染所需的全部横幅字段。</summary>
public sealed class BetaStatus
{
    public BetaState State { get; init; }
    public int Uid { get; init; }
    public string Title { get; init; } = string.Empty;
    public string Reason { get; init; } = string.Empty;
    public string Note { get; init; } = string.Empty;
    public string BackgroundUrl { get; init; } = string.Empty;
    public DateTimeOffset ReviewedAt { get; init; }
}

/// <summary>测试版申请状态；服务器的 status 字段对应 approved / pending / rejected，其余为 None。</summary>
public enum BetaState
{
    /// <summary>
    /// First member, so it is the default State of a new BetaStatus.
    /// </summary>
    None,
    Pending,
    Approved,
    Rejected
}
