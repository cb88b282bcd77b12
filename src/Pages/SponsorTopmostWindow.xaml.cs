/*
 * Shows an always-on-top, fixed-size thank-you card, either with a launch count or after a
 * rollback, and closes it after five seconds. Each Show call builds a new window, stores it in the
 * static _current and then closes the previous one. The constructor styles the title bar and
 * presenter, activates, and starts a countdown. The countdown posts label updates and the final
 * Close to the UI thread; _isClosed stops it.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using RalmeMex.Models;

namespace RalmeMex.Pages;

public sealed partial class SponsorTopmostWindow : Window
{
    private const int AutoCloseSeconds = 5;
    private static SponsorTopmostWindow? _current;
    private readonly DispatcherQueue _queue;
    private bool _isClosed;

    private SponsorTopmostWindow(string headline, string body)
    {
        InitializeComponent();
        Title = "哥伦比娅启动器 · 谢谢你的支持";
        // Captured here on the UI thread because AutoCloseAsync continues on pool threads after
        // ConfigureAwait(false) and must post UI work through this queue.
        _queue = DispatcherQueue.GetForCurrentThread();
        Card.SetContent(headline, body, Lang.SponsorDialog_Foot, $"本窗口 {AutoCloseSeconds} 秒后自动关闭");

        try
        {
            AppWindow.TitleBar.ExtendsContentIntoTitleBar = true;
            SetTitleBar(CaptionBar);
            AppWindow.TitleBar.ButtonBackgroundColor = Windows.UI.Color.FromArgb(0, 0, 0, 0);
            AppWindow.TitleBar.ButtonInactiveBackgroundColor = Windows.UI.Color.FromArgb(0, 0, 0, 0);
            AppWindow.TitleBar.ButtonForegroundColor = Windows.UI.Color.FromArgb(255, 235, 235, 240);
        }
        catch (Exception ex) { Models.Service.LogService.Debug("赞助窗自定义标题栏失败（不影响显示）：" + ex.Message); }

        try
        {
            var presenter = OverlappedPresenter.Create();
            presenter.IsAlwaysOnTop = true;
            presenter.IsResizable = false;
            presenter.IsMinimizable = false;
            presenter.IsMaximizable = false;
            AppWindow.SetPresenter(presenter);
            AppWindow.Resize(new Windows.Graphics.SizeInt32(480, 570));
            AppWindow.IsShownInSwitchers = false;
        }
        catch (Exception ex) { Models.Service.LogService.Warn("赞助窗设置置顶失败：" + ex.Message); }

        // Clears _current only if it still points here, so closing a replaced window keeps the
        // newer one registered.
        Closed += (_, _) => { _isClosed = true; if (ReferenceEquals(_current, this)) _current = null; };
        Activate();
        _ = AutoCloseAsync();
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        _isClosed = true;
        Close();
    }

    private async Task AutoCloseAsync()
    {
        // With 5 seconds the label reads 4, 3, 2, 1, 0 over five ticks, then the window closes.
        for (int remaining = AutoCloseSeconds; remaining > 0; remaining--)
        {
            await Task.Delay(TimeSpan.FromSeconds(1)).ConfigureAwait(false);
            // Ends the countdown once the window was closed.
            if (_isClosed) return;
            var text = $"本窗口 {remaining - 1} 秒后自动关闭";
            // The lambda checks _isClosed again because the window can close between enqueue and
            // run.
            try { _queue?.TryEnqueue(() => { if (!_isClosed) Card.SetCountdown(text); }); } catch { return; }
        }
        try { _queue?.TryEnqueue(() => { if (!_isClosed) Close(); }); }
        catch (Exception ex) { Models.Service.LogService.Debug("赞助窗自动关闭失败：" + ex.Message); }
    }

    public static void Show(int launchCount)
    {
        var old = _current;
        // The new window is assigned before the old one closes, so the old one's Closed handler
        // sees a different _current and leaves it alone.
        _current = new SponsorTopmostWindow(
            string.Format(Lang.SponsorDialog_Headline, launchCount),
            "启动器一直免费、无广告，服务器和带宽由作者自己承担。如果它帮到你了，可以考虑随手支持一点，多少都行；不想支持也完全没关系，直接用就好。");
        try { old?.Close(); }
        catch { }
    }

    public static void ShowForRollback()
    {
        var old = _current;
        _current = new SponsorTopmostWindow(
            "回退完成，谢谢你一直用着",
            "版本回退已经完成。启动器一直免费、无广告，服务器和带宽由作者自己承担；如果它帮到你了，可以考虑随手支持一点，多少都行。");
        try { old?.Close(); }
        catch { }
    }
}
