/*
 * Shows what LDiff rollback data exists in the game install folder and, when the user confirms,
 * either clears leftover rollback state or restores the recorded files. Opening the dialog
 * inspects the folder and picks one of three modes: full rollback, clear-only, or nothing to do.
 * The primary click keeps the dialog open through a deferral while the work runs on the service.
 * It then stores the resulting version and sends a change message. Closing during a run cancels
 * the shared token source, and the click handler hides the dialog once the cancellation surfaces.
 */
using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Event;
using RalmeMex.Models.Helper;
using RalmeMex.Models.Service;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;

namespace RalmeMex.Pages;

public sealed partial class LdiffRollbackDialog : ContentDialog
{
    private readonly AppSettings _settings;
    /// <summary>
    /// Created fresh for each run and disposed and nulled in the finally block, so Closing only
    /// cancels a run that is still in progress.
    /// </summary>
    private System.Threading.CancellationTokenSource? _cts;
    private bool _running;
    private bool _done;
    /// <summary>
    /// Set when no files can be restored but state entries remain, so the primary action only
    /// clears that state.
    /// </summary>
    private bool _clearOnly;
    /// <summary>
    /// Set by Closing during a run so the click handler hides the dialog after the cancellation is
    /// observed.
    /// </summary>
    private bool _closeAfterCancellation;

    public LdiffRollbackDialog(AppSettings settings)
    {
        InitializeComponent();
        DialogPresentation.Configure(this, ContentViewport, 480d, 400d);
        _settings = settings;
    }

    private async void ContentDialog_Opened(ContentDialog sender, ContentDialogOpenedEventArgs args)
    {
        string? root = _settings.GameInstallPath;
        // Without an existing folder the handler only shows a message; none of the three modes is
        // set up.
        if (string.IsNullOrWhiteSpace(root) || !System.IO.Directory.Exists(root))
        {
            StatusText.Text = Lang.GameSettingPage_NoPath;
            return;
        }
        try
        {
            // Inspect runs on the thread pool; its file and state counts choose between rollback,
            // clear-only and nothing to do.
            LdiffSnapshot snapshot = await Task.Run(() => LdiffRollbackService.Inspect(root));
            string current = await GameInstallationReader.TryReadVersionAsync(root) ?? "-";
            CurrentVersionText.Text = current;
            TargetVersionText.Text = string.IsNullOrWhiteSpace(snapshot.TargetVersion) ? "-" : snapshot.TargetVersion;
            FileCountText.Text = snapshot.FileCount.ToString();
            if (snapshot.FileCount > 0)
            {
                IsPrimaryButtonEnabled = true;
            }
            else if (snapshot.StateCount > 0)
            {
                _clearOnly = true;
                StatusText.Text = Lang.LdiffRollback_NoData + "\n" + string.Format(Lang.LdiffRollback_Cleared, current);
                PrimaryButtonText = Lang.LdiffRollback_Button;
                IsPrimaryButtonEnabled = true;
            }
            else
            {
                StatusText.Text = Lang.LdiffRollback_NoData;
                // An empty primary text hides the primary button, leaving only close.
                PrimaryButtonText = string.Empty;
            }
        }
        catch (Exception ex)
        {
            StatusText.Text = string.Format(Lang.LdiffRollback_Failed, ex.Message);
            LogService.Error("读取 LDiff 回滚信息失败", ex);
        }
    }

    private async void ContentDialog_PrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        // After success the primary button reads "Done", so returning without cancelling lets the
        // dialog close normally.
        if (_done) return;

        // Cancelling keeps the dialog open while work runs or after a failure; the deferral taken
        // below holds the click until the finally block completes it.
        args.Cancel = true;
        if (_running) return;

        string? root = _settings.GameInstallPath;
        if (GameLauncherService.GetRunningProcess(_settings.Region) is not null)
        {
            StatusText.Text = Lang.LdiffRollback_GameRunning;
            return;
        }

        ContentDialogButtonClickDeferral deferral = args.GetDeferral();
        _running = true;
        IsPrimaryButtonEnabled = false;
        CloseButtonText = Lang.Ldiff_Cancel;
        PrimaryButtonText = Lang.LdiffRollback_Running;
        RollbackProgressBar.IsIndeterminate = true;
        StatusText.Text = Lang.LdiffRollback_Running;
        _cts = new System.Threading.CancellationTokenSource();

        try
        {
            if (_clearOnly)
            {
                int cleared = await Task.Run(() => LdiffRollbackService.ClearState(root!));
                string current = await GameInstallationReader.TryReadVersionAsync(root!) ?? "-";
                _done = true;
                StatusText.Text = string.Format(Lang.LdiffRollback_Cleared, current);
                // Shows the number of cleared state entries followed by an arrow.
                ProgressText.Text = cleared + " →";
                RollbackProgressBar.IsIndeterminate = false;
                RollbackProgressBar.Value = 100;
                PrimaryButtonText = Lang.Ldiff_Done;
                CloseButtonText = string.Empty;
                IsPrimaryButtonEnabled = true;
                return;
            }

            // Inspects again so the progress denominator matches the files present now.
            LdiffSnapshot snapshot = await Task.Run(() => LdiffRollbackService.Inspect(root!));
            // Max avoids dividing by zero; a FileCount of 0 gives a total of 1.
            int total = Math.Max(1, snapshot.FileCount);
            int restored = 0;
            // Both Progress instances are created on the UI thread, so reports from the service
            // post back to it. With 3 of 4 files done, the ratio 0.75 sets the bar to 75 and the
            // text to "3 / 4".
            Progress<double> progress = new(ratio =>
            {
                RollbackProgressBar.IsIndeterminate = false;
                RollbackProgressBar.Value = Math.Clamp(ratio * 100, 0d, 100d);
                ProgressText.Text = $"{restored} / {snapshot.FileCount}";
            });
            Progress<string> status = new(text => StatusText.Text = text);
            LdiffRollbackResult result = await LdiffRollbackService.RollbackAsync(root!, message =>
            {
                ((IProgress<string>)status).Report(message);
                ((IProgress<double>)progress).Report((double)System.Threading.Interlocked.Increment(ref restored) / total);
            }, _cts.Token);

            // Prefers the version read after rollback, then the one read before, then "-".
            string version = result.VersionAfter ?? result.VersionBefore ?? "-";
            // Persists the stored settings and updates this in-memory copy, so both hold the new
            // version before listeners are notified.
            AppSettings.Update(settings => settings.GameVersion = version);
            _settings.GameVersion = version;
            GameInstallPathChangedMessage.Send();
            _done = true;
            StatusText.Text = result.VersionForced
                ? string.Format(Lang.LdiffRollback_SuccessForced, version, result.TotalFiles)
                : string.Format(Lang.LdiffRollback_Success, version, result.TotalFiles);
            ProgressText.Text = "100%";
            RollbackProgressBar.IsIndeterminate = false;
            RollbackProgressBar.Value = 100;
            PrimaryButtonText = Lang.Ldiff_Done;
            CloseButtonText = string.Empty;
            IsPrimaryButtonEnabled = true;
        }
        catch (OperationCanceledException)
        {
            StatusText.Text = Lang.Ldiff_Cancelled;
            ResetForRetry();
            // The user asked to close during the run, so the dialog closes now that the work has
            // stopped.
            if (_closeAfterCancellation) Hide();
        }
        catch (LdiffRollbackException ex)
        {
            StatusText.Text = string.Format(Lang.LdiffRollback_Failed, ex.Message);
            ResetForRetry();
            LogService.Warn("LDiff 回滚未完成: " + ex.Message);
        }
        catch (Exception ex)
        {
            StatusText.Text = string.Format(Lang.LdiffRollback_Failed, ex.Message);
            ResetForRetry();
            LogService.Error("LDiff 回滚失败", ex);
        }
        finally
        {
            // Clearing _running lets Closing pass through again. The close text returns only when
            // the run did not finish.
            _running = false;
            _cts?.Dispose();
            _cts = null;
            if (!_done)
            {
                CloseButtonText = Lang.Ldiff_Close;
            }
            // The click stays cancelled, so the dialog stays open to show the result.
            deferral.Complete();
        }
    }

    private void ResetForRetry()
    {
        PrimaryButtonText = Lang.LdiffRollback_Start;
        RollbackProgressBar.IsIndeterminate = false;
        IsPrimaryButtonEnabled = true;
    }

    private void ContentDialog_Closing(ContentDialog sender, ContentDialogClosingEventArgs args)
    {
        // Outside a run the dialog closes normally. During a run, closing is refused and turned
        // into a cancellation request.
        if (!_running) return;
        args.Cancel = true;
        _closeAfterCancellation = true;
        StatusText.Text = Lang.Ldiff_Cancelling;
        _cts?.Cancel();
    }
}
