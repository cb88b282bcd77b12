/*
 * Shows a WinUI content dialog with a title, a message and a localized close button, optionally
 * with a warning glyph. A factory turns it into a warning-style confirmation with confirm and
 * cancel buttons.
 */
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Helper;
using RalmeMex.Models;

namespace RalmeMex.Pages;

/// <summary>
/// 启动器统一格式的自定义消息对话框（替换 MessageBox）。
/// </summary>
public sealed partial class NoticeDialog : ContentDialog
{
    public NoticeDialog(string title, string message, bool warning = false)
    {
        InitializeComponent();

        Title = title;
        MessageText.Text = message;
        CloseButtonText = Lang.HomePage_OK;

        if (warning) MessageIcon.Glyph = "\uE7BA"; // Warning

        DialogPresentation.Configure(this, ContentViewport, 420d, 360d);
    }

    internal static NoticeDialog CreateConfirmation(string title,
        string message,
        string confirmText,
        string cancelText)
    {
        // Both labels must be non-blank, because they are the only two choices the dialog shows.
        ArgumentException.ThrowIfNullOrWhiteSpace(confirmText);
        ArgumentException.ThrowIfNullOrWhiteSpace(cancelText);

        // The initializer runs after the constructor, so cancelText replaces the OK label, and
        // making Close the default button means Enter cancels.
        return new NoticeDialog(title, message, warning: true)
        {
            PrimaryButtonText = confirmText,
            SecondaryButtonText = string.Empty,
            CloseButtonText = cancelText,
            DefaultButton = ContentDialogButton.Close
        };
    }
}
