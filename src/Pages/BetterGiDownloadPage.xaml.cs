/*
 * Checks for the latest portable release of a downloadable tool, shows its version, size and
 * notes, and then downloads and installs it into a fixed folder while showing progress. The
 * constructor shows the install folder and starts a check. The check stores the found release in
 * _release and enables the download button only when a release was found. The download handler
 * reads _release and uses _busy to block both actions from running again while it works. Other
 * handlers go back home, open the install folder or open the official site.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages;

public sealed partial class BetterGiDownloadPage : Page
{
    /// <summary>
    /// Release from the last successful check; stays null until one is found, and the download
    /// handler does nothing while it is null.
    /// </summary>
    private BetterGiDownloadService.ReleaseInfo? _release;
    /// <summary>
    /// Set only for the length of a download; a check started during a download returns at once.
    /// </summary>
    private bool _busy;

    private static MainWindow? Host => App.MainWindow as MainWindow;

    public BetterGiDownloadPage()
    {
        InitializeComponent();
        InstallPathText.Text = BetterGiDownloadService.InstallDir;
        // Not awaited, because a constructor cannot await; CheckLatestAsync catches its own
        // exceptions, so none go unobserved.
        _ = CheckLatestAsync();
    }

    private async Task CheckLatestAsync()
    {
        if (_busy)
        {
            return;
        }
        RefreshButton.IsEnabled = false;
        DownloadButton.IsEnabled = false;
        VersionText.Text = "正在检查…";
        StatusText.Text = "正在读取官方 GitHub Release";
        try
        {
            _release = await BetterGiDownloadService.GetLatestAsync();
            if (_release == null)
            {
                VersionText.Text = "没有找到便携版";
                StatusText.Text = "官方 Release 里暂时没有 BetterGI *.7z，请稍后再试或去官网下载。";
                ReleaseNotesText.Text = string.Empty;
                return;
            }
            // Bytes are shown as MiB with one decimal, e.g. 52428800 bytes gives "50.0 MB"; a size
            // of zero or below shows the unknown-size text.
            var size = _release.Size > 0 ? $"{_release.Size / 1048576.0:F1} MB" : "体积未知";
            VersionText.Text = $"最新版 {_release.Version} · {_release.Name} · {size}";
            StatusText.Text = "已就绪，点「下载并安装」即可。";
            ReleaseNotesText.Text = string.IsNullOrWhiteSpace(_release.Notes) ? "官方未提供更新说明。" : _release.Notes;
            // Reached only with a non-null release; if the check fails, the download button stays
            // disabled.
            DownloadButton.IsEnabled = true;
        }
        catch (Exception ex)
        {
            VersionText.Text = "检查失败";
            StatusText.Text = ex.Message;
            LogService.Warn($"检查 BetterGI 最新版失败：{ex.Message}");
        }
        finally
        {
            RefreshButton.IsEnabled = true;
        }
    }

    private async void RefreshButton_Click(object sender, RoutedEventArgs e) => await CheckLatestAsync();

    private async void DownloadButton_Click(object sender, RoutedEventArgs e)
    {
        if (_busy || _release == null)
        {
            return;
        }
        _busy = true;
        DownloadButton.IsEnabled = false;
        RefreshButton.IsEnabled = false;
        DownloadProgress.Value = 0;
        var progress = new Progress<BetterGiDownloadService.ProgressInfo>(p =>
        {
            // Progress updates go through the page's dispatcher queue, so the progress bar and
            // status text change on the UI thread whichever thread reports them.
            DispatcherQueue.TryEnqueue(() =>
            {
                DownloadProgress.Value = p.Percent;
                StatusText.Text = p.Status;
            });
        });
        try
        {
            var installed = await BetterGiDownloadService.InstallAsync(_release, progress);
            // The service returns either the executable's path or, when it did not find it, some
            // other path; only a path ending in the exe name counts as a full install.
            StatusText.Text = installed.EndsWith("BetterGI.exe", StringComparison.OrdinalIgnoreCase)
                ? $"安装完成：{installed}"
                : "已下载解压，请打开目录确认 BetterGI.exe 位置。";
            await ShowMessageAsync("BetterGI 下载完成", StatusText.Text);
        }
        catch (Exception ex)
        {
            StatusText.Text = $"下载失败：{ex.Message}";
            LogService.Warn($"BetterGI 下载失败：{ex.Message}");
            await ShowMessageAsync("下载失败", ex.Message);
        }
        finally
        {
            _busy = false;
            // The download button can be enabled again because _release is still set after either
            // outcome.
            DownloadButton.IsEnabled = true;
            RefreshButton.IsEnabled = true;
        }
    }

    private void Back_Click(object sender, RoutedEventArgs e) => Host?.NavigateToHome();

    private void OpenFolderButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Creates the folder first so that explorer opens an existing folder even before any
            // install.
            Directory.CreateDirectory(BetterGiDownloadService.InstallDir);
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("explorer.exe", BetterGiDownloadService.InstallDir)
            {
                UseShellExecute = true,
            });
        }
        catch (Exception ex)
        {
            StatusText.Text = $"打开目录失败：{ex.Message}";
        }
    }

    private async void OfficialSite_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            await Windows.System.Launcher.LaunchUriAsync(new Uri("https://bettergi.com"));
        }
        catch (Exception ex)
        {
            StatusText.Text = $"打开官网失败：{ex.Message}";
        }
    }

    private async Task ShowMessageAsync(string title, string message)
    {
        // A ContentDialog needs a XamlRoot, so when the page is not in the visual tree the message
        // is skipped without error.
        if (XamlRoot == null)
        {
            return;
        }
        await new ContentDialog
        {
            Title = title,
            Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap },
            CloseButtonText = "知道了",
            XamlRoot = XamlRoot,
        }.ShowAsync();
    }
}
