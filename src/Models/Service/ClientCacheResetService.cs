/*
 * Undoes local state a game client leaves behind, so the client behaves as if it had never
 * started. First the region's Persistent cache folder is moved into a timestamped quarantine
 * folder under the game root. Then the known per-user registry keys are deleted, after their value
 * names are logged. Reset runs both steps in that order, gathers moved paths, cleared keys and
 * error messages into a ResetResult, and does not throw. A failure in one move or one key is
 * recorded and the remaining work continues.
 */
using Microsoft.Win32;
using RalmeMex.Models.Enum;

namespace RalmeMex.Models.Service;

/// <summary>
///     重置一个"客户端从未启动过"会发生的本地状态。
///
///     两样东西需要处理：
///     1. Persistent/—— 游戏数据目录下的缓存目录，挪到快照区而不是删掉。
///     2. 注册表 HKCU 下客户端自己写入的 Key，整棵清掉。
///
///     这里只动「不在游戏自己控制范围内」的东西，绝不碰游戏资源文件本身。
/// </summary>
public static class ClientCacheResetService
{
    /// <summary>游戏客户端在 HKCU 下的缓存 Key。</summary>
    private static readonly string[] RegistryPaths =
    [
        @"Software\miHoYo\Genshin Impact",
        @"Software\Cognosphere\Genshin Impact"
    ];

    /// <summary>
    ///     清掉上述两项。调用方自己保证：刚下载/导入完，或者认定客户端从未运行过。
    ///     任何一步失败都不抛出——这是恢复手段，失败不能反过来阻断启动。
    /// </summary>
    public static ResetResult Reset(string gameRoot, ServerRegionType region)
    {
        var cleared = new List<string>();
        var failures = new List<string>();
        string? backup = null;

        try
        {
            // A blank or missing root returns early with Changed false and empty lists, and
            // nothing is touched.
            if (string.IsNullOrWhiteSpace(gameRoot) || !Directory.Exists(gameRoot))
                return new ResetResult { Changed = false };

            backup = MovePersistentAside(gameRoot, region, failures);
            cleared.AddRange(ClearRegistry(failures));
        }
        catch (Exception ex)
        {
            // Exceptions not caught inside the helpers end up here, for example one from creating
            // the quarantine folder. The registry step is then skipped.
            failures.Add(ex.Message);
            LogService.Warn($"重置客户端缓存失败（不影响启动）: {ex.Message}");
        }

        // Changed is true when the folder was moved or at least one key was deleted, so a failed
        // move plus a deleted key still counts as a change.
        var changed = backup is not null || cleared.Count > 0;
        if (changed)
            LogService.Info($"已重置客户端缓存：Persistent→{backup ?? "未动"}，注册表 {cleared.Count} 项");

        return new ResetResult
        {
            Changed = changed,
            PersistentBackup = backup,
            ClearedRegistry = cleared,
            Failures = failures
        };
    }

    /// <summary>优先按区服匹配数据目录，回退到另一侧。</summary>
    private static string? ResolveDataFolder(string root, ServerRegionType region)
    {
        // The default region value tries the first folder name first; any other region tries the
        // second name first. Each falls back to the other name.
        var primary = region == default(ServerRegionType) ? "YuanShen_Data" : "GenshinImpact_Data";
        var other = region == default(ServerRegionType) ? "GenshinImpact_Data" : "YuanShen_Data";
        foreach (var folder in new[] { primary, other })
        {
            var path = Path.Combine(root, folder);
            if (Directory.Exists(path)) return path;
        }

        return null;
    }

    /// <summary>把 Persistent 挪到快照区而不是删掉，保留取证材料。</summary>
    private static string? MovePersistentAside(string root, ServerRegionType region, List<string> failures)
    {
        var dataFolder = ResolveDataFolder(root, region);
        if (dataFolder is null) return null;

        var persistent = Path.Combine(dataFolder, "Persistent");
        // With no data folder, or no Persistent inside it, there is nothing to move, and null
        // keeps this step from counting as a change.
        if (!Directory.Exists(persistent)) return null;

        var quarantine = Path.Combine(root, ".cyronex", "quarantine");
        Directory.CreateDirectory(quarantine);
        // The timestamp has one-second resolution, so two resets within the same second target the
        // same name, and the second move lands in failures.
        var dest = Path.Combine(quarantine, $"persistent-{DateTime.Now:yyyyMMdd-HHmmss}");

        try
        {
            Directory.Move(persistent, dest);
            return dest;
        }
        catch (Exception ex)
        {
            failures.Add($"Persistent 备份失败: {ex.Message}");
            LogService.Warn($"Persistent 备份失败: {ex.Message}");
            return null;
        }
    }

    private static IEnumerable<string> ClearRegistry(List<string> failures)
    {
        var cleared = new List<string>();
        foreach (var path in RegistryPaths)
            try
            {
                // Opened read-only just to test existence and read value names. A missing key is
                // skipped and counts as neither cleared nor failed.
                using var probe = Registry.CurrentUser.OpenSubKey(path, false);
                if (probe is null) continue;

                // 清空前把它捞出来留证——排查"这台机器为什么变成首次安装"靠这个。
                DumpKey(probe, path);

                // With false, a key that vanishes between the probe and the delete does not throw,
                // and the path is still listed as cleared.
                Registry.CurrentUser.DeleteSubKeyTree(path, false);
                cleared.Add(path);
                LogService.Info($"已清掉客户端平台缓存：HKCU\\{path}");
            }
            catch (Exception ex)
            {
                // Each key has its own try, so a failure on one key does not stop the other.
                failures.Add($"注册表 {path}: {ex.Message}");
                LogService.Warn($"清理注册表 {path} 失败: {ex.Message}");
            }

        return cleared;
    }

    private static void DumpKey(RegistryKey key, string path)
    {
        try
        {
            var names = key.GetValueNames();
            // Only the count and at most the first 20 value names are logged, never the values
            // themselves.
            LogService.Info($"清空前 HKCU\\{path} 有 {names.Length} 个值：" + string.Join(", ", names.Take(20)));
        }
        catch
        {
            // 取证失败不影响清理
        }
    }

    /// <summary>本次重置实际动到了哪些东西。</summary>
    public sealed record ResetResult
    {
        /// <summary>是否真的清掉了一个残留目标；没有残留时为 false。</summary>
        public bool Changed { get; init; }

        /// <summary>被挪走的 Persistent 在快照区的去向。</summary>
        public string? PersistentBackup { get; init; }

        /// <summary>被清掉的注册表 Key。</summary>
        public IReadOnlyList<string> ClearedRegistry { get; init; } = [];

        /// <summary>失败项，仅供日志与诊断；恢复路径本身不会因此失败。</summary>
        public IReadOnlyList<string> Failures { get; init; } = [];
    }
}
