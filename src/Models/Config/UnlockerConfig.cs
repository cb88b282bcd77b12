using System.Globalization;
using System.IO;
using System.Text;
using RalmeMex.Models.Market;
using RalmeMex.Models.Service;

namespace RalmeMex.Models.Config;

public enum UnlockerSettingKind
{
    Toggle,
    Text,
    Integer,
    Decimal
}

/// <summary>
/// 解锁器 config.ini 里的一项：每项一个节，键名固定为 Value。
/// Requires 是父开关所在的节，为空表示没有父开关。
/// </summary>
public sealed record UnlockerSetting(
    string Section,
    string Label,
    string Hint,
    UnlockerSettingKind Kind,
    string Default,
    double Min = 0,
    double Max = 0,
    double Step = 1,
    string? Requires = null)
{
    public bool IsToggle => Kind == UnlockerSettingKind.Toggle;
}

public sealed record UnlockerCategory(
    string Key,
    string Name,
    string Summary,
    string Glyph,
    IReadOnlyList<UnlockerSetting> Settings);

/// <summary>
/// 解锁器插件（游戏目录 Plugins\UnlockerIsland）的配置：
/// config.ini 改名为 config.ini.off 即禁用；配置项写成 [节] Value=值，文件其余内容原样保留。
/// </summary>
public static class UnlockerConfig
{
    private const string DisabledSuffix = ".off";

    public static IReadOnlyList<UnlockerCategory> Categories { get; } =
    [
        new("fps", "帧率", "帧率由解锁器插件接管，改完后重启游戏生效。", "\uEC4A",
        [
            new("ShowFps", "显示帧率", "", UnlockerSettingKind.Toggle, "0"),
            new("FpsLimit", "帧率上限", "0 表示不限制。", UnlockerSettingKind.Integer, "60", 0, 1000, 1)
        ]),
        new("mod", "MOD", "游戏内的 MOD 开关浮窗。", "\uE7FC",
        [
            new("ModOverlay", "MOD 开关浮窗", "只写入解锁器的 config.ini，改完立即生效。", UnlockerSettingKind.Toggle, "0")
        ])
    ];

    public static IReadOnlyList<UnlockerSetting> AllSettings { get; } =
        Categories.SelectMany(c => c.Settings).ToList();

    private static string ConfigPath(string root) => Path.Combine(root, MarketInstaller.Norm(MarketInstallerKeys.UnlockerConfigPath));

    /// <summary>解锁器的 config.ini，停用时是 config.ini.off；都没有（没装）时为 null。</summary>
    internal static string? ExistingConfigFile(string root)
    {
        var path = ConfigPath(root);
        return File.Exists(path) ? path : File.Exists(path + DisabledSuffix) ? path + DisabledSuffix : null;
    }

    public static bool IsInstalled(string root) => ExistingConfigFile(root) is not null;

    public static bool IsEnabled(string root) => File.Exists(ConfigPath(root));

    /// <summary>启用 = config.ini.off 改回 config.ini；停用反之。已是目标状态时直接算成功。</summary>
    public static bool SetEnabled(string root, bool on)
    {
        var path = ConfigPath(root);
        var off = path + DisabledSuffix;
        try
        {
            if (on && !File.Exists(path) && File.Exists(off))
                File.Move(off, path);
            else if (!on && File.Exists(path))
                File.Move(path, off, overwrite: true);
            return File.Exists(on ? path : off);
        }
        catch (Exception ex)
        {
            LogService.Warn($"切换解锁器插件失败：{ex.Message}");
            return false;
        }
    }

    /// <summary>读出每个节的 Value（节名不分大小写）；停用时读 config.ini.off。</summary>
    public static Dictionary<string, string> Load(string root)
    {
        var path = ExistingConfigFile(root);
        try
        {
            if (path != null) return ReadValues(path);
        }
        catch (Exception ex)
        {
            LogService.Warn($"读取解锁器配置失败：{ex.Message}");
        }
        return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>这种 ini（帧率工具的 fps_unlock.ini 也是）里每个节的 Value，节名不分大小写；读不了时抛出。</summary>
    internal static Dictionary<string, string> ReadValues(string path)
    {
        var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        string? section = null;
        foreach (var raw in File.ReadAllLines(path))
        {
            var line = raw.Trim();
            if (line.StartsWith('[') && line.EndsWith(']'))
                section = line[1..^1].Trim();
            else if (section != null && TryValue(line, out var value))
                values[section] = value;
        }
        return values;
    }

    /// <summary>已安装解锁器的版本，取自市场安装记录；没有记录时为 null。</summary>
    public static string? InstalledVersion() => MarketInstaller.ReadRecord(MarketInstallerKeys.UnlockerItemId)?.Version;

    public static double GetNumber(IReadOnlyDictionary<string, string> values, UnlockerSetting setting)
    {
        var raw = values.TryGetValue(setting.Section, out var v) ? v : setting.Default;
        return double.Parse(Normalize(setting, raw), CultureInfo.InvariantCulture);
    }

    public static string GetText(IReadOnlyDictionary<string, string> values, UnlockerSetting setting)
        => values.TryGetValue(setting.Section, out var v) ? v : setting.Default;

    /// <summary>开关写成 "1"/"0"；数值按不变区域解析、限制在 Min..Max，解析不了就用默认值。</summary>
    public static string Normalize(UnlockerSetting setting, string raw)
    {
        var text = (raw ?? string.Empty).Trim();
        switch (setting.Kind)
        {
            case UnlockerSettingKind.Toggle:
                return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase)
                                   || text.Equals("yes", StringComparison.OrdinalIgnoreCase) ? "1" : "0";
            case UnlockerSettingKind.Text:
                return text;
        }
        if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
            || double.IsNaN(number) || double.IsInfinity(number))
            number = double.Parse(setting.Default, CultureInfo.InvariantCulture);
        if (setting.Kind == UnlockerSettingKind.Integer)
            number = Math.Round(number);
        number = Math.Clamp(number, setting.Min, setting.Max);
        return number.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>把 [Section] 的 Value 改成 value：节或键不存在就补上，其余行不动。</summary>
    public static bool Save(string root, UnlockerSetting setting, string value)
    {
        var path = ConfigPath(root);
        try
        {
            if (!File.Exists(path)) return false;
            var text = File.ReadAllText(path);
            var newline = text.Contains("\r\n") ? "\r\n" : "\n";
            var lines = text.Split('\n').ToList();
            var entry = "Value=" + value;

            var start = lines.FindIndex(l => l.Trim().Equals($"[{setting.Section}]", StringComparison.OrdinalIgnoreCase));
            if (start < 0)
            {
                // 追加新节：原文件末尾没有换行时先补一个。
                var tail = text.Length == 0 || text.EndsWith('\n') ? string.Empty : newline;
                text += $"{tail}[{setting.Section}]{newline}{entry}{newline}";
            }
            else
            {
                var end = lines.FindIndex(start + 1, l => l.TrimStart().StartsWith('['));
                if (end < 0) end = lines.Count;
                var at = lines.FindIndex(start + 1, end - start - 1, l => TryValue(l.Trim(), out _));
                if (at >= 0)
                    lines[at] = entry + (lines[at].EndsWith('\r') ? "\r" : string.Empty);
                else
                    lines.Insert(start + 1, entry + (lines[start].EndsWith('\r') ? "\r" : string.Empty));
                text = string.Join('\n', lines);
            }
            File.WriteAllText(path, text, new UTF8Encoding(false));
            return true;
        }
        catch (Exception ex)
        {
            LogService.Warn($"写入解锁器配置失败：{ex.Message}");
            return false;
        }
    }

    internal static bool TryValue(string line, out string value)
    {
        value = string.Empty;
        var eq = line.IndexOf('=');
        if (eq < 0 || !line[..eq].Trim().Equals("Value", StringComparison.OrdinalIgnoreCase)) return false;
        value = line[(eq + 1)..].Trim();
        return true;
    }
}
