using System.Text.Json.Serialization;

namespace RalmeMex.Models;

/// <summary>
/// 在线人数接口返回。
/// </summary>
public sealed class OnlineCountResponse
{
    /// <summary>
    /// 接口是否成功读取人数。
    /// </summary>
    [JsonPropertyName("ok")]
    public bool Ok { get; set; }

    /// <summary>
    /// 当前在线人数。
    /// </summary>
    [JsonPropertyName("online")]
    public int Online { get; set; }

    /// <summary>
    /// 更新时间戳。
    /// </summary>
    [JsonPropertyName("updatedAt")]
    public long UpdatedAt { get; set; }

    /// <summary>
    /// 是否命中缓存。
    /// </summary>
    [JsonPropertyName("cached")]
    public bool Cached { get; set; }

    /// <summary>
    /// 是否为旧缓存数据。
    /// </summary>
    [JsonPropertyName("stale")]
    public bool Stale { get; set; }

    /// <summary>
    /// 服务端建议的刷新间隔。
    /// </summary>
    [JsonPropertyName("refreshSeconds")]
    public int RefreshSeconds { get; set; }
}
