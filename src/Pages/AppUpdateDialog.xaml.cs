using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;
using RalmeMex.Models.Helper;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages;

/// <summary>
/// 启动器更新框：显示版本与更新说明；确认后下载、校验、暂存，然后退出本进程由替换脚本安装并重启。
/// </summary>
public sealed partial class AppUpdateDialog : ContentDialog
{
    private readonly AppUpdateInfo _info;
    private readonly AppUpdateService _service;
    private readonly CancellationTokenSource _closed = new();

    public AppUpdateDialog(AppUpdateInfo info, AppUpdateService service)
    {
        _info = info;
        _service = service;
        InitializeComponent();
        Title = info.ReleaseName;
        SummaryText.Text = $"当前版本 {AppVersion.Current} → {info.Version}" +
            (info.PackageSize > 0 && info.Files.Count == 0 ? $"（{info.PackageSize / 1024.0 / 1024.0:F1} MB）" : "") +
            (info.Force ? "\n这是必需的更新。" : "");
        NotesText.Text = info.ReleaseNotes;
        DialogPresentation.Configure(this, ContentViewport, preferredMinWidth: 420d, maxWidth: 560d);
        PrimaryButtonClick += OnInstallAsync;
        // Closing the dialog gives up a download in progress, so nothing installs behind the user's back.
        Closed += (_, _) => _closed.Cancel();
    }

    private async void OnInstallAsync(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        // Kept open while downloading; it closes only by the process exit after a successful staging.
        args.Cancel = true;
        IsPrimaryButtonEnabled = false;
        DownloadBar.Visibility = Visibility.Visible;
        StatusText.Visibility = Visibility.Visible;
        StatusText.Text = "正在下载更新…";
        try
        {
            string staged = await _service.PrepareAsync(_info, new Progress<double>(p => DownloadBar.Value = p), _closed.Token);
            StatusText.Text = "下载完成，正在重启以完成安装…";
            _service.StartApply(_info, staged);
            App.ReleaseSingleInstanceForUpdate();
            Environment.Exit(0);
        }
        catch (OperationCanceledException) when (_closed.IsCancellationRequested)
        {
            LogService.Info("启动器更新已取消");
        }
        catch (Exception ex)
        {
            LogService.Error("启动器更新失败", ex);
            StatusText.Text = "更新失败：" + ex.Message;
            IsPrimaryButtonEnabled = true;
        }
    }
}
