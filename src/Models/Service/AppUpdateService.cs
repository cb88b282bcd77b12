using System.Diagnostics;
using System.IO.Compression;
using System.Net.Http;
using RalmeMex.Models.Config;

namespace RalmeMex.Models.Service;

/// <summary>
/// 启动器自更新：下载（主地址失败依次换镜像）→ 校验大小与 SHA-256 → 解到程序目录下的 .update 暂存，
/// 再由一个脚本在本进程退出后把暂存文件覆盖进程序目录、删掉清单的 remove 项并重新启动。
/// .update 由「存储」设置页清理。
/// </summary>
public sealed class AppUpdateService
{
    private static readonly HttpClient Http = CertificatePolicy.CreateClient(
        TimeSpan.FromMinutes(30), $"ColumbiaLauncher/{AppVersion.Current} (Windows)", "*/*");

    private readonly string _appDir = AppContext.BaseDirectory;

    public string UpdateDir => Path.Combine(_appDir, ".update");

    /// <summary>下载并校验，返回暂存目录（其中的文件按相对路径覆盖到程序目录）。</summary>
    public async Task<string> PrepareAsync(AppUpdateInfo info, IProgress<double>? progress, CancellationToken ct = default)
    {
        string work = Path.Combine(UpdateDir, info.Version);
        string staged = Path.Combine(work, "files");
        if (Directory.Exists(staged))
            Directory.Delete(staged, recursive: true);
        Directory.CreateDirectory(staged);

        if (info.Files.Count > 0 && !string.IsNullOrEmpty(info.FilesBase))
        {
            await IncrementalUpdate.StageAsync(Http, info, _appDir, staged, progress, ct);
            return staged;
        }

        string package = Path.Combine(work, info.PackageName);
        Exception? last = null;
        foreach (string url in new[] { info.PackageUrl }.Concat(info.MirrorUrls))
        {
            try
            {
                await IncrementalUpdate.DownloadVerifiedAsync(Http, url, package, info.PackageSize, info.Sha256, ct, progress);
                last = null;
                break;
            }
            catch (Exception ex) when (ex is not OperationCanceledException || !ct.IsCancellationRequested)
            {
                LogService.Warn($"更新包下载失败（{url}）：{ex.Message}");
                last = ex;
            }
        }
        if (last is not null)
            throw new InvalidDataException("所有下载地址都失败了：" + last.Message, last);

        // ExtractToDirectory refuses entries that would land outside the target folder.
        ZipFile.ExtractToDirectory(package, staged, overwriteFiles: true);
        return staged;
    }

    /// <summary>
    /// 写出并启动替换脚本：等本进程退出 → 复制暂存文件 → 删除 remove 项 → 启动新版本。
    /// 调用方随后释放单实例锁并退出本进程。
    /// </summary>
    public void StartApply(AppUpdateInfo info, string staged)
    {
        string appDir = _appDir.TrimEnd('\\', '/');
        var lines = new List<string>
        {
            $"Wait-Process -Id {Environment.ProcessId} -ErrorAction SilentlyContinue",
            $"Copy-Item -Path '{Quote(staged)}\\*' -Destination '{Quote(appDir)}' -Recurse -Force",
        };
        foreach (string removed in info.RemovedFiles)
        {
            string target = Path.Combine(appDir, IncrementalUpdate.NormalizeRelativePath(removed));
            lines.Add($"Remove-Item -LiteralPath '{Quote(target)}' -Recurse -Force -ErrorAction SilentlyContinue");
        }
        lines.Add($"Start-Process -FilePath '{Quote(AppLinks.ExecutablePath)}'");

        string script = Path.Combine(UpdateDir, "apply-update.ps1");
        File.WriteAllLines(script, lines);
        Process.Start(new ProcessStartInfo("powershell.exe",
            $"-NoProfile -ExecutionPolicy Bypass -WindowStyle Hidden -File \"{script}\"")
        {
            UseShellExecute = false,
            CreateNoWindow = true
        });
        LogService.Info($"更新 {info.Version} 已暂存，退出后安装");
    }

    private static string Quote(string text) => text.Replace("'", "''");
}
