/*
 * Shows the installed and latest game versions, offers an update or a rollback through dialogs,
 * and edits the game's FPS options. Initialize must run first: it takes the shared settings, fills
 * the path text, builds and loads the FPS controls, and starts a version check without awaiting
 * it. RefreshAsync is guarded by _busy and normally ends by checking for rollback snapshots. Both
 * dialog handlers rerun it once their dialog closes. FPS controls save to disk on every change,
 * except while LoadFps is setting them.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages.SettingPages;

/// <summary>
/// 游戏设置：版本检查、增量更新/回退，以及帧率设置。
/// </summary>
public sealed partial class GameSettingPage : Page
{
    private readonly ApiService _apiService = new();
    /// <summary>
    /// Placeholder loaded at construction; Initialize replaces it with the caller's settings
    /// object.
    /// </summary>
    private AppSettings _settings = AppSettings.Load();
    /// <summary>
    /// Set only when a check finds an update, so UpdateButton_Click does nothing until then.
    /// </summary>
    private LdiffUpdateInfo? _update;
    /// <summary>
    /// A refresh requested while another is running returns at once; it is not queued.
    /// </summary>
    private bool _busy;
    /// <summary>
    /// While true, the toggle and combo box handlers skip saving, so values set by LoadFps are not
    /// written back.
    /// </summary>
    private bool _fpsLoading;

    public void Initialize(AppSettings settings)
    {
        _settings = settings;
        PathText.Text = string.IsNullOrWhiteSpace(settings.GameInstallPath)
            ? Lang.GameSettingPage_PathMissing
            : settings.GameInstallPath;
        BuildFpsLimitItems();
        LoadFps();
        _ = RefreshAsync();
    }

    private async void RefreshButton_Click(object sender, RoutedEventArgs e) => await RefreshAsync();

    // ==================== 帧率设置 ====================

    private void BuildFpsLimitItems()
    {
        // Keeps repeated Initialize calls from adding the options twice.
        if (FpsLimitBox.Items.Count > 0) return;
        foreach (int limit in FpsOptions.Limits)
            FpsLimitBox.Items.Add(new ComboBoxItem
            {
                Content = limit <= 0 ? Lang.GameSettingPage_FpsUnlimited : $"{limit} FPS",
                Tag = limit
            });
    }

    private void LoadFps()
    {
        string? path = _settings.GameInstallPath;
        bool hasGame = !string.IsNullOrWhiteSpace(path) && System.IO.Directory.Exists(path!);
        var channel = hasGame ? FpsSettings.ResolveChannel(path!) : FpsChannel.None;
        bool hasFps = channel != FpsChannel.None;

        _fpsLoading = true;
        try
        {
            FpsOptions options = hasGame ? FpsSettings.Load(path!) : new FpsOptions();
            FpsShowToggle.IsOn = options.Show;
            FpsShowToggle.IsEnabled = hasGame;
            // A stored limit missing from Limits gives -1, which clears the selection. Only when
            // there is no game does it fall back to the 60 entry. With a game and a limit of 75
            // not in the list, the box stays empty, and SaveFps then returns early.
            int index = Array.IndexOf(FpsOptions.Limits, options.Limit);
            FpsLimitBox.SelectedIndex = index;
            if (index < 0 && !hasGame)
                FpsLimitBox.SelectedIndex = Array.IndexOf(FpsOptions.Limits, 60);
            FpsLimitBox.IsEnabled = hasGame;
        }
        finally { _fpsLoading = false; }

        // The market button is also shown when there is no game path, because the channel is None
        // then.
        FpsMarketButton.Visibility = hasFps ? Visibility.Collapsed : Visibility.Visible;
        FpsStatusText.Text = !hasGame
            ? Lang.GameSettingPage_NoPath
            : !hasFps
                ? Lang.GameSettingPage_FpsMissing
                : DescribeChannel(channel);
        FpsTipText.Visibility = hasFps ? Visibility.Visible : Visibility.Collapsed;
    }

    private string DescribeChannel(FpsChannel channel) => channel switch
    {
        FpsChannel.Unlocker  => Lang.GameSettingPage_FpsByUnlocker,
        FpsChannel.Tool      => Lang.GameSettingPage_FpsByTool,
        _                    => Lang.GameSettingPage_FpsMissing
    };

    private void FpsShowToggle_Toggled(object sender, RoutedEventArgs e)
    {
        if (_fpsLoading) return;
        SaveFps();
    }

    private void FpsLimitBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_fpsLoading) return;
        SaveFps();
    }

    private void SaveFps()
    {
        string? path = _settings.GameInstallPath;
        if (string.IsNullOrWhiteSpace(path) || !System.IO.Directory.Exists(path!)) return;

        // Saving needs a selected ComboBoxItem whose Tag is an int. An empty selection writes
        // nothing.
        if (FpsLimitBox.SelectedItem is not ComboBoxItem { Tag: int limit }) return;
        var options = new FpsOptions { Show = FpsShowToggle.IsOn, Limit = limit };
        bool ok = FpsSettings.Save(path!, options);
        // A failed save reuses the check-failed format, with the install path as its argument.
        FpsStatusText.Text = ok
            ? Lang.GameSettingPage_FpsSaved
            : string.Format(Lang.GameSettingPage_CheckFailed, path);
    }

    private void FpsMarketButton_Click(object sender, RoutedEventArgs e)
    {
        if (App.MainWindow is MainWindow main)
            main.NavigateToMarket();
    }

    private async void UpdateButton_Click(object sender, RoutedEventArgs e)
    {
        // A null XamlRoot means the page is not in a visual tree, so no dialog can be shown.
        if (_update is null || XamlRoot is null) return;

        var dialog = new LdiffUpdateDialog(_apiService, _settings, autoStart: true)
        {
            XamlRoot = XamlRoot
        };
        await dialog.ShowAsync();
        await RefreshAsync();
    }

    private async Task RefreshAsync()
    {
        if (_busy) return;
        _busy = true;
        // Stale results are cleared first, so an earlier update can't be offered if this check
        // fails.
        _update = null;
        UpdateButton.Visibility = Visibility.Collapsed;
        CheckRing.IsActive = true;
        CurrentVersionText.Text = "—";
        LatestVersionText.Text = "—";
        StatusText.Text = Lang.GameSettingPage_Checking;

        try
        {
            string? path = _settings.GameInstallPath;
            if (string.IsNullOrWhiteSpace(path))
            {
                StatusText.Text = Lang.GameSettingPage_NoPath;
                // Returning here still runs the finally block but skips the rollback refresh at
                // the end of the method.
                return;
            }

            string installed;
            try
            {
                InstalledGameInfo install = await GameInstallationReader.ReadAsync(path!);
                installed = install.Version;
                CurrentVersionText.Text = installed;
            }
            catch (GameInstallationDetectionException ex)
            {
                StatusText.Text = Lang.GameInstallationIssueMessage(ex.Issue);
                LogService.Warn($"游戏版本检测失败: {ex.Issue}");
                return;
            }

            _apiService.SetRegion(_settings.Region);
            string latest = string.Empty;
            try
            {
                // A failed or empty tag lookup is only logged. The patch check below still runs,
                // and the latest text falls back to a dash.
                latest = ((await _apiService.GetBuildInfoAsync()).Data?.Tag ?? string.Empty).Trim();
            }
            catch (Exception ex)
            {
                LogService.Warn("获取最新游戏版本失败: " + ex.Message);
            }
            LatestVersionText.Text = string.IsNullOrEmpty(latest) ? "—" : latest;

            try
            {
                var service = new LdiffPatchService(_apiService);
                var updateInfo = await service.GetAvailableUpdateAsync(
                    installed,
                    _settings.VoiceLanguage);

                if (updateInfo is null)
                {
                    StatusText.Text = string.Format(Lang.GameSettingPage_UpToDate, installed);
                    // When up to date and no tag came back, the installed version is shown as the
                    // latest.
                    LatestVersionText.Text = string.IsNullOrEmpty(latest) ? installed : latest;
                    // Called here because the return below skips the call at the end of the
                    // method.
                    _ = RefreshRollbackButtonAsync();
                    return;
                }

                _update = updateInfo;
                LatestVersionText.Text = updateInfo.TargetVersion;
                StatusText.Text = string.Format(
                    Lang.GameSettingPage_Available,
                    updateInfo.TargetVersion,
                    FormatSize(updateInfo.DownloadSize));
                UpdateButton.Content = string.Format(
                    Lang.GameSettingPage_UpdateTo, updateInfo.TargetVersion);
                UpdateButton.Visibility = Visibility.Visible;
            }
            catch (LdiffPrerequisiteException)
            {
                StatusText.Text = Lang.Ldiff_OfficialPackageRequired;
            }
        }
        catch (Exception ex)
        {
            StatusText.Text = string.Format(Lang.GameSettingPage_CheckFailed, ex.Message);
            LogService.Warn("检查游戏更新失败: " + ex.Message);
        }
        finally
        {
            _busy = false;
            CheckRing.IsActive = false;
        }

        _ = RefreshRollbackButtonAsync();
    }

    /// <summary>
    /// 版本区右侧「回退」：仅在存在可回退快照时显示。
    /// </summary>
    private async Task RefreshRollbackButtonAsync()
    {
        // Hidden first, so every early return below leaves it hidden.
        RollbackButton.Visibility = Visibility.Collapsed;
        string? root = _settings.GameInstallPath;
        if (string.IsNullOrWhiteSpace(root) || !System.IO.Directory.Exists(root)) return;

        LdiffSnapshot snapshot;
        try
        {
            // Inspect runs on the thread pool. Any exception from it leaves the button hidden.
            snapshot = await Task.Run(() => LdiffRollbackService.Inspect(root!));
        }
        catch { return; }

        // A StateCount of zero means there is no snapshot to roll back to.
        if (snapshot.StateCount == 0) return;

        // When the snapshot names a target version, the label reuses the update-to format with
        // that version.
        RollbackButton.Content = string.IsNullOrWhiteSpace(snapshot.TargetVersion)
            ? Lang.LdiffRollback_Button
            : string.Format(Lang.GameSettingPage_UpdateTo, snapshot.TargetVersion);
        ToolTipService.SetToolTip(RollbackButton, Lang.LdiffRollback_Title);
        RollbackButton.Visibility = Visibility.Visible;
    }

    private async void RollbackButton_Click(object sender, RoutedEventArgs e)
    {
        if (XamlRoot is null) return;
        var dialog = new LdiffRollbackDialog(_settings) { XamlRoot = XamlRoot };
        await dialog.ShowAsync();
        await RefreshAsync();
    }

    private static string FormatSize(long bytes)
    {
        // Bytes are converted with 1024-based units. For example, 1,610,612,736 bytes is 1536 MB,
        // shown as "1.50 GB", and 524,288,000 bytes is shown as "500.0 MB".
        double mb = bytes / 1024.0 / 1024.0;
        return mb >= 1024 ? $"{mb / 1024:0.00} GB" : $"{mb:0.0} MB";
    }
}
