using System.Text.Json.Serialization;

namespace RalmeMex.Models.Service;

public sealed class GameBranchResponse
{
    [JsonPropertyName("retcode")]
    public int RetCode { get; set; }

    [JsonPropertyName("message")]
    public string? Message { get; set; }

    [JsonPropertyName("data")]
    public GameBranch? Data { get; set; }
}

public sealed class GameBranch
{
    [JsonPropertyName("main")]
    public GameBranchInfo? Main { get; set; }
}

public sealed class GameBranchInfo
{
    [JsonPropertyName("tag")]
    public string? Tag { get; set; }

    /// <summary>能差量升级到 Tag 的旧版本。</summary>
    [JsonPropertyName("diff_tags")]
    public List<string>? DiffTags { get; set; }
}

public sealed class BuildInfo
{
    [JsonPropertyName("retcode")]
    public int RetCode { get; set; }

    [JsonPropertyName("message")]
    public string? Message { get; set; }

    [JsonPropertyName("data")]
    public BuildInfoData? Data { get; set; }
}

public sealed class BuildInfoData
{
    [JsonPropertyName("tag")]
    public string? Tag { get; set; }

    [JsonPropertyName("manifests")]
    public List<BuildData>? Manifests { get; set; }
}

/// <summary>一个资源分类（主包或某个语音包）的清单和下载地址。</summary>
public sealed class BuildData
{
    [JsonPropertyName("category_id")]
    public string? CategoryId { get; set; }

    [JsonPropertyName("category_name")]
    public string? CategoryName { get; set; }

    [JsonPropertyName("manifest")]
    public BuildManifest? Manifest { get; set; }

    [JsonPropertyName("manifest_download")]
    public BuildDownload? ManifestDownload { get; set; }

    [JsonPropertyName("chunk_download")]
    public BuildDownload? ChunkDownload { get; set; }

    /// <summary>"game" 是主包，其余是语音包等可选分类。</summary>
    [JsonPropertyName("matching_field")]
    public string? MatchingField { get; set; }

    [JsonPropertyName("stats")]
    public BuildStats? Stats { get; set; }
}

public sealed class BuildManifest
{
    [JsonPropertyName("id")]
    public string? Id { get; set; }

    /// <summary>压缩后清单文件的 md5。</summary>
    [JsonPropertyName("checksum")]
    public string? CheckSum { get; set; }
}

public sealed class BuildDownload
{
    [JsonPropertyName("url_prefix")]
    public string? UrlPrefix { get; set; }

    [JsonPropertyName("url_suffix")]
    public string? UrlSuffix { get; set; }
}

public sealed class BuildStats
{
    [JsonPropertyName("compressed_size")]
    public long CompressedSize { get; set; }
}
