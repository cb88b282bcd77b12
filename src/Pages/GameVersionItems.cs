using Microsoft.UI.Xaml.Media;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages;

/// <summary>「游戏更新与回退」存档列表的一行。</summary>
public sealed class GameVersionSnapshotItem
{
    public GameVersionSnapshot Snapshot { get; set; } = new();

    public string Version { get; set; } = string.Empty;

    public string SizeLabel { get; set; } = string.Empty;

    public string DetailLine { get; set; } = string.Empty;

    /// <summary>存档版本高于当前版本，不能回退过去。</summary>
    public bool IsHigherVersion { get; set; }
}

/// <summary>回退计划预览里的一个文件。</summary>
public sealed class GameVersionChangeItem
{
    public string Path { get; set; } = string.Empty;

    public string SizeLabel { get; set; } = string.Empty;

    public string KindGlyph { get; set; } = string.Empty;

    public Brush? KindBrush { get; set; }

    public static GameVersionChangeItem From(GameVersionFileChange change) => new()
    {
        Path = change.RelativePath,
        SizeLabel = FormatSize(change.Size),
        // 替换：同步；还原：撤销；删除：垃圾桶。
        KindGlyph = change.Kind switch
        {
            GameVersionChangeKind.Replace => "\uE895",
            GameVersionChangeKind.Restore => "\uE7A7",
            _ => "\uE74D",
        },
        KindBrush = new SolidColorBrush(change.Kind switch
        {
            GameVersionChangeKind.Replace => Windows.UI.Color.FromArgb(255, 0, 120, 212),
            GameVersionChangeKind.Restore => Windows.UI.Color.FromArgb(255, 15, 123, 15),
            _ => Windows.UI.Color.FromArgb(255, 196, 43, 28),
        }),
    };

    public static string FormatSize(long bytes)
    {
        string[] units = ["B", "KB", "MB", "GB", "TB"];
        double value = bytes;
        int unit = 0;
        while (value >= 1024 && unit < units.Length - 1)
        {
            value /= 1024;
            unit++;
        }

        return unit == 0 ? $"{bytes} B" : $"{value:F1} {units[unit]}";
    }
}

/// <summary>「自选版本升级」下拉框的一项，框里显示 Label。</summary>
public sealed class SelectiveUpgradeItem
{
    public string Tag { get; set; } = string.Empty;

    public string Label { get; set; } = string.Empty;

    /// <summary>官方当前版本。</summary>
    public bool IsCurrent { get; set; }

    /// <summary>坤服要求的版本。</summary>
    public bool IsDalnolix { get; set; }

    public override string ToString() => Label;
}
