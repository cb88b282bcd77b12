using RalmeMex.Models.Market;

namespace RalmeMex.Models.Service;

/// <summary>XXMI 模式：MOD 放在 XXMI 启动器的 GIMI 运行目录里，由 XXMI 注入游戏。</summary>
public static class XxmiLaunchService
{
    /// <summary>%AppData%\XXMI Launcher\GIMI。</summary>
    public static string RuntimeRoot => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "XXMI Launcher", "GIMI");

    /// <summary>
    /// 确保运行目录和其中的 Mods 目录存在并返回运行目录；还没选游戏目录时返回空串。
    /// 每次读取安装目录都会调用：只建缺少的目录，重复调用没有副作用。
    /// </summary>
    public static string PrepareRuntime(string? game)
    {
        if (string.IsNullOrWhiteSpace(game)) return string.Empty;
        var runtime = RuntimeRoot;
        Directory.CreateDirectory(Path.Combine(runtime, MarketInstallerKeys.ModsRoot));
        return runtime;
    }
}
