/*
 * Runs the service status check on Loaded and on the refresh button, then shows the rows, server
 * info and a count of healthy rows. The same page is also hosted in a separate window whose Frame
 * navigates to it.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages.SettingPages;

public sealed partial class ServiceStatusPage : Page
{
    public ServiceStatusPage()
    {
        InitializeComponent();
        Loaded += async (_, _) => await RefreshAsync();
    }

    private async void Refresh_Click(object sender, RoutedEventArgs e)
    {
        await RefreshAsync();
    }

    /// <summary>
    /// Busy is cleared in finally so the spinner stops even if CheckAsync throws; in that case the
    /// error replaces the server info and the list keeps its earlier rows.
    /// </summary>
    private async Task RefreshAsync()
    {
        Busy.IsActive = true;
        try
        {
            var (rows, serverInfo) = await ServiceStatusService.CheckAsync();
            StatusList.ItemsSource = rows;
            ServerInfoText.Text = serverInfo;
            var ok = 0;
            foreach (var row in rows)
                if (row.State.StartsWith("正常", StringComparison.Ordinal)) ok++;
            CheckedAtText.Text = $"检测时间 {DateTime.Now:HH:mm:ss} · {ok} / {rows.Count} 项正常";
        }
        catch (Exception ex)
        {
            ServerInfoText.Text = $"检测失败：{ex.Message}";
        }
        finally
        {
            Busy.IsActive = false;
        }
    }

    private void OpenWindow_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            new ServiceStatusWindow().Activate();
        }
        catch (Exception ex)
        {
            ServerInfoText.Text = $"打开独立窗口失败：{ex.Message}";
        }
    }
}

/// <summary>独立窗口：服务状态检测。</summary>
public sealed class ServiceStatusWindow : Window
{
    public ServiceStatusWindow()
    {
        Title = "服务状态 · 哥伦比娅启动器";
        var frame = new Frame();
        Content = frame;
        frame.Navigate(typeof(ServiceStatusPage));
        // Resizing is wrapped so that a failure leaves the window at its default size instead of
        // aborting construction.
        try { AppWindow.Resize(new Windows.Graphics.SizeInt32(860, 700)); } catch { }
    }
}
