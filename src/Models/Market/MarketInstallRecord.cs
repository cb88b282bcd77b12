/*
 * Stores what was installed for one market item: where it went, which files were written or backed
 * up, and whether it is enabled. Matches decides whether the record still matches a market item.
 */
namespace RalmeMex.Models.Market;

/// <summary>
/// 已安装插件的记录，用于启用/预览/卸载/版本比对。
/// </summary>
public sealed class MarketInstallRecord
{
    public string Id { get; set; } = string.Empty;

    public string Version { get; set; } = string.Empty;

    public string InstallTo { get; set; } = string.Empty;

    /// <summary>
    /// 安装时的根目录（游戏目录或 XXMI 运行目录）。
    /// </summary>
    public string Root { get; set; } = string.Empty;

    /// <summary>
    /// 安装目标内的相对路径。
    /// </summary>
    public List<string> Files { get; set; } = new();

    /// <summary>
    /// 覆盖安装时备份的原始相对路径。
    /// </summary>
    public List<string> Backups { get; set; } = new();

    public bool Enabled { get; set; } = true;

    public string InstalledAt { get; set; } = string.Empty;

    /// <summary>
    /// Only Version and InstallTo are compared, case-insensitively; Id is not checked, so the
    /// caller must pair the record with the item of the same ID.
    /// </summary>
    public bool Matches(MarketItem item)
    {
        return string.Equals(Version, item.Version, StringComparison.OrdinalIgnoreCase)
               && string.Equals(InstallTo, item.InstallTo, StringComparison.OrdinalIgnoreCase);
    }
}
