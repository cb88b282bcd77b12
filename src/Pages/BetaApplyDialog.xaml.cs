/*
 * Collects a beta application title and reason, checks them locally, and submits them through
 * BetaChannel.ApplyAsync. Every primary-button click cancels the dialog's default close, so the
 * dialog closes only through Hide after a successful request; otherwise it stays open and shows
 * the message in ErrorText.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using RalmeMex.Models;
using RalmeMex.Models.Service;
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace RalmeMex.Pages;

public sealed partial class BetaApplyDialog : ContentDialog
{
    public BetaApplyDialog()
    {
        InitializeComponent();
        RalmeMex.Models.Helper.DialogPresentation.Configure(this, ContentViewport, 520d, 520d);
        PrimaryButtonClick += OnSubmitAsync;
    }

    async void OnSubmitAsync(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        // 默认会闭合 dialog；校验失败/请求失败时需要 Cancel = true 让 dialog 保持打开
        args.Cancel = true;

        string title = TitleBox.Text.Trim();
        string reason = ReasonBox.Text.Trim();

        // Lengths are measured after trimming, so a two-letter title with a nine-character reason
        // is rejected here, before the login check or any request.
        if (title.Length < 2 || reason.Length < 10)
        {
            ShowError(Lang.BetaPlanTooShort);
            return;
        }
        if (!AuthSession.IsLoggedIn)
        {
            ShowError(Lang.BetaPlanNeedLogin);
            return;
        }

        // Disabling blocks repeat clicks while the request is pending; it is re-enabled after the
        // await, on success or failure.
        IsPrimaryButtonEnabled = false;
        HideError();

        var (ok, message) = await BetaChannel.ApplyAsync(title, reason);
        IsPrimaryButtonEnabled = true;

        if (ok)
            // 申请成功 → 直接关 dialog
            Hide();
        else
            ShowError(message);
    }

    void ShowError(string message)
    {
        ErrorText.Text = message;
        ErrorText.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
    }

    void HideError()
    {
        ErrorText.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
    }
}
