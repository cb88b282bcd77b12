/*
 * Lets the user inspect and clear leftover rollback records in the configured game folder. On
 * open, the folder is inspected on a background thread, the status fields are filled in, and the
 * result is kept in _state. Clearing reuses that state's root, is refused while the game runs,
 * rereads the installed version into the settings and refreshes the fields.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;
using RalmeMex.Models.Event;
using RalmeMex.Models.Helper;
using static RalmeMex.Models.Lang;
using RalmeMex.Models.Service;
using System;
using System.IO;
using System.Threading.Tasks;

namespace RalmeMex.Pages;

public sealed partial class ClearRollbackInfoDialog : ContentDialog
{
    private readonly AppSettings _settings;
    /// <summary>
    /// Stays null unless the inspection on open succeeds; ClearButton_Click returns early while it
    /// is null, so clearing needs a successful open first.
    /// </summary>
    private RollbackInfoState? _state;
    /// <summary>
    /// Once true, ClearButton_Click returns before setting args.Cancel, so pressing the primary
    /// button again just closes the dialog.
    /// </summary>
    private bool _done;

    public ClearRollbackInfoDialog(AppSettings settings)
    {
        InitializeComponent();
        DialogPresentation.Configure(this, ContentViewport, 430d, 470d);
        _settings = settings;
    }

    private async void Dialog_Opened(ContentDialog sender, ContentDialogOpenedEventArgs args)
    {
        string root = _settings.GameInstallPath;
        // Without a usable folder the handler stops here, leaving _state null so nothing can be
        // cleared.
        if (string.IsNullOrWhiteSpace(root) || !Directory.Exists(root))
        {
            StatusText.Text = GameSettingPage_NoPath;
            return;
        }

        try
        {
            // The inspection runs off the UI thread; the controls are only touched after the
            // await.
            var state = await Task.Run(() => RollbackInfoService.Inspect(root));
            _state = state;

            CurrentVersionText.Text = string.IsNullOrWhiteSpace(state.CurrentVersion)
                ? GameUpdate_VersionUnknown
                : state.CurrentVersion;
            LdiffText.Text = state.LdiffJournalCount > 0
                ? $"{state.LdiffJournalCount} 份（{state.LdiffWorkCount} 个工作目录）"
                : "无";
            CloudText.Text = state.HasCloudJournal ? "有未完成进度" : "无";
            CacheText.Text = state.HasHashCache ? "有" : "无";
            SnapshotText.Text = state.SnapshotCount > 0 ? $"{state.SnapshotCount} 份" : "无";
            QuarantineText.Text = state.QuarantineCount > 0 ? $"{state.QuarantineCount} 项" : "无";

            // The warning bar is only ever shown here, and a successful clear collapses it again.
            if (state.HasHigherVersionRecord)
            {
                HigherWarningText.Text = string.Format(
                    "检测到回退记录指向更高版本（{0} → {1}）。这类记录会让启动器一直认为还有没做完的回退，建议直接清除。",
                    string.IsNullOrWhiteSpace(state.HigherVersionFrom) ? "?" : state.HigherVersionFrom, state.HigherVersionTag ?? "?");
                HigherWarningBar.Visibility = Visibility.Visible;
            }

            StatusText.Text = state.ClearableCount > 0
                ? $"检测到 {state.ClearableCount} 份可清除的回退记录。"
                : "没有发现需要清除的回退记录。";
            // For example, a ClearableCount of 0 keeps the primary button disabled.
            IsPrimaryButtonEnabled = state.ClearableCount > 0;
        }
        catch (Exception ex)
        {
            StatusText.Text = "读取回退信息失败：" + ex.Message;
            LogService.Error("读取回退信息失败", ex);
        }
    }

    private async void ClearButton_Click(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        if (_done || _state == null)
            return;

        // Cancelling keeps the dialog open so the results can be shown; the early return above
        // leaves args.Cancel unset, so that path closes the dialog.
        args.Cancel = true;
        string root = _state.GameRoot;

        if (GameLauncherService.GetRunningProcess(_settings.Region) != null)
        {
            StatusText.Text = GameUpdate_GameRunning;
            return;
        }

        // The deferral makes the dialog wait for the async work, and the finally block completes
        // it on every path.
        var deferral = args.GetDeferral();
        IsPrimaryButtonEnabled = false;
        try
        {
            int removed = await Task.Run(() => RollbackInfoService.Clear(root));

            // An empty read leaves both the stored settings and the in-memory _settings on the old
            // version, and no change message is sent.
            string? version = await GameInstallationReader.TryReadVersionAsync(root);
            if (!string.IsNullOrWhiteSpace(version))
            {
                AppSettings.Update(settings => settings.GameVersion = version);
                _settings.GameVersion = version;
                GameInstallPathChangedMessage.Send();
            }

            // Only some fields are refreshed here; the snapshot and quarantine counts keep their
            // values from opening.
            var state = await Task.Run(() => RollbackInfoService.Inspect(root));
            CurrentVersionText.Text = string.IsNullOrWhiteSpace(state.CurrentVersion) ? GameUpdate_VersionUnknown : state.CurrentVersion;
            LdiffText.Text = state.LdiffJournalCount > 0 ? $"{state.LdiffJournalCount} 份" : "无";
            CloudText.Text = state.HasCloudJournal ? "有未完成进度" : "无";
            CacheText.Text = state.HasHashCache ? "有" : "无";
            HigherWarningBar.Visibility = Visibility.Collapsed;

            _done = true;
            StatusText.Text = $"已清除 {removed} 份回退记录，游戏文件与备份均未改动。";
            ResultText.Text = "启动器已重新读取安装目录版本号。如果游戏仍然打不开，请用「一键修复游戏」把文件对齐。";
            ResultText.Visibility = Visibility.Visible;
            PrimaryButtonText = "已清除";
            CloseButtonText = "关闭";
        }
        catch (Exception ex)
        {
            StatusText.Text = "清除失败：" + ex.Message;
            // _done stays false, so the user can retry.
            IsPrimaryButtonEnabled = true;
            LogService.Error("清除回退信息失败", ex);
        }
        finally
        {
            deferral.Complete();
        }
    }
}
