/*
 * Configures the screenshot hotkey. Loaded selects the combo item whose Tag matches the stored
 * hotkey. Save writes the enabled flag, hotkey and directory, then restarts ScreenshotService. The
 * capture and open-folder buttons both use ScreenshotService.DirectoryPath, and RefreshDirInfo
 * summarizes that directory after each action.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages.SettingPages;

public sealed partial class ScreenshotSettingPage : Page
{
    public ScreenshotSettingPage()
    {
        InitializeComponent();
        Loaded += (_, _) =>
        {
            var settings = AppSettings.Load();
            EnableToggle.IsOn = settings.ScreenshotHotkeyEnabled;
            DirBox.Text = settings.ScreenshotDirectory ?? string.Empty;

            // An empty or whitespace hotkey is treated as Ctrl+Alt+S, which is the same default
            // Save uses when no item is selected.
            var current = string.IsNullOrWhiteSpace(settings.ScreenshotHotkey)
                ? "Ctrl+Alt+S"
                : settings.ScreenshotHotkey;
            for (var i = 0; i < HotkeyBox.Items.Count; i++)
            {
                if (HotkeyBox.Items[i] is ComboBoxItem item
                    && (item.Tag?.ToString() ?? "") == current)
                {
                    HotkeyBox.SelectedIndex = i;
                    break;
                }
            }

            // If no Tag matched, such as a stored hotkey that is not offered in the list, the
            // first item is selected rather than leaving the box empty.
            if (HotkeyBox.SelectedIndex < 0)
                HotkeyBox.SelectedIndex = 0;

            RefreshDirInfo();
        };
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        var hotkey = (HotkeyBox.SelectedItem as ComboBoxItem)?.Tag?.ToString() ?? "Ctrl+Alt+S";
        var enabled = EnableToggle.IsOn;
        var dir = DirBox.Text.Trim();
        AppSettings.Update(settings =>
        {
            settings.ScreenshotHotkeyEnabled = enabled;
            settings.ScreenshotHotkey = hotkey;
            settings.ScreenshotDirectory = dir;
        });
        // Restart comes after Update so the service runs with the saved values. The status line
        // then reads DirectoryPath from the service instead of echoing the typed text.
        ScreenshotService.Restart();
        StatusText.Text = $"已保存：{hotkey} · {(enabled ? "已启用" : "已停用")} · {ScreenshotService.DirectoryPath}";
        RefreshDirInfo();
    }

    private void CaptureNow_Click(object sender, RoutedEventArgs e)
    {
        var saved = ScreenshotService.CaptureNow();
        StatusText.Text = saved is null
            ? "截图失败，请确认目录可写并有桌面会话。"
            : $"已保存：{saved}";
        RefreshDirInfo();
    }

    private void OpenDir_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var dir = ScreenshotService.DirectoryPath;
            // Creating the directory first lets Explorer open before any screenshot exists; any
            // failure is shown in the status text.
            Directory.CreateDirectory(dir);
            Process.Start(new ProcessStartInfo("explorer.exe", dir) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            StatusText.Text = $"打开目录失败：{ex.Message}";
        }
    }

    private void RefreshDirInfo()
    {
        try
        {
            var dir = ScreenshotService.DirectoryPath;
            if (!Directory.Exists(dir))
            {
                DirInfoText.Text = "当前目录还没有截图。";
                return;
            }

            // Only names matching Screenshot_*.png are counted. The descending name sort puts the
            // last-sorting name at files[0], and that name is reported as the latest.
            var files = Directory.GetFiles(dir, "Screenshot_*.png")
                .OrderByDescending(f => f)
                .ToArray();
            DirInfoText.Text = files.Length == 0
                ? "当前目录还没有截图。"
                : $"已保存 {files.Length} 张 · 最新 {Path.GetFileName(files[0])}";
        }
        catch (Exception ex)
        {
            DirInfoText.Text = $"读取目录失败：{ex.Message}";
        }
    }
}
