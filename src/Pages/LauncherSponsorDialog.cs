/*
 * Builds a sponsor dialog in code, with the launch count in a SponsorCard and a primary button
 * that starts disabled. The style is looked up by key in the app resources during construction.
 * The countdown starts on Loaded and enables the button when it ends.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models;

namespace RalmeMex.Pages;

/// <summary>
/// 支持作者对话框。按钮倒数 3 秒后才可点。
/// </summary>
public sealed class LauncherSponsorDialog : ContentDialog
{
    private const int CloseDelaySeconds = 3;

    /// <summary>
    /// The plain text is captured once so the countdown can add a suffix to it and later restore
    /// it.
    /// </summary>
    private readonly string _okText = Lang.SponsorDialog_Ok;

    public LauncherSponsorDialog(int launchCount)
    {
        Style = FindDialogStyle();

        Title = "谢谢你一直用着";
        PrimaryButtonText = _okText;
        DefaultButton = ContentDialogButton.Primary;
        // The button stays disabled until OnLoaded's countdown finishes.
        IsPrimaryButtonEnabled = false;

        var card = new SponsorCard();
        card.SetContent(
            $"这已经是你第 {launchCount} 次打开哥伦比娅启动器了",
            "启动器一直免费、无广告，服务器和带宽由作者自己承担。如果它帮到你了，可以考虑随手支持一点，多少都行；不想支持也完全没关系，直接用就好。",
            Lang.SponsorDialog_Foot);
        Content = card;

        Loaded += OnLoaded;
    }

    // 先查应用资源，再查合并字典，都没找到才用 null（ContentDialog 内部默认样式）。
    private static Style? FindDialogStyle()
    {
        // Any exception during the lookup is swallowed and ends in the null fallback, so the
        // dialog is still built.
        try
        {
            var appResources = Application.Current.Resources;
            if (appResources["CyronexDialogStyle"] is Style own) return own;
            foreach (var dict in appResources.MergedDictionaries)
            {
                if (dict["CyronexDialogStyle"] is Style appStyle) return appStyle;
            }
        }
        catch { }
        return null;
    }

    private async void OnLoaded(object sender, RoutedEventArgs e)
    {
        // 倒数：按钮文字后依次显示 (3)、(2)、(1)，之后恢复原文字并启用
        for (int left = CloseDelaySeconds; left > 0; left--)
        {
            PrimaryButtonText = $"{_okText} ({left})";
            // Each pass waits one second, so with CloseDelaySeconds at 3 the button stays disabled
            // for about three seconds after Loaded.
            await Task.Delay(1000);
        }
        PrimaryButtonText = _okText;
        IsPrimaryButtonEnabled = true;
    }
}
