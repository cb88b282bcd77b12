using System.Collections.ObjectModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages;

/// <summary>
/// 首页：开始游戏与公告。
/// </summary>
public sealed partial class HomePage : Page
{
    private bool _starting;

    public HomePage()
    {
        InitializeComponent();
        Current = this;
        Loaded += async (_, _) =>
        {
            NoticeViewSettings.Changed += ApplyNoticeLayout;
            ApplyNoticeLayout();
            await LoadNoticesAsync();
        };
        Unloaded += (_, _) => NoticeViewSettings.Changed -= ApplyNoticeLayout;
    }

    /// <summary>当前显示的首页实例（MOD 启动窗等通过它启动游戏）。</summary>
    public static HomePage? Current { get; private set; }

    public ObservableCollection<HomeNoticeItem> ActivityNotices { get; } = new();

    public ObservableCollection<HomeNoticeItem> AnnouncementNotices { get; } = new();

    public ObservableCollection<HomeNoticeItem> NewsNotices { get; } = new();

    /// <summary>像点了开始按钮一样启动游戏。</summary>
    public void RaiseStartGame() => StartButton_Click(StartButton, new RoutedEventArgs());

    private async void StartButton_Click(object sender, RoutedEventArgs e)
    {
        if (_starting) return;
        _starting = true;
        StartButton.IsEnabled = false;
        try
        {
            await StartGameAsync();
        }
        finally
        {
            _starting = false;
            StartButton.IsEnabled = true;
        }
    }

    /// <summary>
    /// 私服模式先核对服务器，再交给 GameLauncherService 启动；启动成功后记一次启动次数，
    /// 落在赞助节点上就弹出置顶便签。
    /// </summary>
    private async Task StartGameAsync()
    {
        var settings = AppSettings.Load();
        if (DalnolixServerConfig.IsEnabled(settings) && !await CheckDalnolixAsync(settings)) return;

        try
        {
            await GameLauncherService.StartAsync(settings);
        }
        catch (Exception ex)
        {
            LogService.Warn("启动游戏失败：" + ex.Message);
            await ShowAsync(new LaunchErrorDialog(ex.Message));
            return;
        }

        if (SponsorService.RecordGameLaunch() is int milestone)
            SponsorTopmostWindow.Show(milestone);
    }

    /// <summary>
    /// 读不到服务器要求的版本时不启动。客户端与服务器不匹配时提示并且不启动，选主按钮就去切换服务器。
    /// </summary>
    private async Task<bool> CheckDalnolixAsync(AppSettings settings)
    {
        string? required = null;
        try
        {
            required = await PrivateServerService.GetServerVersionAsync(settings, CancellationToken.None);
        }
        catch (Exception ex)
        {
            LogService.Warn("读取 Dalnolix 服务器版本失败：" + ex.Message);
        }

        if (required is null)
        {
            await ShowAsync(new LaunchErrorDialog(
                "Dalnolix 代理版本获取失败。先重试一两次；一直失败就到「服务器切换」关闭 Dalnolix 模式，手动填写代理地址后再启动。"));
            return false;
        }

        var client = await GameInstallationReader.TryReadVersionAsync(settings.GameInstallPath ?? string.Empty)
            ?? settings.GameVersion;
        if (PrivateServerService.CheckCompatibility(settings.Region, client, required) is not { } mismatch) return true;

        var dialog = new DalnolixCompatibilityDialog(mismatch.Issue, mismatch.Current, mismatch.Required);
        if (await ShowAsync(dialog) == ContentDialogResult.Primary)
            (App.MainWindow as MainWindow)?.NavigateToServerSwitch();
        return false;
    }

    private async Task<ContentDialogResult> ShowAsync(ContentDialog dialog)
    {
        dialog.XamlRoot = XamlRoot;
        return await dialog.ShowAsync();
    }

    private async Task LoadNoticesAsync()
    {
        var content = await LauncherContentService.LoadAsync();
        if (content is null) return;
        Fill(ActivityNotices, "活动", content.Activities);
        Fill(AnnouncementNotices, "公告", content.Announcements);
        Fill(NewsNotices, "资讯", content.News);
    }

    private static void Fill(ObservableCollection<HomeNoticeItem> target, string tag, List<LauncherNotice> notices)
    {
        target.Clear();
        for (int i = 0; i < notices.Count; i++)
        {
            var notice = notices[i];
            target.Add(new HomeNoticeItem
            {
                Tag = tag,
                Title = notice.Title,
                Date = notice.Date,
                Url = notice.Url,
                // An empty string is no image source; null shows no image.
                Cover = string.IsNullOrWhiteSpace(notice.Cover) ? null : notice.Cover,
                PositionLabel = $"{i + 1} / {notices.Count}",
            });
        }
    }

    /// <summary>按 AppSettings.NoticeViewMode 排版公告：0 紧凑列表，1 卡片，2 大图（其他值按 0）。</summary>
    private void ApplyNoticeLayout()
    {
        var (template, panel) = AppSettings.Load().NoticeViewMode switch
        {
            1 => ("NoticeCardTemplate", "NoticeCardPanel"),
            2 => ("NoticeImageTemplate", "NoticeImagePanel"),
            _ => ("NoticeListTemplate", "NoticeListPanel"),
        };
        foreach (var view in new[] { ActivityView, AnnouncementView, NewsView })
        {
            view.ItemTemplate = (DataTemplate)Resources[template];
            view.ItemsPanel = (ItemsPanelTemplate)Resources[panel];
        }
    }

    private void Notice_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is HomeNoticeItem { Url.Length: > 0 } item)
            (App.MainWindow as MainWindow)?.OpenExternalUrl(item.Url);
    }
}

/// <summary>首页公告列表里的一项。</summary>
public sealed class HomeNoticeItem
{
    public string Tag { get; init; } = string.Empty;

    public string Title { get; init; } = string.Empty;

    public string Date { get; init; } = string.Empty;

    public string Url { get; init; } = string.Empty;

    public string? Cover { get; init; }

    /// <summary>在本组里的位置，如 "2 / 5"。</summary>
    public string PositionLabel { get; init; } = string.Empty;
}
