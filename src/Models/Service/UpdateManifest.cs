namespace RalmeMex.Models.Service;

/// <summary>已验签的更新清单（UpdateManifestService.Parse 的结果）。</summary>
public sealed class UpdateManifest
{
    public string Version { get; init; } = string.Empty;
    public string Channel { get; init; } = "stable";
    public DateTimeOffset? ReleasedAt { get; init; }
    public string? MinSupported { get; init; }
    public bool Force { get; init; }
    public int Rollout { get; init; } = 100;
    public string? NotesUrl { get; init; }
    public string? Notes { get; init; }
    public string PackageUrl { get; init; } = string.Empty;
    public long PackageSize { get; init; }
    public string Sha256 { get; init; } = string.Empty;
    public IReadOnlyList<string> PackageMirrors { get; init; } = [];
    /// <summary>增量更新的逐文件列表；为空时下载整包。</summary>
    public IReadOnlyList<UpdateFileEntry> Files { get; init; } = [];
    public string? FilesBase { get; init; }
    /// <summary>更新后要从程序目录删除的相对路径。</summary>
    public IReadOnlyList<string> Removed { get; init; } = [];
    /// <summary>取自测试通道的清单；测试版不强制更新。</summary>
    public bool FromBetaChannel { get; internal set; }
}

/// <summary>增量更新里的一个文件：相对程序目录的路径、大小与 SHA-256（小写十六进制）。</summary>
public sealed record UpdateFileEntry(string Path, long Size, string Sha256);

public enum UpdateCheckStatus
{
    Disabled,
    SignatureInvalid,
    ManifestInvalid,
    NetworkError,
    NoUpdate,
    UpdateAvailable,
    UpdateForced
}

public sealed class UpdateCheckResult
{
    public UpdateCheckStatus Status { get; init; }
    public string Message { get; init; } = string.Empty;
    public UpdateManifest? Manifest { get; init; }
}

/// <summary>更新框和安装流程使用的更新信息。</summary>
public sealed class AppUpdateInfo
{
    public string Version { get; init; } = string.Empty;
    public string ReleaseName { get; init; } = string.Empty;
    public string ReleaseNotes { get; init; } = string.Empty;
    public DateTimeOffset PublishedAt { get; init; }
    public string PackageUrl { get; init; } = string.Empty;
    public string PackageName { get; init; } = string.Empty;
    public long PackageSize { get; init; }
    public string Sha256 { get; init; } = string.Empty;
    public string SourceServer { get; init; } = string.Empty;
    public IReadOnlyList<string> MirrorUrls { get; init; } = [];
    public bool Force { get; init; }
    public IReadOnlyList<UpdateFileEntry> Files { get; init; } = [];
    public string? FilesBase { get; init; }
    public IReadOnlyList<string> RemovedFiles { get; init; } = [];
}
