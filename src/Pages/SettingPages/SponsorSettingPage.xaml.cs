/*
 * Shows the sponsor launch count and the next prompt milestone, reading both from SponsorService
 * on every refresh. The resume button calls the service and then refreshes the display.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages.SettingPages;

/// <summary>
/// 赞助设置页：展示启动计数与下一个提示里程碑，并提供恢复提示的入口。
/// </summary>
public sealed partial class SponsorSettingPage : Page
{
    public SponsorSettingPage()
    {
        InitializeComponent();
    }

    /// <summary>刷新显示。</summary>
    public void Initialize() => RefreshState();

    private void RefreshState()
    {
        LaunchCountText.Text = string.Format(
            Models.Lang.SponsorSettingPage_LaunchCount,
            SponsorService.LaunchCount);

        var next = SponsorService.NextMilestone();
        // A null milestone means none remain, so the all-done text is shown and the resume button
        // is hidden.
        NextHintText.Text = next is { } n
            ? string.Format(Models.Lang.SponsorSettingPage_NextHint, n)
            : Models.Lang.SponsorSettingPage_AllDone;

        ResumeButton.Visibility = next is null ? Visibility.Collapsed : Visibility.Visible;
    }

    private void ResumeButton_Click(object sender, RoutedEventArgs e)
    {
        SponsorService.ResumePrompts();
        // Refreshing after resuming makes the text and button reflect the service's new state.
        RefreshState();
    }
}
