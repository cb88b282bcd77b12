using RalmeMex.Models.Market;

namespace RalmeMex.Models.Service;

/// <summary>
/// 3DM 修补：按 <see cref="ModHealthCheck"/> 的可修项逐步处理——从市场装加载器、建 Mods 目录、
/// 给 d3dx.ini 的 [Include] 补上 Mods 的引入与 DISABLED 排除，最后再自检一遍。
/// </summary>
public static class Loader3DMRepair
{
    public static async Task<RepairResult> RepairAsync(string root, IProgress<string>? progress, CancellationToken ct = default)
    {
        var result = new RepairResult { GameRoot = root ?? string.Empty };
        var before = ModHealthCheck.Run(root);
        if (string.IsNullOrWhiteSpace(root) || !Directory.Exists(root))
        {
            result.Final = before;
            return result;
        }

        var dll = Path.Combine(root, "d3d11.dll");
        if (!MarketInstaller.IsLoaderInstalled(root) || !ModHealthCheck.IsX64Dll(dll))
            result.Steps.Add(await InstallLoaderAsync(root, progress, ct).ConfigureAwait(false));

        var mods = Path.Combine(root, MarketInstallerKeys.ModsRoot);
        if (!Directory.Exists(mods))
        {
            progress?.Report("正在创建 Mods 目录…");
            Directory.CreateDirectory(mods);
            result.Steps.Add(new RepairStep { Title = "创建 Mods 目录", Ok = true, Detail = mods });
        }

        var ini = Path.Combine(root, "d3dx.ini");
        if (File.Exists(ini))
        {
            var include = ModHealthCheck.ReadInclude(ini);
            var missing = new[] { ModHealthCheck.IncludeMods, ModHealthCheck.ExcludeDisabled }.Where(l => !include.Contains(l)).ToList();
            if (missing.Count > 0)
            {
                progress?.Report("正在修改 d3dx.ini…");
                var step = new RepairStep { Title = "d3dx.ini 引入 Mods 目录" };
                try
                {
                    if (!File.Exists(ini + ".bak")) File.Copy(ini, ini + ".bak");
                    var lines = File.ReadAllLines(ini).ToList();
                    var at = lines.FindIndex(l => l.Trim().Equals("[Include]", StringComparison.OrdinalIgnoreCase));
                    if (at < 0)
                    {
                        lines.Add(string.Empty);
                        lines.Add("[Include]");
                        at = lines.Count - 1;
                    }
                    lines.InsertRange(at + 1, missing);
                    File.WriteAllLines(ini, lines);
                    step.Ok = true;
                    step.Detail = "已加入：" + string.Join("；", missing) + "\n原文件备份为 d3dx.ini.bak";
                }
                catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
                {
                    step.Detail = ex.Message;
                }
                result.Steps.Add(step);
            }
        }

        var after = ModHealthCheck.Run(root);
        foreach (var item in after.Items.Where(i => i.State == CheckState.Pass))
            item.Fixed = before.Items.Any(b => b.Title == item.Title && b.State is CheckState.Fail or CheckState.Warn);
        result.Final = after;
        return result;
    }

    /// <summary>装市场里的加载器（推荐的优先）。</summary>
    private static async Task<RepairStep> InstallLoaderAsync(string root, IProgress<string>? progress, CancellationToken ct)
    {
        var step = new RepairStep { Title = "安装 3DMigoto 加载器" };
        progress?.Report("正在安装加载器…");
        if (!MarketCatalog.Current.Any(i => i.IsLoader))
            await MarketCatalog.RefreshAsync(ct).ConfigureAwait(false);
        var loader = MarketCatalog.Current.Where(i => i.IsLoader).OrderByDescending(i => i.Featured).FirstOrDefault();
        if (loader == null)
        {
            step.Detail = Lang.MarketPage_NoLoaderItem;
            return step;
        }
        try
        {
            await MarketInstaller.InstallAsync(loader, root, new Relay(p => progress?.Report($"{p.Percent}%  {p.Status}")), ct)
                .ConfigureAwait(false);
            step.Ok = MarketInstaller.IsLoaderInstalled(root);
            step.Detail = $"{loader.Name} v{loader.Version}";
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            step.Detail = ex.Message;
        }
        return step;
    }

    /// <summary>直接转发的进度（调用方的 IProgress 自己负责回到界面线程）。</summary>
    private sealed class Relay(Action<MarketProgress> report) : IProgress<MarketProgress>
    {
        public void Report(MarketProgress value) => report(value);
    }
}
