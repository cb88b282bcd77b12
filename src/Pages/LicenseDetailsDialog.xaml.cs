/*
 * Shows the current license in a dialog. The constructor fills the fields from the locally
 * recorded license. On the first Opened event the dialog checks the saved license online, then
 * either refills the fields, adds an offline warning, or switches to the invalid state.
 * LicenseInvalid lets the caller react once the dialog closes. The copy button puts the license
 * code on the clipboard.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using RalmeMex.Models.Service;
using Windows.ApplicationModel.DataTransfer;
using Windows.UI;

namespace RalmeMex.Pages;

/// <summary>
/// 当前授权详情。打开时在线复核一次授权，失效则提示重新导入。
/// </summary>
public sealed partial class LicenseDetailsDialog : ContentDialog
{
    /// <summary>
    /// Shared by every instance and used for the status glyph: authorized, not authorized and
    /// invalid, in that order.
    /// </summary>
    private static readonly SolidColorBrush OkBrush = new(Color.FromArgb(255, 0x2E, 0xA0, 0x43));
    private static readonly SolidColorBrush WarnBrush = new(Color.FromArgb(255, 0xB0, 0x80, 0x00));
    private static readonly SolidColorBrush FailBrush = new(Color.FromArgb(255, 0xC4, 0x2B, 0x1C));

    /// <summary>
    /// Makes the online check run only once per dialog instance, even if Opened fires again.
    /// </summary>
    private bool _checked;

    /// <summary>
    /// Set to true only when verification returns a failed result. It stays false when verification
    /// throws or runs offline.
    /// </summary>
    public bool LicenseInvalid { get; private set; }

    public LicenseDetailsDialog(XamlRoot xamlRoot)
    {
        InitializeComponent();
        // The XamlRoot is assigned before sizing, because FitToWindow reads the size of this same
        // root.
        XamlRoot = xamlRoot;
        FitToWindow(xamlRoot);
        Fill(LicenseService.Current);
        Opened += LicenseDetailsDialog_Opened;
    }

    private void FitToWindow(XamlRoot xamlRoot)
    {
        try
        {
            var width = xamlRoot.Size.Width;
            // A width of zero or less means the root has no size yet, so the width from the XAML
            // is kept.
            if (width <= 0) return;
            // Leaves a 96 margin and keeps the body between 320 and 404. A 600-wide root gives
            // 404, and a 380-wide root gives 320 instead of 284.
            Body.Width = Math.Clamp(width - 96, 320, 404);
        }
        catch (Exception ex)
        {
            LogService.Debug($"授权详情宽度自适应失败: {ex.Message}");
        }
    }

    private async void LicenseDetailsDialog_Opened(ContentDialog sender, ContentDialogOpenedEventArgs args)
    {
        if (_checked) return;
        _checked = true;

        try
        {
            // Called with the default token, so nothing here can cancel the check.
            var result = await LicenseService.VerifySavedAsync(default);
            if (!result.Ok)
            {
                LicenseInvalid = true;
                ShowInvalid(result.Message);
                return;
            }

            // Falls back to the local record when the result carries no info, so the fields stay
            // filled.
            Fill(result.Info ?? LicenseService.Current);
            if (result.Offline)
            {
                Info("当前无法连接论坛服务器，下面显示的是本机记录的授权信息；联网后会自动重新校验。", InfoBarSeverity.Warning);
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged, and the dialog keeps the values the constructor filled in.
            LogService.Warn($"授权详情复核失败: {ex.Message}");
        }
    }

    private void Fill(LicenseInfo? info)
    {
        // With no license, each field shows a dash except the device name, and the copy button is
        // hidden.
        if (info is null)
        {
            StatusGlyph.Glyph = "\uE72E";
            StatusGlyph.Foreground = WarnBrush;
            StatusTitle.Text = "本机尚未授权";
            StatusSub.Text = "导入本站签发的授权文件后才能登录";
            CodeText.Text = "—";
            NoteText.Text = "—";
            ExpireText.Text = "—";
            DeviceText.Text = LicenseService.DeviceName;
            ActivatedText.Text = "—";
            CheckedText.Text = "—";
            CopyButton.IsEnabled = false;
            CopyButton.Visibility = Visibility.Collapsed;
        }
        else
        {
            StatusGlyph.Glyph = "\uE73E";
            StatusGlyph.Foreground = OkBrush;
            StatusTitle.Text = "已授权";
            StatusSub.Text = $"{info.ShortCode} · {info.ExpiresText}";

            CodeText.Text = string.IsNullOrWhiteSpace(info.Code) ? "—" : info.Code;
            NoteText.Text = string.IsNullOrWhiteSpace(info.Note) ? "—" : info.Note;
            ExpireText.Text = info.IsNeverExpires ? "永久有效" : $"{info.ExpiresText}（{info.RemainingText}）";
            var id = LicenseService.DeviceId;
            // A 20-character ID shows its first 12 characters plus an ellipsis. An ID of 12 or
            // fewer characters is shown whole.
            var shortId = id.Length > 12 ? id[..12] + "…" : id;
            DeviceText.Text = $"{info.DeviceName}\n设备 ID {shortId}";
            ActivatedText.Text = info.ActivatedText;
            // A LastCheckedAt of zero or less counts as never checked online and shows a dash.
            CheckedText.Text = info.LastCheckedAt > 0 ? $"{info.LastCheckedText}（在线）" : "—";

            CopyButton.IsEnabled = true;
            CopyButton.Visibility = Visibility.Visible;
        }

        // The account line is rebuilt on every Fill, whatever the license state.
        var user = AuthSession.User;
        AccountText.Text = user is not null
            ? $"@{user.Login}（{user.Name}）"
            : "未关联 · 登录论坛账号后自动绑定";
    }

    private void ShowInvalid(string? message)
    {
        StatusGlyph.Glyph = "\uE711";
        StatusGlyph.Foreground = FailBrush;
        StatusTitle.Text = "授权已失效";
        StatusSub.Text = "请重新导入授权文件";
        // Only the status header, the copy button and the info bar change here. The detail fields
        // keep whatever Fill last wrote.
        CopyButton.IsEnabled = false;
        Info(string.IsNullOrWhiteSpace(message) ? "授权已失效，请重新导入。" : message, InfoBarSeverity.Error);
    }

    private void Info(string message, InfoBarSeverity severity)
    {
        StateBar.Severity = severity;
        StateBar.Message = message;
        StateBar.IsOpen = true;
    }

    private async void CopyButton_Click(object sender, RoutedEventArgs e)
    {
        // Prefers the live license code and falls back to the shown text, where the dash
        // placeholder means there is nothing to copy.
        var code = LicenseService.Current?.Code ?? CodeText.Text;
        if (string.IsNullOrWhiteSpace(code) || code == "—") return;

        try
        {
            var package = new DataPackage();
            package.SetText(code);
            Clipboard.SetContent(package);

            CopyButton.Content = "已复制";
            // The label goes back after 1.4 seconds. Because the handler is async void, errors are
            // caught here rather than passed to a caller.
            await Task.Delay(1400);
            CopyButton.Content = "复制";
        }
        catch (Exception ex)
        {
            LogService.Debug($"复制授权码失败: {ex.Message}");
        }
    }
}
