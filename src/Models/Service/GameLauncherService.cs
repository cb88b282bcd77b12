using System.Diagnostics;
using System.Linq;
using RalmeMex.Models.Enum;

namespace RalmeMex.Models.Service;

/// <summary>
/// 游戏进程：按区服找到正在运行的客户端。
/// </summary>
public static class GameLauncherService
{
    /// <summary>区服对应的客户端程序名（不含 .exe）。</summary>
    public static string ExecutableName(ServerRegionType region) =>
        region == ServerRegionType.OS ? "GenshinImpact" : "YuanShen";

    /// <summary>正在运行的该区服客户端；没有则为 null。</summary>
    public static Process? GetRunningProcess(ServerRegionType region) =>
        Process.GetProcessesByName(ExecutableName(region)).FirstOrDefault();
}
