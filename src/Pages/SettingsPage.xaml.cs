using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Enum;
using RalmeMex.Models.Event;
using RalmeMex.Models.Helper;
using RalmeMex.Models.Service;
using WinRT.Interop;

namespace RalmeMex.Pages;

/// <summary>
/// 设置：常规（游戏目录、语音包）与 SettingPages 下的各个分区。
/// </summary>
public sealed partial class SettingsPage : Page
{
    private AppSettings _settings = new();

    public SettingsPage()
    {
        InitializeComponent();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        _settings = e.Parameter as AppSettings ?? AppSettings.Load();
        GamePathBox.Text = _settings.GameInstallPath ?? string.Empty;
        GameInfoText.Text = string.IsNullOrWhiteSpace(_settings.GameInstallPath)
            ? string.Empty
            : $"区服：{_settings.Region}　版本：{_settings.GameVersion ?? "未知"}";
        foreach (var box in new[] { VoiceChineseBox, VoiceEnglishBox, VoiceJapaneseBox, VoiceKoreanBox })
            box.IsChecked = _settings.VoiceLanguage.HasFlag(System.Enum.Parse<VoiceLanguageType>((string)box.Tag));
        SectionList.SelectedIndex = 0;
    }

    private void SectionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (SectionList.SelectedItem is not ListViewItem { Tag: string tag }) return;
        bool general = tag == "General";
        GeneralPanel.Visibility = general ? Visibility.Visible : Visibility.Collapsed;
        SectionFrame.Visibility = general ? Visibility.Collapsed : Visibility.Visible;
        if (!general) MainWindow.ShowPage(SectionFrame, "RalmeMex.Pages.SettingPages." + tag, _settings);
    }

    private async void PickGameFolder_Click(object sender, RoutedEventArgs e)
    {
        var exe = await FolderPickerHelper.PickFileAsync(
            WindowNative.GetWindowHandle(App.MainWindow),
            "游戏程序 (YuanShen.exe;GenshinImpact.exe)|YuanShen.exe;GenshinImpact.exe", "选择游戏目录");
        if (string.IsNullOrWhiteSpace(exe)) return;
        var folder = Path.GetDirectoryName(exe)!;
        try
        {
            var info = await SetGameFolderAsync(folder);
            _settings = AppSettings.Load();
            GamePathBox.Text = folder;
            GameInfoText.Text = $"区服：{info.Region}　版本：{info.Version}";
        }
        catch (GameInstallationDetectionException ex)
        {
            GameInfoText.Text = Lang.GameInstallationIssueMessage(ex.Issue);
        }
    }

    /// <summary>
    /// 读出目录里的区服与版本，保存为当前游戏目录并通知各页面。读不出来时抛出
    /// GameInstallationDetectionException，设置保持不变。
    /// </summary>
    internal static async Task<InstalledGameInfo> SetGameFolderAsync(string folder)
    {
        var info = await GameInstallationReader.ReadAsync(folder);
        AppSettings.Update(s =>
        {
            s.GameInstallPath = folder;
            s.Region = info.Region;
            s.GameVersion = info.Version;
        });
        GameInstallPathChangedMessage.Send();
        return info;
    }

    private void Voice_Click(object sender, RoutedEventArgs e)
    {
        var voice = VoiceLanguageType.None;
        foreach (var box in new[] { VoiceChineseBox, VoiceEnglishBox, VoiceJapaneseBox, VoiceKoreanBox })
            if (box.IsChecked == true) voice |= System.Enum.Parse<VoiceLanguageType>((string)box.Tag);
        AppSettings.Update(s => s.VoiceLanguage = voice);
        _settings.VoiceLanguage = voice;
    }
}
