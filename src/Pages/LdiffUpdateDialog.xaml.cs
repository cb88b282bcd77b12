using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Event;
using RalmeMex.Models.Helper;
using RalmeMex.Models.Service;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeMex.Pages;

/// <summary>
/// 增量更新：打开时查官方补丁，确认后（或 autoStart 时直接）下载并应用，旧版本原件收进存档，再写回版本号。
/// </summary>
public sealed partial class LdiffUpdateDialog : ContentDialog
{
    private readonly AppSettings _settings;
    private readonly LdiffPatchService _service;
    private readonly bool _autoStart;
    private LdiffUpdateInfo? _update;
    private CancellationTokenSource? _cts;
    private bool _running;
    private bool _done;
    private bool _closeAfterCancellation;

    public LdiffUpdateDialog(ApiService apiService, AppSettings settings, bool autoStart = false)
    {
        InitializeComponent();
        DialogPresentation.Configure(this, ContentViewport, 480d, 400d);
        _settings = settings;
        _service = new LdiffPatchService(apiService);
        _autoStart = autoStart;
    }

    private async void ContentDialog_Opened(ContentDialog sender, ContentDialogOpenedEventArgs args)
    {
        string? root = _settings.GameInstallPath;
        if (string.IsNullOrWhiteSpace(root) || !System.IO.Directory.Exists(root))
        {
            StatusText.Text = Lang.GameSettingPage_NoPath;
            return;
        }

        try
        {
            string? installed = await GameInstallationReader.TryReadVersionAsync(root);
            CurrentVersionText.Text = installed ?? "-";
            if (string.IsNullOrWhiteSpace(installed))
            {
                StatusText.Text = Lang.GameUpdate_VersionUnknown;
                return;
            }

            _update = await _service.GetAvailableUpdateAsync(installed, _settings.VoiceLanguage);
            if (_update is null)
            {
                TargetVersionText.Text = installed;
                StatusText.Text = Lang.GameUpdate_UpToDate;
                return;
            }

            TargetVersionText.Text = _update.TargetVersion;
            SizeText.Text = GameVersionChangeItem.FormatSize(_update.DownloadSize);
            StatusText.Text = string.Format(Lang.GameUpdate_UpdateAvailable, _update.SourceVersion, _update.TargetVersion,
                GameVersionChangeItem.FormatSize(_update.DownloadSize));
            IsPrimaryButtonEnabled = true;
        }
        catch (LdiffPrerequisiteException)
        {
            StatusText.Text = Lang.Ldiff_OfficialPackageRequired;
            return;
        }
        catch (Exception ex)
        {
            StatusText.Text = string.Format(Lang.GameSettingPage_CheckFailed, ex.Message);
            LogService.Warn("检查游戏更新失败: " + ex.Message);
            return;
        }

        if (_autoStart)
        {
            await RunAsync();
        }
    }

    private async void ContentDialog_PrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        if (_done) return;

        // 工作期间对话框保持打开；完成后的“完成”按钮走上面的 return，正常关闭。
        args.Cancel = true;
        ContentDialogButtonClickDeferral deferral = args.GetDeferral();
        try
        {
            await RunAsync();
        }
        finally
        {
            deferral.Complete();
        }
    }

    private async Task RunAsync()
    {
        if (_running || _done || _update is null) return;
        if (GameLauncherService.GetRunningProcess(_settings.Region) is not null)
        {
            StatusText.Text = Lang.GameUpdate_GameRunning;
            return;
        }

        _running = true;
        IsPrimaryButtonEnabled = false;
        CloseButtonText = Lang.Ldiff_Cancel;
        UpdateProgressBar.IsIndeterminate = true;
        _cts = new CancellationTokenSource();
        var status = new Progress<string>(text => StatusText.Text = text);
        var progress = new Progress<double>(ratio =>
        {
            UpdateProgressBar.IsIndeterminate = false;
            UpdateProgressBar.Value = Math.Clamp(ratio * 100, 0d, 100d);
            ProgressText.Text = $"{UpdateProgressBar.Value:0}%";
        });

        try
        {
            LdiffUpdateResult result = await Task.Run(() => _service.UpdateAsync(
                _settings.GameInstallPath, _update, ((IProgress<string>)status).Report, progress, _cts.Token));
            string version = result.VersionAfter ?? _update.TargetVersion;
            AppSettings.Update(settings => settings.GameVersion = version);
            _settings.GameVersion = version;
            GameInstallPathChangedMessage.Send();

            _done = true;
            UpdateProgressBar.IsIndeterminate = false;
            UpdateProgressBar.Value = 100;
            CurrentVersionText.Text = version;
            StatusText.Text = $"已更新到 {version}：替换 {result.ReplacedFiles}、新增 {result.AddedFiles}、删除 {result.DeletedFiles} 个文件。"
                + (result.Snapshot is null ? string.Empty : $"\n{_update.SourceVersion} 已存档，可在「游戏更新与回退」里退回。");
            PrimaryButtonText = Lang.Ldiff_Done;
            CloseButtonText = string.Empty;
            IsPrimaryButtonEnabled = true;
        }
        catch (OperationCanceledException)
        {
            StatusText.Text = Lang.Ldiff_Cancelled;
            if (_closeAfterCancellation) Hide();
        }
        catch (Exception ex)
        {
            // 工作目录留着：再点一次接着更新，或在「游戏更新与回退」里还原。
            StatusText.Text = "更新失败：" + ex.Message;
            LogService.Error("增量更新失败", ex);
        }
        finally
        {
            _running = false;
            _cts?.Dispose();
            _cts = null;
            UpdateProgressBar.IsIndeterminate = false;
            if (!_done)
            {
                CloseButtonText = Lang.Ldiff_Close;
                IsPrimaryButtonEnabled = true;
            }
        }
    }

    private void ContentDialog_Closing(ContentDialog sender, ContentDialogClosingEventArgs args)
    {
        // 运行中关闭只发取消，取消分支结束后再关。
        if (!_running) return;
        args.Cancel = true;
        _closeAfterCancellation = true;
        StatusText.Text = Lang.Ldiff_Cancelling;
        _cts?.Cancel();
    }
}
