/*
 * Shows achievement progress. On load and on the refresh button, it refreshes definitions from
 * AchievementService, binds the returned views to the list, and writes an unlocked/total summary
 * plus the definition source.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages.SettingPages;

public sealed partial class AchievementPage : Page
{
    public AchievementPage()
    {
        InitializeComponent();
        Loaded += async (_, _) => await RefreshAsync();
    }

    private async void Refresh_Click(object sender, RoutedEventArgs e) => await RefreshAsync();

    private async Task RefreshAsync()
    {
        await AchievementService.RefreshDefinitionsAsync();
        var items = AchievementService.GetViews();
        AchievementList.ItemsSource = items;
        // The unlocked count depends on StateText matching this exact literal.
        int unlocked = items.Count(v => v.StateText == "已解锁");
        SummaryText.Text = $"已解锁 {unlocked} / {items.Count}";
        SourceText.Text = "定义来源：" + AchievementService.DefinitionSource + " · 进度保存在本机 achievements.json";
    }
}
