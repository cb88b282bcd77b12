/*
 * Drives the settings "about" page. It shows the app version, today's and total play time, the
 * signed-in forum account and the beta-test status, and has buttons to apply for the beta, log
 * out, check for updates and view the changelog. Initialize fills the text directly, then starts
 * the account load and the beta refresh without awaiting them, so those parts appear later.
 * RefreshBetaAsync passes its result to ApplyBetaUi, and the apply button runs it again after its
 * dialog closes. Logging out clears the session, relaunches the executable and ends the current
 * process.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace RalmeMex.Pages.SettingPages
{
    public sealed partial class AboutSettingPage : Page
    {
        public AboutSettingPage()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// The host must call this; the constructor only builds the XAML, so the fields stay empty
        /// until it runs, and each call fills them again.
        /// </summary>
        public void Initialize()
        {
            VersionTextBlock.Text = AppVersion.Current;
            PlayTimeText.Text = $"游戏时长：今天 " +
                $"{PlayTimeService.Format(PlayTimeService.Today)} · " +
                $"累计 {PlayTimeService.Format(PlayTimeService.Total)}";
            LoadAccount();
            _ = RefreshBetaAsync();
        }

        private async Task RefreshBetaAsync()
        {
            BetaRing.Visibility = Visibility.Visible;
            BetaRing.IsActive = true;
            try
            {
                // The refresh result may be null, and ApplyBetaUi then falls back to the saved
                // setting; afterwards the main window updates its beta look, but only if it is a
                // MainWindow.
                ApplyBetaUi(await BetaChannel.RefreshAsync());
                (App.MainWindow as MainWindow)?.RefreshBetaAppearance();
            }
            finally
            {
                // Runs even when the refresh throws, so the ring is always hidden, while the
                // exception still goes to the caller.
                BetaRing.IsActive = false;
                BetaRing.Visibility = Visibility.Collapsed;
            }
        }

        private void ApplyBetaUi(BetaStatus status)
        {
            // Without a server state, the local BetaApproved flag decides, e.g. a null status with
            // BetaApproved true gives Approved: apply button disabled and the approved hint shown.
            var state = status?.State
                ?? (AppSettings.Load().BetaApproved ? BetaState.Approved : BetaState.None);
            var label = state switch
            {
                BetaState.Approved => Lang.BetaPlanApproved,
                BetaState.Pending => Lang.BetaPlanPending,
                BetaState.Rejected => Lang.BetaPlanRejected,
                _ => Lang.BetaPlanNone
            };
            BetaStatusText.Text = string.Format(Lang.BetaPlanStatus, label);
            // Only None and Rejected may apply; Pending and Approved cannot apply twice.
            BetaApplyButton.IsEnabled =
                state == BetaState.None || state == BetaState.Rejected;
            // The rejected hint includes the server note, or a placeholder when the note is blank;
            // None gets an empty hint, which hides the hint text below.
            var hint = state switch
            {
                BetaState.Approved => Lang.BetaPlanApprovedHint,
                BetaState.Pending => Lang.BetaPlanPendingHint,
                BetaState.Rejected => string.Format(Lang.BetaPlanRejectedHint,
                    string.IsNullOrWhiteSpace(status?.Note)
                        ? Lang.BetaPlanNoteEmpty : status.Note),
                _ => string.Empty
            };
            BetaHintText.Text = hint;
            BetaHintText.Visibility = string.IsNullOrEmpty(hint)
                ? Visibility.Collapsed : Visibility.Visible;
        }
        /// <summary>
        /// 打开申请测试版资格的对话框（需要登录）；关闭后刷新状态。
        /// </summary>
        private async void BetaApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // Dialogs need a XamlRoot, so nothing happens while the page is not in a live visual
            // tree.
            if (XamlRoot is null)
            {
                return;
            }
            // Without a login it only shows the need-login prompt in the hint line and opens no
            // dialog.
            if (!AuthSession.IsLoggedIn)
            {
                BetaHintText.Text = Lang.BetaPlanNeedLogin;
                BetaHintText.Visibility = Visibility.Visible;
                return;
            }
            // Disabled while the dialog is open so it can't be opened twice; the refresh after
            // finally applies the state rule again and may disable it once more, e.g. when the
            // state is now Pending.
            BetaApplyButton.IsEnabled = false;
            try
            {
                _ = await new BetaApplyDialog { XamlRoot = XamlRoot }.ShowAsync();
            }
            catch (Exception ex)
            {
                LogService.Warn($"打开测试版申请失败：{ex.Message}");
            }
            finally
            {
                BetaApplyButton.IsEnabled = true;
            }
            await RefreshBetaAsync();
        }

        private async void LoadAccount()
        {
            var u = AuthSession.User;
            // With no user, the card shows a placeholder, logout is disabled and "?" stands in for
            // the avatar.
            if (u is null)
            {
                AccountName.Text = "未登录";
                AccountSub.Text = "重新启动程序即可登录论坛账号";
                LogoutButton.IsEnabled = false;
                AccountInitial.Text = "?";
                AccountAvatar.Visibility = Visibility.Collapsed;
                return;
            }
            AccountName.Text = u.Name;
            AccountSub.Text = $"@{u.Login} · {u.Points} 积分";
            LogoutButton.IsEnabled = true;
            // The initial is the name's first character in upper case; a blank name gives "?".
            AccountInitial.Text = string.IsNullOrWhiteSpace(u.Name)
                ? "?" : u.Name.Substring(0, 1).ToUpperInvariant();
            // 得不到头像图片时保留首字母头像占位。
            try
            {
                // Asks for a 96-size avatar; a null result or an exception leaves the initial
                // visible, and failures are logged only at debug level.
                var bmp = await AvatarService.LoadAsync(u.Id, 96);
                if (bmp != null)
                {
                    AccountAvatar.Source = bmp;
                    AccountAvatar.Visibility = Visibility.Visible;
                    AccountInitial.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogService.Debug($"加载账号头像失败: {ex.Message}");
            }
        }

        private async void LogoutButton_Click(object sender, RoutedEventArgs e)
        {
            if (XamlRoot is null)
            {
                return;
            }
            var confirm = new ContentDialog
            {
                Title = "退出登录",
                Content = "退出后需要重新输入论坛账号密码才能继续使用。",
                PrimaryButtonText = "退出登录",
                CloseButtonText = "取消",
                DefaultButton = ContentDialogButton.Close,
                XamlRoot = XamlRoot
            };
            // Any result but Primary cancels; because Close is the default button, pressing Enter
            // cancels too.
            if (await confirm.ShowAsync() != ContentDialogResult.Primary)
            {
                return;
            }
            LogoutButton.IsEnabled = false;
            // The server logout uses the current token and is awaited before the local session is
            // cleared.
            await AuthService.LogoutAsync(AuthSession.Token);
            AuthSession.SignOut();
            try
            {
                // 释放单实例锁后重新启动程序，再退出当前进程。
                App.ReleaseSingleInstanceForUpdate();
                // ProcessPath can be null or blank; then there is no relaunch, but the process
                // still exits.
                var exe = Environment.ProcessPath;
                if (!string.IsNullOrWhiteSpace(exe))
                {
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = exe,
                        UseShellExecute = true
                    });
                }
            }
            catch (Exception ex)
            {
                LogService.Warn($"重启程序失败: {ex.Message}");
            }
            // Reached whether the relaunch worked, failed or was skipped.
            Environment.Exit(0);
        }

        private async void CheckUpdateButton_Click(object sender, RoutedEventArgs e)
        {
            if (XamlRoot is null)
                return;

            CheckUpdateButton.IsEnabled = false;
            CheckUpdateRing.Visibility = Visibility.Visible;
            CheckUpdateRing.IsActive = true;
            UpdateStatusText.Visibility = Visibility.Visible;
            UpdateStatusText.Text = Lang.AboutSettingPage_Checking;

            try
            {
                // Passes the settings, a callback that shows the update dialog and a callback that
                // writes progress messages to the status text; the final result message replaces
                // them.
                var result = await UpdateFlow.CheckAsync(
                    AppSettings.Load(),
                    async (info, service) =>
                    {
                        // Checked again because the page may have left the tree during the check.
                        if (XamlRoot is null) return;
                        var dialog = new AppUpdateDialog(info, service)
                        {
                            XamlRoot = XamlRoot
                        };
                        await dialog.ShowAsync();
                    },
                    message => UpdateStatusText.Text = message);
                UpdateStatusText.Text = result.Message;
            }
            catch (Exception ex)
            {
                // Shows the short message to the user and logs the full exception; finally
                // restores the button and the ring.
                UpdateStatusText.Text = $"检查更新失败：{ex.Message}";
                LogService.Error("手动检查更新失败", ex);
            }
            finally
            {
                CheckUpdateRing.IsActive = false;
                CheckUpdateRing.Visibility = Visibility.Collapsed;
                CheckUpdateButton.IsEnabled = true;
            }
        }

        private async void ChangelogButton_Click(object sender, RoutedEventArgs e)
        {
            if (XamlRoot is null)
                return;

            // Disabled while the dialog is shown so it can't open twice.
            ChangelogButton.IsEnabled = false;
            try
            {
                var dlg = new ChangelogDialog { XamlRoot = XamlRoot };
                await dlg.ShowAsync();
            }
            catch (Exception ex)
            {
                LogService.Error("显示更新日志失败", ex);
            }
            finally
            {
                ChangelogButton.IsEnabled = true;
            }
        }
    }
}
