using System.IO;
using RalmeMex.Models.Config;
using RalmeMex.Models.Market;
using RalmeMex.Models.Service;

namespace RalmeMex.Utils;

/// <summary>
/// 影子加载：3DMigoto 的 d3d11.dll / d3dx.ini 收在启动器数据目录里，游戏目录保持干净，
/// 由游戏目录里的解锁器（UnlockerLauncher.dll + Plugins\UnlockerIsland）预加载。
/// </summary>
public static class LoaderShadow
{
    public static string ShadowDir => AppPaths.Local("3dmloader");

    /// <summary>游戏目录里有解锁器入口 DLL，且解锁器插件处于启用状态。</summary>
    public static bool HasInjector(string? game) =>
        !string.IsNullOrWhiteSpace(game)
        && File.Exists(Path.Combine(game, MarketInstallerKeys.UnlockerLauncher))
        && UnlockerConfig.IsEnabled(game);
}
