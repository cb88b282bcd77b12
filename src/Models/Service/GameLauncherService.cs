using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Runtime.InteropServices;
using RalmeMex.Models.Config;
using RalmeMex.Models.Enum;

namespace RalmeMex.Models.Service;

/// <summary>
/// 游戏进程：按区服找到正在运行的客户端，以及启动游戏。
/// </summary>
public static partial class GameLauncherService
{
    /// <summary>Unity 的无边框窗口参数。</summary>
    private const string PopupWindowArgument = "-popupwindow";

    /// <summary>区服对应的客户端程序名（不含 .exe）。</summary>
    public static string ExecutableName(ServerRegionType region) =>
        region == ServerRegionType.OS ? "GenshinImpact" : "YuanShen";

    /// <summary>正在运行的该区服客户端；没有则为 null。</summary>
    public static Process? GetRunningProcess(ServerRegionType region) =>
        Process.GetProcessesByName(ExecutableName(region)).FirstOrDefault();

    /// <summary>
    /// 启动游戏：补丁改动没处理完时拒绝；缺关键文件先从本地备份补回，补不回也拒绝；
    /// 然后带着设置里的启动参数运行该区服的客户端，再按高级设置调整 CPU 亲和性、释放启动器内存。
    /// 拒绝或失败时抛出异常，消息可以直接给用户看。
    /// </summary>
    public static async Task<Process> StartAsync(AppSettings settings, CancellationToken ct = default)
    {
        var root = settings.GameInstallPath;
        if (string.IsNullOrWhiteSpace(root) || !Directory.Exists(root))
            throw new InvalidOperationException("还没设置游戏目录，先去设置里选一下。");

        ThrowIfUpdatePending(root);

        // RepairAsync inspects first and only touches the files that are missing. Only the files
        // still missing go into the message, restored ones are fine.
        var files = await GameFileRepairService.RepairAsync(root, ct);
        if (!files.Healthy)
            throw new InvalidOperationException(GameFileRepairService.Describe(files with { Missing = files.Unrecoverable, Restored = [] }));

        var arguments = settings.StartGameArgument?.Trim() ?? string.Empty;
        if (settings.EnablePopupWindow) arguments = (arguments + " " + PopupWindowArgument).Trim();
        var exe = Path.Combine(root, ExecutableName(settings.Region) + ".exe");
        // Shell execute lets Windows ask for the elevation the client's manifest requires.
        var process = Process.Start(new ProcessStartInfo(exe, arguments) { WorkingDirectory = root, UseShellExecute = true })
            ?? throw new InvalidOperationException("游戏进程没有启动。");
        LogService.Info($"已启动游戏：{exe} {arguments}");

        if (settings.EnableCpuAffinity) ApplyCpuAffinity(process);
        if (settings.ReleaseMemoryAfterLaunch) ReleaseLauncherMemory();
        _ = PlayTimeService.RecordAsync(process);
        return process;
    }

    /// <summary>补丁改动还在工作目录里时抛出 LdiffPendingUpdateException。</summary>
    static partial void ThrowIfUpdatePending(string gameRoot);

    /// <summary>让出 0 号核心：游戏只跑在其余的核心上。</summary>
    private static void ApplyCpuAffinity(Process process)
    {
        int count = Math.Min(Environment.ProcessorCount, 63);
        if (count < 2) return;
        try { process.ProcessorAffinity = (nint)((1L << count) - 2); }
        catch (Exception ex) { LogService.Warn("设置 CPU 亲和性失败：" + ex.Message); }
    }

    /// <summary>游戏起来以后，把启动器自己占的内存还给系统。</summary>
    private static void ReleaseLauncherMemory()
    {
        GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
        GC.Collect();
        if (OperatingSystem.IsWindows())
            SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
    }

    [DllImport("kernel32.dll")]
    private static extern bool SetProcessWorkingSetSize(nint process, nint minimumSize, nint maximumSize);
}
