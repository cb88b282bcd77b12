using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using RalmeMex.Models.Config;
using SharpCompress.Archives;
using SharpCompress.Common;

namespace RalmeMex.Models.Service;

/// <summary>
/// BetterGI 便携版：从官方 GitHub Release 读取最新版的 *.7z，下载并解压到启动器数据目录。
/// </summary>
public static class BetterGiDownloadService
{
    private const string LatestReleaseUrl = "https://api.github.com/repos/babalae/better-genshin-impact/releases/latest";

    private static readonly HttpClient Http = CertificatePolicy.CreateClient(
        TimeSpan.FromMinutes(30), $"ColumbiaLauncher/{AppVersion.Current} (Windows)", "application/vnd.github+json");

    public sealed class ReleaseInfo
    {
        public string Version { get; init; } = string.Empty;
        public string Name { get; init; } = string.Empty;
        public long Size { get; init; }
        public string Notes { get; init; } = string.Empty;
        public string DownloadUrl { get; init; } = string.Empty;
    }

    public sealed class ProgressInfo
    {
        public int Percent { get; init; }
        public string Status { get; init; } = string.Empty;
    }

    /// <summary>安装目录。</summary>
    public static string InstallDir => AppPaths.Local("BetterGI");

    /// <summary>最新 Release 里的便携版 .7z；没有则为 null。</summary>
    public static async Task<ReleaseInfo?> GetLatestAsync()
    {
        using var doc = JsonDocument.Parse(await Http.GetStringAsync(LatestReleaseUrl));
        var root = doc.RootElement;
        if (!root.TryGetProperty("assets", out var assets)) return null;
        var asset = assets.EnumerateArray().FirstOrDefault(a =>
            a.GetProperty("name").GetString()?.EndsWith(".7z", StringComparison.OrdinalIgnoreCase) == true);
        if (asset.ValueKind != JsonValueKind.Object) return null;
        return new ReleaseInfo
        {
            Version = root.GetProperty("tag_name").GetString() ?? string.Empty,
            Name = asset.GetProperty("name").GetString() ?? string.Empty,
            Size = asset.TryGetProperty("size", out var size) ? size.GetInt64() : 0,
            Notes = root.TryGetProperty("body", out var body) ? body.GetString() ?? string.Empty : string.Empty,
            DownloadUrl = asset.GetProperty("browser_download_url").GetString() ?? string.Empty,
        };
    }

    /// <summary>下载并解压，返回 BetterGI.exe 的路径（找不到时返回安装目录）。</summary>
    public static async Task<string> InstallAsync(ReleaseInfo release, IProgress<ProgressInfo> progress)
    {
        Directory.CreateDirectory(InstallDir);
        var archivePath = Path.Combine(Path.GetTempPath(), release.Name.Length > 0 ? release.Name : "BetterGI.7z");
        try
        {
            using (var response = await Http.GetAsync(release.DownloadUrl, HttpCompletionOption.ResponseHeadersRead))
            {
                response.EnsureSuccessStatusCode();
                long total = response.Content.Headers.ContentLength ?? release.Size;
                await using var source = await response.Content.ReadAsStreamAsync();
                await using var target = File.Create(archivePath);
                var buffer = new byte[81920];
                long done = 0;
                int read;
                while ((read = await source.ReadAsync(buffer)) > 0)
                {
                    await target.WriteAsync(buffer.AsMemory(0, read));
                    done += read;
                    int percent = total > 0 ? (int)(done * 90 / total) : 0;
                    progress.Report(new ProgressInfo { Percent = percent, Status = $"正在下载 {done / 1048576.0:F1} MB" });
                }
            }

            progress.Report(new ProgressInfo { Percent = 92, Status = "正在解压…" });
            await Task.Run(() =>
            {
                using var archive = ArchiveFactory.Open(archivePath);
                foreach (var entry in archive.Entries.Where(e => !e.IsDirectory))
                    entry.WriteToDirectory(InstallDir, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
            });
        }
        finally
        {
            File.Delete(archivePath);
        }

        progress.Report(new ProgressInfo { Percent = 100, Status = "安装完成" });
        return Directory.EnumerateFiles(InstallDir, "BetterGI.exe", SearchOption.AllDirectories).FirstOrDefault() ?? InstallDir;
    }
}
