using System.Collections.Generic;

namespace RalmeMex.Models;

/// <summary>
/// 一个版本的更新记录。<see cref="Version"/>、<see cref="Date"/>、
/// <see cref="Items"/>、<see cref="ItemsEn"/> 均为公开属性。
/// </summary>
public sealed record ChangelogEntry(
    string Version,
    string Date,
    IReadOnlyList<string> Items,
    IReadOnlyList<string> ItemsEn);

/// <summary>所有历史版本的更新记录。</summary>
public sealed class ChangelogDocument
{
    /// <summary>
    /// Defaults to an empty list, so the entries can be enumerated even when none were set.
    /// </summary>
    public IReadOnlyList<ChangelogEntry> Entries { get; init; } = [];
}
