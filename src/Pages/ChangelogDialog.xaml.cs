/*
 * Shows the app's changelog in a content dialog. The constructor sets the version badge, the
 * accessible name and the sizing, then leaves loading to the Loaded event. On load, the changelog
 * is read asynchronously, split into current-release lines and history entries, and copied into
 * two observable collections. A section with no items stays collapsed. If reading fails, the
 * loading panel stays up and shows a failure message instead.
 */
using System;
using System.Collections.ObjectModel;
using RalmeMex.Models;
using RalmeMex.Models.Service;
using Microsoft.UI;
using Microsoft.UI.Composition.SystemBackdrops;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;
using RalmeMex.Models.Helper;
using Windows.UI;

namespace RalmeMex.Pages;

/// <summary>
/// 更新日志对话框
/// </summary>
public sealed partial class ChangelogDialog : ContentDialog
{
    public ObservableCollection<string> CurrentItems { get; } = [];
    public ObservableCollection<ChangelogHistoryEntry> History { get; } = [];

    public ChangelogDialog()
    {
        InitializeComponent();
        VersionBadge.Text = "v" + AppVersion.Current;
        AutomationProperties.SetName(this, "Columbia Launcher " + AppVersion.Current + " " + Lang.Changelog_Title);
        DialogPresentation.Configure(this, ContentViewport, preferredMinWidth: 480d, maxWidth: 520d);
        Loaded += ChangelogDialog_Loaded;
    }

    /// <summary>
    /// 对话框加载，读取更新日志并拆分为本次更新与历史记录，
    /// 失败就显示加载失败文案。
    /// </summary>
    private async void ChangelogDialog_Loaded(object sender, RoutedEventArgs e)
    {
        // This stays false if LoadAsync or Split throws, so the visibility updates below run only
        // after both collections are filled.
        var loaded = false;
        try
        {
            var (current, history) = ChangelogService.Split(await ChangelogService.LoadAsync());
            foreach (var line in current) CurrentItems.Add(line);
            foreach (var entry in history) History.Add(entry);
            loaded = true;
        }
        catch (Exception ex)
        {
            LogService.Warn($"读取更新日志失败：{ex.Message}");
        }

        if (loaded)
        {
            LoadingPanel.Visibility = Visibility.Collapsed;
            CurrentSection.Visibility = CurrentItems.Count > 0
                ? Visibility.Visible
                : Visibility.Collapsed;
            HistorySection.Visibility = History.Count > 0
                ? Visibility.Visible
                : Visibility.Collapsed;
            return;
        }

        // Reached only on failure: LoadingPanel is left visible, and its text is replaced with the
        // failure message.
        LoadingText.Text = Lang.Changelog_LoadFailed;
    }
}
