/*
 * Data shapes for switching a game install to an archived version. A plan chains per-patch
 * snapshots into a list of per-file changes, a snapshot describes one archived patch step, and a
 * result counts what an applied switch changed. GameVersionSnapshotMeta repeats the snapshot
 * counts, keeping CreatedAt as a string and adding a SchemaVersion.
 */
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using RalmeMex.Models.Service;

namespace RalmeMex.Models.Service;

public enum GameVersionChangeKind
{
    Replace,
    Restore,
    Delete
}

/// <summary>切换版本时对单个文件的一项变更。</summary>
public sealed class GameVersionFileChange
{
    public GameVersionChangeKind Kind { get; set; }
    public long Size { get; set; }
    public string? SourcePath { get; set; }
    public string RelativePath { get; set; } = string.Empty;
}

/// <summary>一个步长补丁的归档快照。</summary>
public sealed class GameVersionSnapshot
{
    public string Version { get; set; } = string.Empty;
    public string? TargetVersion { get; set; }
    public string? PatchId { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public int ReplacedFiles { get; set; }
    public int DeletedFiles { get; set; }
    public int AddedFiles { get; set; }
    public long TotalBytes { get; set; }
    public string Directory { get; set; } = string.Empty;
    /// <summary>
    /// Sums the three kinds: 4 replaced, 1 deleted and 2 added give 7.
    /// </summary>
    public int FileCount => ReplacedFiles + DeletedFiles + AddedFiles;
}

/// <summary>切换到目标版本的步长补丁链规划。</summary>
public sealed class GameVersionArchivePlan
{
    public IReadOnlyList<GameVersionSnapshot> Steps { get; set; } = Array.Empty<GameVersionSnapshot>();
    public IReadOnlyList<GameVersionFileChange> Changes { get; set; } = Array.Empty<GameVersionFileChange>();
    public string TargetVersion { get; set; } = string.Empty;
    public string? CurrentVersion { get; set; }
    public bool TargetIsHigher { get; set; }
    public string? BrokenAt { get; set; }
    public int UnavailableCount { get; set; }

    public int ReplaceCount => Changes.Count(change => change.Kind == GameVersionChangeKind.Replace);
    public int RestoreCount => Changes.Count(change => change.Kind == GameVersionChangeKind.Restore);
    public int DeleteCount => Changes.Count(change => change.Kind == GameVersionChangeKind.Delete);
    /// <summary>
    /// Only Replace and Restore sizes are counted here; Delete sizes go to DeleteBytes, so the two
    /// totals split Changes without overlap.
    /// </summary>
    public long TotalBytes => Changes.Where(change => change.Kind != GameVersionChangeKind.Delete).Sum(change => change.Size);
    public long DeleteBytes => Changes.Where(change => change.Kind == GameVersionChangeKind.Delete).Sum(change => change.Size);
    /// <summary>
    /// Any non-null BrokenAt, even an empty string, makes the plan unreachable.
    /// </summary>
    public bool IsReachable => BrokenAt is null;
    /// <summary>
    /// All four conditions must hold: the target is not higher, the chain is unbroken, nothing is
    /// unavailable and there is at least one change. An empty plan can never be applied.
    /// </summary>
    public bool CanApply => !TargetIsHigher && IsReachable && UnavailableCount == 0 && Changes.Count > 0;
}

public sealed class GameVersionArchiveResult
{
    public int ReplacedFiles { get; set; }
    public int RestoredFiles { get; set; }
    public int DeletedFiles { get; set; }
    public int RemovedArchives { get; set; }

    /// <summary>切换前读到的游戏版本号。</summary>
    public string? VersionBefore { get; set; }

    /// <summary>切换后的游戏版本号。</summary>
    public string? VersionAfter { get; set; }

    public bool VersionForced { get; set; }

    /// <summary>
    /// RemovedArchives is not part of this total.
    /// </summary>
    public int TotalFiles => ReplacedFiles + RestoredFiles + DeletedFiles;
}

internal sealed class GameVersionSnapshotMeta
{
    /// <summary>
    /// Defaults to 1 when the value is never set.
    /// </summary>
    public int SchemaVersion { get; set; } = 1;
    public string Version { get; set; } = string.Empty;
    public string? TargetVersion { get; set; }
    public string? PatchId { get; set; }
    public string CreatedAt { get; set; } = string.Empty;
    public int ReplacedFiles { get; set; }
    public int DeletedFiles { get; set; }
    public int AddedFiles { get; set; }
    public long TotalBytes { get; set; }
}
