using System.Net.Http;
using System.Security.Cryptography;

namespace RalmeMex.Models.Service;

/// <summary>
/// 增量更新：按清单的文件列表只下载与本地不同的文件，逐个校验后放进暂存目录。
/// 清单里的路径先经 <see cref="NormalizeRelativePath"/>，离开程序目录的路径一律拒绝。
/// </summary>
public static class IncrementalUpdate
{
    /// <summary>
    /// 把清单里的相对路径（/ 或 \ 分隔）换成本机分隔符。空路径、绝对路径、带盘符或冒号、
    /// 含空段、"." 或 ".." 段的路径抛出 InvalidDataException。
    /// </summary>
    public static string NormalizeRelativePath(string path)
    {
        string text = (path ?? string.Empty).Trim().Replace('\\', '/');
        if (text.Length == 0)
            throw new InvalidDataException("路径为空");
        if (text.Contains(':') || text.StartsWith('/'))
            throw new InvalidDataException($"不是相对路径：{path}");
        string[] parts = text.Split('/');
        if (parts.Any(p => p.Length == 0 || p == "." || p == ".."))
            throw new InvalidDataException($"路径越出程序目录：{path}");
        return string.Join(Path.DirectorySeparatorChar, parts);
    }

    /// <summary>把和程序目录里不一样的文件下载到 staged 下同一相对路径。</summary>
    internal static async Task StageAsync(HttpClient http, AppUpdateInfo info, string appDir, string staged,
        IProgress<double>? progress, CancellationToken ct)
    {
        var pending = info.Files
            .Where(f => !SameFile(Path.Combine(appDir, NormalizeRelativePath(f.Path)), f))
            .ToList();
        long total = Math.Max(1, pending.Sum(f => f.Size));
        long done = 0;
        foreach (UpdateFileEntry file in pending)
        {
            string relative = NormalizeRelativePath(file.Path);
            string url = info.FilesBase + string.Join('/', relative.Split(Path.DirectorySeparatorChar).Select(Uri.EscapeDataString));
            await DownloadVerifiedAsync(http, url, Path.Combine(staged, relative), file.Size, file.Sha256, ct);
            done += file.Size;
            progress?.Report((double)done / total);
        }
    }

    /// <summary>下载到 target，大小和 SHA-256 都对上才留下文件，否则删掉并抛出 InvalidDataException。</summary>
    internal static async Task DownloadVerifiedAsync(HttpClient http, string url, string target, long size, string sha256,
        CancellationToken ct, IProgress<double>? progress = null)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(target)!);
        string temp = target + ".part";
        using (HttpResponseMessage response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, ct))
        {
            response.EnsureSuccessStatusCode();
            await using Stream input = await response.Content.ReadAsStreamAsync(ct);
            await using FileStream output = new(temp, FileMode.Create, FileAccess.Write, FileShare.None, 81920, true);
            byte[] buffer = new byte[81920];
            long written = 0;
            int read;
            while ((read = await input.ReadAsync(buffer, ct)) > 0)
            {
                written += read;
                if (written > size)
                    break;
                await output.WriteAsync(buffer.AsMemory(0, read), ct);
                progress?.Report((double)written / size);
            }
        }

        string? error = new FileInfo(temp).Length != size ? "大小不符"
            : !string.Equals(HashOf(temp), sha256, StringComparison.OrdinalIgnoreCase) ? "SHA-256 不符"
            : null;
        if (error is not null)
        {
            File.Delete(temp);
            throw new InvalidDataException($"{error}：{url}");
        }
        File.Move(temp, target, overwrite: true);
    }

    private static bool SameFile(string local, UpdateFileEntry entry)
    {
        try
        {
            return File.Exists(local) && new FileInfo(local).Length == entry.Size &&
                   string.Equals(HashOf(local), entry.Sha256, StringComparison.OrdinalIgnoreCase);
        }
        catch (IOException)
        {
            return false;
        }
    }

    private static string HashOf(string path)
    {
        using FileStream stream = File.OpenRead(path);
        return Convert.ToHexStringLower(SHA256.HashData(stream));
    }
}
