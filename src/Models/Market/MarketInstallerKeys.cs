namespace RalmeMex.Models.Market;

/// <summary>
/// 安装器使用的稳定键与路径常量。变更会影响安装记录读写。
/// </summary>
public static class MarketInstallerKeys
{
    /// <summary>
    /// 指令加载器的逻辑键。
    /// </summary>
    public const string Loader = "loader";

    /// <summary>
    /// 指令加载器市场条目 ID。
    /// </summary>
    public const string LoaderItemId = "gimi-loader";

    /// <summary>
    /// DALNOLIX FPS 解锁市场条目 ID。
    /// </summary>
    public const string FpsItemId = "dalnolix-fps";

    /// <summary>
    /// 玩家 MOD 总目录名。
    /// </summary>
    public const string ModsRoot = "Mods";

    /// <summary>
    /// FPS 解锁配置文件名。
    /// </summary>
    public const string FpsConfigPath = "fps_unlock.ini";

    /// <summary>
    /// 原生 FPS 解锁配置文件名。
    /// </summary>
    public const string FpsNativeConfigPath = "fps_config.ini";

    /// <summary>
    /// DALNOLIX FPS 解锁工具可执行文件名。
    /// </summary>
    public const string FpsToolExe = "unlockfps.exe";

    /// <summary>
    /// DALNOLIX 解锁器市场条目 ID。
    /// </summary>
    public const string UnlockerItemId = "dalnolix-unlocker";

    /// <summary>
    /// 解锁器入口 DLL 文件名。
    /// </summary>
    public const string UnlockerLauncher = "UnlockerLauncher.dll";

    /// <summary>
    /// 解锁器用户配置文件路径。
    /// </summary>
    public const string UnlockerConfigPath = @"Plugins\UnlockerIsland\config.ini";

    /// <summary>
    /// 用于探测加载器已安装的文件（相对目标前缀）。d3d11.dll、d3dx.ini。
    /// </summary>
    public static readonly string[] LoaderProbeFiles = { "d3d11.dll", "d3dx.ini" };
}
