using Microsoft.Win32;
using RalmeMex.Models.Service;

namespace RalmeMex.Models.Config;

/// <summary>开机自启：当前用户的 Run 键。</summary>
public static class StartupOptions
{
    private const string RunKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";

    private const string ValueName = "ColumbiaLauncher";

    /// <summary>开启时把启动器写进当前用户启动项，关闭时删掉；成功返回 true。</summary>
    public static bool ApplyAutoStart(bool enable)
    {
        try
        {
            using var key = Registry.CurrentUser.CreateSubKey(RunKeyPath, writable: true);
            if (enable) key.SetValue(ValueName, $"\"{AppLinks.ExecutablePath}\"");
            else key.DeleteValue(ValueName, throwOnMissingValue: false);
            return true;
        }
        catch (Exception ex)
        {
            LogService.Warn("写入开机自启失败：" + ex.Message);
            return false;
        }
    }
}
