using System.Text.Json.Serialization;

namespace RalmeMex.Models;

/// <summary>
/// The client's StreamingAssets/APMConfig.json: which app, which region, which version.
/// </summary>
internal sealed class APMConfig
{
    [JsonPropertyName("app_id")]
    public string? AppId { get; set; }

    /// <summary>"cn" or "os".</summary>
    [JsonPropertyName("area")]
    public string? Area { get; set; }

    /// <summary>For example "CNRELWin7.2.0".</summary>
    [JsonPropertyName("app_version")]
    public string? AppVersion { get; set; }

    public bool IsCN => string.Equals(Area, "cn", StringComparison.OrdinalIgnoreCase);

    public bool IsOS => string.Equals(Area, "os", StringComparison.OrdinalIgnoreCase);

    /// <summary>The version number behind the release prefix: "CNRELWin7.2.0" gives "7.2.0".</summary>
    public string? GetVersionNumber()
    {
        if (string.IsNullOrWhiteSpace(AppVersion)) return null;
        int start = 0;
        while (start < AppVersion.Length && !char.IsDigit(AppVersion[start])) start++;
        return start < AppVersion.Length ? AppVersion[start..] : null;
    }
}

[JsonSerializable(typeof(APMConfig))]
internal sealed partial class AppJsonSerializerContext : JsonSerializerContext
{
}
