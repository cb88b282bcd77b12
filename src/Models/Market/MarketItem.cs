/*
 * Describes one market entry as read from JSON: identity, display text, download sources, install
 * target and prerequisites. Unknown kind values go through a custom converter so they never fail
 * deserialization. Computed properties marked JsonIgnore derive labels, size text and type checks
 * from the stored fields for the UI and are not written back.
 */
using System.Text.Json.Serialization;

namespace RalmeMex.Models.Market;

/// <summary>
/// 市场条目的种类。
/// <para>
/// <c>Loader</c> 表示指令加载器，<c>Mod</c> 表示玩家 MOD，
/// 其余（含缺省值）统一当作普通插件类条目处理。未知的枚举值会在反序列化时被归为 <c>Plugin</c>。
/// </para>
/// </summary>
public enum MarketItemKind
{
    /// <summary>
    /// Being the first member, Plugin is the enum's default value.
    /// </summary>
    Plugin,
    Loader,
    Mod
}

public sealed class MarketItem
{
    /// <summary>
    /// Id, Name and Version are required, so each instance, including one built by deserialization,
    /// must supply them.
    /// </summary>
    public required string Id { get; init; }

    public required string Name { get; init; }

    public required string Version { get; init; }

    /// <summary>
    /// 条目种类，缺省时按普通插件类条目处理。
    /// </summary>
    [JsonConverter(typeof(UnknownAsPluginKindConverter))]
    public MarketItemKind Kind { get; init; } = MarketItemKind.Plugin;

    /// <summary>
    /// 分类标签。
    /// </summary>
    public string Category { get; init; } = string.Empty;

    public string Summary { get; init; } = string.Empty;

    public string Description { get; init; } = string.Empty;

    public string Author { get; init; } = string.Empty;

    /// <summary>
    /// 逗号分隔的搜索标签。
    /// </summary>
    public string Tags { get; init; } = string.Empty;

    public long Size { get; init; }

    public bool Official { get; init; }

    public bool Adult { get; init; }

    public bool Featured { get; init; }

    public bool Hidden { get; init; }

    /// <summary>
    /// 是否为试用入口。
    /// </summary>
    public bool Trial { get; init; }

    /// <summary>
    /// 是否为内置模块。
    /// </summary>
    public bool BuiltIn { get; init; }

    public string Sha256 { get; init; } = string.Empty;

    public string Url { get; init; } = string.Empty;

    /// <summary>
    /// 可选预览图地址。
    /// </summary>
    public string Preview { get; init; } = string.Empty;

    /// <summary>
    /// 候选镜像地址。
    /// </summary>
    public IReadOnlyList<string> Mirrors { get; init; } = Array.Empty<string>();

    /// <summary>安装目标目录。</summary>
    public string InstallTo { get; init; } = string.Empty;

    /// <summary>
    /// 试用入口（<see cref="Trial"/>=true）的提示文本。
    /// </summary>
    public string TrialNotice { get; init; } = string.Empty;

    /// <summary>
    /// 安装所需的前置条件。"loader" 表示此条目依赖指令加载器；空串表示无前置条件。
    /// </summary>
    public string Requires { get; init; } = string.Empty;

    /// <summary>
    /// Matches "loader" in any case; any other value, including empty, means no loader is needed.
    /// </summary>
    public bool RequiresLoader => string.Equals(Requires, "loader", StringComparison.OrdinalIgnoreCase);

    [JsonIgnore]
    public bool IsLoader => Kind == MarketItemKind.Loader;

    /// <summary>
    /// 是否为 FPS 解锁条目：ID 为 dalnolix-fps 或分类为 fps。
    /// </summary>
    [JsonIgnore]
    public bool IsFps => string.Equals(Id, "dalnolix-fps", StringComparison.OrdinalIgnoreCase)
                      || string.Equals(Category, "fps", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// 条目种类的中文角标，供界面展示。
    /// </summary>
    [JsonIgnore]
    public string KindLabel => Kind switch
    {
        MarketItemKind.Loader => "加载器",
        MarketItemKind.Mod => "MOD",
        _ => "插件"
    };

    /// <summary>
    /// 人类可读的大小（KB/MB/GB），用于列表展示。
    /// </summary>
    [JsonIgnore]
    public string SizeLabel
    {
        get
        {
            // Zero or negative sizes produce an empty label instead of "0 KB".
            if (Size <= 0)
            {
                return string.Empty;
            }

            // Example: 5,242,880 bytes gives 5.0 MB; 1,610,612,736 bytes is 1536 MB, above the
            // 1024 threshold, so it shows "1.50 GB"; 2048 bytes shows "2 KB". Invariant culture
            // keeps the decimal point regardless of locale.
            double megabytes = Size / 1024.0 / 1024.0;
            if (megabytes >= 1024d)
            {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00} GB", megabytes / 1024d);
            }

            if (megabytes >= 1d)
            {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0} MB", megabytes);
            }

            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0} KB", Size / 1024.0);
        }
    }

    /// <summary>
    /// 优先返回简介，否则回落到说明，用于列表副标题。
    /// </summary>
    [JsonIgnore]
    public string DisplaySummary => string.IsNullOrWhiteSpace(Summary) ? Description : Summary;

    /// <summary>
    /// Name and version joined by a space, e.g. "Foo 1.2".
    /// </summary>
    public override string ToString() => Name + " " + Version;
}
