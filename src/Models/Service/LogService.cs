using System;
using System.IO;

namespace RalmeMex.Models.Service;

/// <summary>启动器日志：带时间戳追加到数据目录的 launcher.log，写不进去就算了，从不抛异常。</summary>
public static class LogService
{
    private static readonly object FileLock = new();

    public static void Debug(string message) => Write("DEBUG", message);

    public static void Info(string message) => Write("INFO", message);

    public static void Warn(string message) => Write("WARN", message);

    public static void Error(string message, Exception ex) => Write("ERROR", $"{message} | {ex}");

    private static void Write(string level, string message)
    {
        try
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}{Environment.NewLine}";
            lock (FileLock)
            {
                Directory.CreateDirectory(AppPaths.LocalAppDataRoot);
                File.AppendAllText(AppPaths.Local("launcher.log"), line);
            }
        }
        catch
        {
            // Logging must never break the caller.
        }
    }
}
