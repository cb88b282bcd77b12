/*
 * Represents one changelog version for the UI: it derives a localized item-count summary and a
 * label that shows the date when present, otherwise the version.
 */
using System.Collections.Generic;
using System.Globalization;

namespace RalmeMex.Models;

/// <summary>UI 层消费的更新记录模型。</summary>
public sealed class ChangelogHistoryEntry
{
    public string VersionLabel { get; set; } = string.Empty;

    public string? Date { get; set; }

    public IReadOnlyList<string> Items { get; set; } = [];

    /// <summary>
    /// The count is formatted into the localized template using the current UI culture.
    /// </summary>
    public string Summary
        => string.Format(CultureInfo.CurrentUICulture, Lang.Changelog_EntryCount, Items.Count);

    /// <summary>UI 列表中显示的"版本 / 日期"标签；优先用日期，其次用版本号。</summary>
    public string SourceLabel
        => !string.IsNullOrEmpty(Date) ? Date : VersionLabel;
}
