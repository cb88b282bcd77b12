/*
 * Finds the bundled animated background video under the app's Assets\Backgrounds folder and tests
 * whether a given path refers to it. The lookup runs once, and its result, including null, is
 * cached for the rest of the process.
 */
using System;
using System.IO;
using RalmeMex.Models.Service;

namespace RalmeMex.Models.Helper;

/// <summary>
/// 内置动态启动背景文件位置。
/// 优先 launcher-bg.webm，缺失则回退 launcher-bg.mp4。
/// </summary>
internal static class BuiltinBackground
{
    private static readonly string[] Candidates = { "launcher-bg.webm", "launcher-bg.mp4" };

    private static string _resolved;
    private static bool _resolvedOnce;

    /// <summary>
    /// 当前可用的内置背景视频绝对路径（按候选优先级），不存在则为 null。
    /// </summary>
    public static string VideoPath
    {
        get
        {
            if (_resolvedOnce) return _resolved;
            // The flag is set before searching, so a failed search or an exception also caches
            // null, and a file added later is not detected.
            _resolvedOnce = true;
            try
            {
                foreach (string name in Candidates)
                {
                    // Directory here refers to this class's property, not System.IO.Directory.
                    string p = Path.Combine(Directory, name);
                    if (File.Exists(p)) { _resolved = p; return _resolved; }
                }
            }
            catch (Exception ex)
            {
                LogService.Debug("查找内置动态背景失败：" + ex.Message);
            }
            return null;
        }
    }

    /// <summary>
    /// 源视频所在目录（Assets\Backgrounds）。
    /// </summary>
    public static string Directory =>
        Path.Combine(AppContext.BaseDirectory, "Assets", "Backgrounds");

    /// <summary>
    /// 给定的背景图路径是否就是内置动态背景。
    /// </summary>
    public static bool IsBuiltin(string path)
    {
        if (string.IsNullOrEmpty(path)) return false;
        string video = VideoPath;
        if (video == null) return false;
        try
        {
            // Both paths are made absolute and compared case-insensitively, so relative or
            // differently cased forms of the video path still match; a path that GetFullPath
            // rejects yields false.
            return string.Equals(
                Path.GetFullPath(path),
                Path.GetFullPath(video),
                StringComparison.OrdinalIgnoreCase);
        }
        catch { return false; }
    }
}
