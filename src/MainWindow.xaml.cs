using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.UI.Composition.SystemBackdrops;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using RalmeMex.Frameworks;
using RalmeMex.Models.Config;
using RalmeMex.Models.Helper;
using RalmeMex.Models.Service;
using RalmeMex.Pages;
using Windows.Media.Core;
using Windows.Media.Playback;

namespace RalmeMex;

/// <summary>
/// 主窗口：左侧菜单 + 内容 Frame，页面通过 NavigateTo... 互相跳转。
/// </summary>
public sealed partial class MainWindow : WindowEx
{
    private string? _backgroundPath;
    private double _backgroundLuminance = double.NaN;

    public MainWindow()
    {
        InitializeComponent();
        var settings = AppSettings.Load();
        RefreshBetaAppearance();
        ApplyAppearance(settings);
        MusicToggle.IsOn = settings.EnableBackgroundMusic;
        MusicVolumeSlider.Value = settings.BackgroundMusicVolume;
        // Attached after the saved values are shown, so showing them saves nothing.
        MusicToggle.Toggled += MusicToggle_Toggled;
        MusicVolumeSlider.ValueChanged += MusicVolumeSlider_ValueChanged;
        NavView.SelectedItem = NavView.MenuItems.OfType<NavigationViewItem>().FirstOrDefault();
    }

    private void NavView_SelectionChanged(NavigationView sender, NavigationViewSelectionChangedEventArgs args)
    {
        if (args.IsSettingsSelected) Show("SettingsPage");
        else if (args.SelectedItem is NavigationViewItem { Tag: string page }) Show(page);
    }

    public void NavigateToHome() => Navigate("HomePage");
    public void NavigateToGameUpdate() => Navigate("GameUpdatePage");
    public void NavigateToMarket() => Navigate("MarketPage");
    public void NavigateToExtras() => Navigate("ExtrasPage");
    public void NavigateToCultivation() => Navigate("CultivationPage");
    public void NavigateToAddon() => Navigate("PluginPage");
    public void NavigateToForum() => Navigate("ForumPage");
    public void NavigateToDeveloperLicense() => Navigate("DeveloperLicensePage");
    public void NavigateToServerSwitch() => Navigate("ServerSwitchPage");
    public void NavigateToSettings() => NavView.SelectedItem = NavView.SettingsItem;

    /// <summary>
    /// Selects the page's menu item where it has one (which shows it), else clears the selection,
    /// so that a later click or NavigateTo... on the menu item shows its page again, and shows it directly.
    /// </summary>
    private void Navigate(string page)
    {
        var item = NavView.MenuItems.Concat(NavView.FooterMenuItems).OfType<NavigationViewItem>()
            .FirstOrDefault(i => Equals(i.Tag, page));
        NavView.SelectedItem = item;
        if (item is null) Show(page);
    }

    private void Show(string page) => ShowPage(ContentFrame, "RalmeMex.Pages." + page, AppSettings.Load());

    /// <summary>
    /// Shows a page in the frame with the settings as its navigation parameter, then calls its
    /// Initialize(AppSettings) or Initialize() where it has one. A page that the frame can't
    /// resolve by type (a code-only page) is created directly.
    /// </summary>
    internal static void ShowPage(Frame frame, string typeName, AppSettings settings)
    {
        var type = Type.GetType(typeName);
        if (type is null) return;
        bool navigated;
        try { navigated = frame.Navigate(type, settings); }
        catch (Exception ex)
        {
            LogService.Warn($"页面 {type.Name} 无法按类型导航，直接创建：{ex.Message}");
            navigated = false;
        }
        if (!navigated) frame.Content = Activator.CreateInstance(type);

        var page = frame.Content;
        if (page?.GetType().GetMethod("Initialize", [typeof(AppSettings)]) is { } withSettings)
            withSettings.Invoke(page, [settings]);
        else
            page?.GetType().GetMethod("Initialize", Type.EmptyTypes)?.Invoke(page, null);
    }

    /// <summary>新手引导每一站的标题与说明，按菜单项的 Tag（页面类名）取；没有一行的菜单项不设站。</summary>
    private static readonly Dictionary<string, (string Title, string Body)> TourTexts = new()
    {
        ["HomePage"] = ("启动游戏", "在这里确认游戏状态、查看公告，一键进入提瓦特。"),
        ["GameUpdatePage"] = ("增量更新与版本存档", "检查并安装游戏增量更新；每次更新都会存档旧版本，需要时可以退回去。"),
        ["MarketPage"] = ("插件市场", "浏览、安装和卸载游戏插件，一键装好加载器。"),
        ["ModMarketPage"] = ("MOD 市场", "安装和管理 MOD，也能直接浏览香蕉网的 MOD。"),
        ["ExtrasPage"] = ("更多工具", "养成计算、插件、论坛与关于等工具都收在这里。"),
        ["PluginPage"] = ("插件设置", "调整解锁器插件的各项设置，保存后下次启动游戏生效。"),
        ["BetterGiDownloadPage"] = ("BetterGI", "下载并安装 BetterGI 便携版。"),
        ["DiagnosticsPage"] = ("环境自检", "一键检查游戏目录、网络、证书与登录状态，能修的直接修好。"),
        ["UltimateFixPage"] = ("终极修复", "深度扫描系统、启动器与游戏目录，改动前先备份，随时可以撤销。"),
        ["QaPage"] = ("常见问题", "遇到问题先来这里看看，常见情况都有解答。"),
    };

    /// <summary>
    /// 首次运行的新手引导：左侧菜单每项一站，盖在窗口内容上播放，结束后还原内容区并记入设置，只播放一次。
    /// </summary>
    public async Task PlayIntroTourOnceAsync()
    {
        if (AppSettings.Load().IntroTourPlayed) return;
        var stops = new List<IntroTutorialOverlay.TourStop>();
        foreach (var item in NavView.MenuItems.OfType<NavigationViewItem>())
        {
            if (item.Tag is not string page || !TourTexts.TryGetValue(page, out var text)) continue;
            stops.Add(new IntroTutorialOverlay.TourStop(item, () => Navigate(page), $"{item.Content} · {text.Title}", text.Body));
        }

        var overlay = new IntroTutorialOverlay(stops, ContentFrame, allowSkip: true) { IncludeJourney = true };
        RootGrid.Children.Add(overlay);
        await overlay.RunAsync();
        RootGrid.Children.Remove(overlay);
        overlay.RestoreContent();
        AppSettings.Update(s => s.IntroTourPlayed = true);
    }

    /// <summary>用默认浏览器打开链接。</summary>
    public void OpenExternalUrl(string url)
    {
        try { Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); }
        catch (Exception ex) { LogService.Warn($"打开链接失败：{url} {ex.Message}"); }
    }

    /// <summary>重新读取测试版资格：测试版用户的标题带上 UID，背景换成测试版专属背景（BetaChannel.BackgroundPath）。</summary>
    public void RefreshBetaAppearance()
    {
        bool beta = BetaChannel.IsBeta;
        Title = beta ? $"哥伦比娅启动器 · 测试版 {BetaChannel.UidLabel}" : "哥伦比娅启动器";
        ShowBackground((beta ? BetaChannel.BackgroundPath : null) ?? BuiltinBackground.VideoPath);
    }

    /// <summary>把外观设置（主题、强调色、亚克力背景、背景遮罩）应用到本窗口。</summary>
    public void ApplyAppearance(AppSettings settings)
    {
        if (Content is FrameworkElement root)
        {
            root.RequestedTheme = settings.ThemeMode switch
            {
                "Light" => ElementTheme.Light,
                "Dark" => ElementTheme.Dark,
                _ => BackgroundTheme(settings.OverlayOpacity),
            };
        }

        var accent = settings.AccentColor ?? string.Empty;
        var resources = Application.Current.Resources;
        if (accent.Length > 0 && TryParseColor(accent, out var color))
        {
            resources["SystemAccentColor"] = color;
            resources["AccentFillColorDefaultBrush"] = new SolidColorBrush(color);
        }
        else
        {
            // "" follows the system accent again.
            resources.Remove("SystemAccentColor");
            resources.Remove("AccentFillColorDefaultBrush");
        }

        SystemBackdrop = settings.UseAcrylicBackdrop ? new DesktopAcrylicBackdrop() : new MicaBackdrop();
        BackgroundOverlay.Opacity = Math.Clamp(settings.OverlayOpacity, 0, 100) / 100d;
    }

    /// <summary>在遮罩下循环播放背景视频（null 则不显示），并按它的画面亮度选择文字深浅。</summary>
    public async void ShowBackground(string? path)
    {
        // Each beta refresh shows its background again; the same file keeps playing undisturbed.
        if (BackgroundVideo.MediaPlayer is not null && path == _backgroundPath) return;
        _backgroundPath = path;
        if (BackgroundVideo.MediaPlayer is null)
        {
            var player = new MediaPlayer { AutoPlay = true, IsLoopingEnabled = true, IsMuted = true };
            // Keeps the background video off the system media controls.
            player.CommandManager.IsEnabled = false;
            BackgroundVideo.SetMediaPlayer(player);
        }
        BackgroundVideo.MediaPlayer.Source = path is null ? null : MediaSource.CreateFromUri(new Uri(path));
        _backgroundLuminance = path is null ? double.NaN : await BackgroundLuminance.OfVideoFrameAsync(path);
        ApplyAppearance(AppSettings.Load());
    }

    /// <summary>
    /// Following the system theme, text over a background video is dark on a light picture and light
    /// on a dark one, as the picture shows through the black overlay.
    /// </summary>
    private ElementTheme BackgroundTheme(int overlayOpacity)
    {
        if (double.IsNaN(_backgroundLuminance)) return ElementTheme.Default;
        var shown = _backgroundLuminance * (1 - Math.Clamp(overlayOpacity, 0, 100) / 100d);
        return shown >= BackgroundLuminance.LightThreshold ? ElementTheme.Light : ElementTheme.Dark;
    }

    private async void MusicToggle_Toggled(object sender, RoutedEventArgs e)
    {
        var on = MusicToggle.IsOn;
        AppSettings.Update(s => s.EnableBackgroundMusic = on);
        await BackgroundMusic.SetEnabledAsync(on);
    }

    private void MusicVolumeSlider_ValueChanged(object sender, RangeBaseValueChangedEventArgs e)
    {
        var volume = (int)e.NewValue;
        BackgroundMusic.SetVolume(volume);
        AppSettings.Update(s => s.BackgroundMusicVolume = volume);
    }

    private void MusicPrevious_Click(object sender, RoutedEventArgs e)
    {
        if (BackgroundMusic.IsEnabled) _ = BackgroundMusic.PreviousAsync();
    }

    private void MusicNext_Click(object sender, RoutedEventArgs e)
    {
        if (BackgroundMusic.IsEnabled) _ = BackgroundMusic.NextAsync();
    }

    private static bool TryParseColor(string text, out Windows.UI.Color color)
    {
        color = default;
        var hex = text.TrimStart('#');
        if (hex.Length == 6) hex = "FF" + hex;
        if (hex.Length != 8 || !uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out var value))
            return false;
        color = value.ToColor();
        return true;
    }
}
