/*
 * Edits advanced settings. On load, the toggles and slider are filled from AppSettings.Load. Save
 * writes them back through AppSettings.Update. The device-info button shows the full or a
 * shortened device ID, depending on two authorization flags.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages.SettingPages;

public sealed partial class AdvancedSettingPage : Page
{
    public AdvancedSettingPage()
    {
        InitializeComponent();
        Loaded += (_, _) =>
        {
            var s = AppSettings.Load();
            CpuAffinityToggle.IsOn = s.EnableCpuAffinity;
            CpuThresholdSlider.Value = s.CpuWarningThreshold;
            ReleaseMemoryToggle.IsOn = s.ReleaseMemoryAfterLaunch;
        };
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        bool affinity = CpuAffinityToggle.IsOn;
        bool release = ReleaseMemoryToggle.IsOn;
        // The slider holds a double, and the cast truncates, so 79.6 is stored as 79.
        int threshold = (int)CpuThresholdSlider.Value;
        AppSettings.Update(s =>
        {
            s.EnableCpuAffinity = affinity;
            s.CpuWarningThreshold = threshold;
            s.ReleaseMemoryAfterLaunch = release;
        });
        StatusText.Text = "已保存。";
    }

    private void DeviceInfo_Click(object sender, RoutedEventArgs e)
    {
        var s = AppSettings.Load();
        // Either flag alone grants the full view, which adds the machine name.
        bool authorized = s.DevTemporaryAuthorized || s.BetaApproved;
        // The short form takes only the first eight characters of DeviceId, so the range requires
        // an ID at least eight long.
        StatusText.Text = authorized
            ? $"设备 ID：{LicenseService.DeviceId}\n系统：{Environment.OSVersion}\n机器名：{Environment.MachineName}"
            : $"设备 ID：{LicenseService.DeviceId[..8]}…（完整信息需开发者授权）\n系统：{Environment.OSVersion}";
    }
}
