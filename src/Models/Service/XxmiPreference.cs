using RalmeMex.Models.Config;

namespace RalmeMex.Models.Service;

/// <summary>MOD 是否装进 XXMI 的运行目录（而不是游戏目录）。</summary>
public static class XxmiPreference
{
    public static bool IsInstallToXxmiEnabled(AppSettings settings) => settings.InstallModsToXxmi;

    public static void SetInstallToXxmi(bool on) => AppSettings.Update(s => s.InstallModsToXxmi = on);
}
