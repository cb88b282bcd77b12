using RalmeMex.Models.Market;
using RalmeMex.Models.Service;

namespace RalmeMex.Models.Config;

/// <summary>帧率由谁接管：没有、解锁器插件、帧率工具。</summary>
public enum FpsChannel
{
    None,
    Unlocker,
    Tool
}

public sealed class FpsOptions
{
    /// <summary>可选的帧率上限，0 表示不限制。</summary>
    public static int[] Limits { get; } = { 30, 60, 90, 120, 144, 165, 240, 0 };

    public bool Show { get; set; }

    public int Limit { get; set; } = 60;
}

/// <summary>
/// 帧率设置存在装好的帧率插件读取的地方：解锁器插件的 config.ini（[ShowFps]、[FpsLimit] 两节，键名 Value，
/// 停用时是 config.ini.off），没有解锁器时存在帧率工具自己的 fps_unlock.ini，格式相同。文件其余内容原样保留。
/// </summary>
public static class FpsSettings
{
    private const string ShowSection = "ShowFps";
    private const string LimitSection = "FpsLimit";

    public static FpsChannel ResolveChannel(string root) =>
        UnlockerConfig.ExistingConfigFile(root) is not null ? FpsChannel.Unlocker
        : File.Exists(Path.Combine(root, MarketInstallerKeys.FpsToolExe)) ? FpsChannel.Tool
        : FpsChannel.None;

    public static FpsOptions Load(string root)
    {
        var options = new FpsOptions();
        string? path = ConfigFile(root);
        if (path is null || !File.Exists(path))
            return options;

        try
        {
            var values = UnlockerConfig.ReadValues(path);
            if (values.TryGetValue(ShowSection, out string? show))
                options.Show = show == "1" || show.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (values.TryGetValue(LimitSection, out string? text) && int.TryParse(text, out int limit))
                options.Limit = limit;
        }
        catch (Exception ex)
        {
            LogService.Warn($"读取帧率设置失败：{ex.Message}");
        }

        return options;
    }

    /// <summary>没有帧率插件或写入失败时返回 false。</summary>
    public static bool Save(string root, FpsOptions options)
    {
        string? path = ConfigFile(root);
        if (path is null)
            return false;

        try
        {
            var lines = File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
            SetValue(lines, ShowSection, options.Show ? "1" : "0");
            SetValue(lines, LimitSection, Math.Max(0, options.Limit).ToString(System.Globalization.CultureInfo.InvariantCulture));
            File.WriteAllLines(path + ".tmp", lines);
            File.Move(path + ".tmp", path, overwrite: true);
            return true;
        }
        catch (Exception ex)
        {
            LogService.Warn($"保存帧率设置失败：{ex.Message}");
            return false;
        }
    }

    private static string? ConfigFile(string root) => ResolveChannel(root) switch
    {
        FpsChannel.Unlocker => UnlockerConfig.ExistingConfigFile(root),
        FpsChannel.Tool => Path.Combine(root, MarketInstallerKeys.FpsConfigPath),
        _ => null,
    };

    /// <summary>把 [section] 的 Value 改成 value；没有这一节或这一行就补上。</summary>
    private static void SetValue(List<string> lines, string section, string value)
    {
        int start = lines.FindIndex(line => line.Trim().Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase));
        if (start < 0)
        {
            if (lines.Count > 0 && lines[^1].Trim().Length > 0)
                lines.Add(string.Empty);
            lines.Add("[" + section + "]");
            lines.Add("Value=" + value);
            return;
        }

        for (int index = start + 1; index < lines.Count && !lines[index].TrimStart().StartsWith('['); index++)
        {
            if (UnlockerConfig.TryValue(lines[index].Trim(), out _))
            {
                lines[index] = "Value=" + value;
                return;
            }
        }

        lines.Insert(start + 1, "Value=" + value);
    }
}
