using System;
using System.IO;
using System.Text.Json;
using RalmeMex.Models.Enum;
using RalmeMex.Models.Service;

namespace RalmeMex.Models.Config;

/// <summary>
/// 启动器设置：存放在数据目录的 launcher-settings.json。
/// Load 每次返回一份独立副本；Update 在锁内读取、修改并写回。
/// </summary>
public sealed class AppSettings
{
    private static readonly object FileLock = new();

    private static readonly JsonSerializerOptions JsonOptions = new() { WriteIndented = true };

    internal static string FilePath => AppPaths.Local("launcher-settings.json");

    // 游戏
    public string? GameInstallPath { get; set; }
    public string? GameVersion { get; set; }
    public ServerRegionType Region { get; set; } = ServerRegionType.CN;
    public VoiceLanguageType VoiceLanguage { get; set; }

    // 启动
    public string? StartGameArgument { get; set; }
    public bool EnablePopupWindow { get; set; }
    public bool AutoStartWithWindows { get; set; }
    public bool StartupSoundEnabled { get; set; }
    public string? StartupSoundPath { get; set; }
    public bool EnableCpuAffinity { get; set; }
    public bool ReleaseMemoryAfterLaunch { get; set; }
    public int CpuWarningThreshold { get; set; } = 90;

    // 私服与代理
    public bool EnableProxy { get; set; }
    public string ProxyAddress { get; set; } = string.Empty;
    public bool EnableDalnolix { get; set; }
    public string? DalnolixServerId { get; set; }
    public DalnolixServerType DalnolixServer { get; set; }

    // 外观
    public string? ThemeMode { get; set; }
    public string? AccentColor { get; set; }
    public bool UseAcrylicBackdrop { get; set; }
    public int OverlayOpacity { get; set; } = 40;
    public int NoticeViewMode { get; set; }

    // 背景音乐
    public bool EnableBackgroundMusic { get; set; }
    public int BackgroundMusicVolume { get; set; } = 40;
    public string? MusicTrackId { get; set; }

    // 截图
    public bool ScreenshotHotkeyEnabled { get; set; }
    public string? ScreenshotHotkey { get; set; }
    public string? ScreenshotDirectory { get; set; }

    // MOD 市场
    public bool InstallModsToXxmi { get; set; }

    // 测试版、开发者与安全
    public bool BetaApproved { get; set; }
    public int BetaUid { get; set; }
    public string? BetaSkippedVersion { get; set; }
    public bool DevTemporaryAuthorized { get; set; }
    public string? PluginSignaturePolicy { get; set; }
    public bool VerifyServerCertificate { get; set; }

    // 首次运行
    public string? AgreementAcceptedVersion { get; set; }
    public bool IntroTourPlayed { get; set; }

    /// <summary>读取设置；文件缺失或损坏时返回默认值，从不抛异常。</summary>
    public static AppSettings Load()
    {
        lock (FileLock)
        {
            try
            {
                if (File.Exists(FilePath))
                    return JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(FilePath), JsonOptions) ?? new AppSettings();
            }
            catch (Exception ex)
            {
                LogService.Warn($"读取设置失败，使用默认值：{ex.Message}");
            }

            return new AppSettings();
        }
    }

    /// <summary>读取、修改并写回设置。</summary>
    public static void Update(Action<AppSettings> mutate)
    {
        lock (FileLock)
        {
            var settings = Load();
            mutate(settings);
            Directory.CreateDirectory(AppPaths.LocalAppDataRoot);
            var temp = FilePath + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(settings, JsonOptions));
            File.Move(temp, FilePath, true);
        }
    }
}
