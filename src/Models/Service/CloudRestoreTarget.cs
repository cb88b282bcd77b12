/*
 * One remote restore candidate, identified by a required tag and flagged if current.
 */
namespace RalmeMex.Models.Service;

/// <summary>一个可用于还原的远端目标候选。</summary>
public sealed class CloudRestoreTarget
{
    public required string Tag { get; init; }
    public bool IsCurrent { get; init; }
}
