/*
 * Code-behind for the plugin market page, which turns the shared MarketCatalog plus locally
 * installed records into the Cards list that the page shows, filtered by a chip value and a search
 * box. Every data change, whether a catalogue refresh, a game path change, a filter or search
 * edit, or a finished install, uninstall or repair, ends in Rebuild, which clears and refills
 * Cards and recomputes the hint texts. Install and uninstall actions find their card by the Tag id
 * and mark it busy while they work. A failed action leaves its error on the card. Settings are
 * held in _settings and replaced through Initialize, and Rebuild and all actions read the game
 * folder from them.
 */
using System.Collections.ObjectModel;
using System.Runtime.InteropServices.WindowsRuntime;
using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Event;
using RalmeMex.Models.Market;
using RalmeMex.Models.Service;
using RalmeMex.Models.Helper;
using Windows.Storage;
using Windows.Storage.Pickers;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Navigation;
using WinRT.Interop;

namespace RalmeMex.Pages;

public sealed partial class MarketPage : Page
{
    /// <summary>
    /// Cleared and refilled on each Rebuild, so a card's state lasts only until the next rebuild.
    /// </summary>
    public ObservableCollection<MarketCardModel> Cards { get; } = new();

    /// <summary>
    /// Loaded here so the page works before Initialize is called, and replaced by each Initialize
    /// call.
    /// </summary>
    private AppSettings _settings = AppSettings.Load();
    /// <summary>
    /// Makes only the first Initialize call start a catalogue download; later calls only rebuild.
    /// </summary>
    private bool _loadedOnce;
    /// <summary>
    /// Holds the clicked chip's Tag; "all", "loader", "plugin" and "installed" are the values
    /// MatchesFilter and Rebuild test for.
    /// </summary>
    private string _marketFilter = "all";

    public MarketPage()
    {
        InitializeComponent();
        // Subscribes on every Loaded and unsubscribes on Unloaded so the static Changed event
        // neither keeps this page alive nor rebuilds a page that is no longer shown.
        Loaded += (_, _) => MarketCatalog.Changed += OnCatalogChanged;
        Unloaded += (_, _) => MarketCatalog.Changed -= OnCatalogChanged;
        // A new game folder changes what is installed: rebuild from the reloaded settings.
        Loaded += (_, _) => GameInstallPathChangedMessage.PathChanged += OnGamePathChanged;
        Unloaded += (_, _) => GameInstallPathChangedMessage.PathChanged -= OnGamePathChanged;
    }

    /// <summary>
    /// The event may arrive off the UI thread, so the rebuild is queued on the page's dispatcher,
    /// and settings are read again from storage to pick up the new folder.
    /// </summary>
    private void OnGamePathChanged() => DispatcherQueue.TryEnqueue(() => Initialize(AppSettings.Load()));

    public void Initialize(AppSettings settings)
    {
        _settings = settings;
        Rebuild();
        if (!_loadedOnce)
        {
            _loadedOnce = true;
            // Fire-and-forget: the page shows what the catalogue already holds at once, and
            // RefreshAsync rebuilds again when the download ends.
            _ = RefreshAsync();
        }
    }

    /// <summary>
    /// Queued on the dispatcher because Cards and the controls may only be touched from the UI
    /// thread.
    /// </summary>
    private void OnCatalogChanged() =>
        DispatcherQueue.TryEnqueue(Rebuild);

    private async Task RefreshAsync()
    {
        RefreshRing.IsActive = true;
        RefreshButton.IsEnabled = false;
        if (Cards.Count == 0)
        {
            // Placeholder bars while the catalogue loads: the items only count the rows.
            SkeletonRepeater.ItemsSource ??= new int[4];
            SkeletonRepeater.Visibility = Visibility.Visible;
        }
        // The finally block restores the button and spinner and rebuilds whether the refresh
        // succeeds or throws.
        try
        {
            await MarketCatalog.RefreshAsync();
        }
        finally
        {
            RefreshRing.IsActive = false;
            RefreshButton.IsEnabled = true;
            SkeletonRepeater.Visibility = Visibility.Collapsed;
            Rebuild();
        }
    }

    private async void RefreshButton_Click(object sender, RoutedEventArgs e) =>
        await RefreshAsync();

    /// <summary>
    /// Reads the filter and query once up front, then adds catalogue items that pass both, then
    /// local-only records, then sets the hint and count texts from the result.
    /// </summary>
    private void Rebuild()
    {
        var gameRoot = _settings.GameInstallPath;
        var filter = _marketFilter;
        var query = SearchBox.Text.Trim();
        // Cards is rebuilt from scratch, so a card's busy or error state is dropped here.
        Cards.Clear();
        foreach (var item in MarketCatalog.Current)
        {
            if (!MatchesFilter(item, filter, gameRoot))
                continue;

            if (query.Length > 0 && !MatchesQuery(item, query))
                continue;

            Cards.Add(new MarketCardModel(item, gameRoot));
        }

        // Local records are always shown as plugins, so they are skipped under the "loader" filter
        // but kept under "installed" and "plugin".
        if (filter is "all" or "installed" or "plugin")
        {
            foreach (var record in MarketInstaller.ReadAll())
            {
                // Only ids that start with "local-", do not start with "local-mod-" and are absent
                // from the catalogue become cards. This keeps local mods out and avoids a second
                // card for a catalogue item.
                if (record.Id.StartsWith("local-", StringComparison.Ordinal)
                    && !record.Id.StartsWith("local-mod-", StringComparison.Ordinal)
                    && MarketCatalog.Find(record.Id) is null)
                {
                    // The name drops the six-character "local-" prefix, so "local-foo" shows as
                    // "foo"; an id of exactly "local-" keeps its full text.
                    var item = new MarketItem
                    {
                        Id = record.Id,
                        Name = record.Id.Length > 6 ? record.Id[6..] : record.Id,
                        Version = record.Version,
                        Kind = MarketItemKind.Plugin,
                        InstallTo = record.InstallTo,
                        Summary = Lang.MarketPage_LocalPlugin
                    };
                    if (query.Length == 0 || MatchesQuery(item, query))
                        Cards.Add(new MarketCardModel(item, gameRoot));
                }
            }
        }

        var loaded = MarketCatalog.Current.Count > 0;
        // Picks the hint in order. With no game path, the user is asked for one. A non-empty
        // catalogue means the filter or search hid everything. An empty catalogue with an
        // UpdatedAt value means the market itself has no items. Otherwise the catalogue is still
        // loading.
        EmptyHint.Text = string.IsNullOrWhiteSpace(gameRoot)
            ? Lang.MarketPage_NeedGamePath
            : loaded ? Lang.MarketPage_Empty
              : MarketCatalog.UpdatedAt.Length > 0 ? Lang.MarketPage_EmptyMarket
              : Lang.MarketPage_Loading;
        EmptyHint.Visibility = Cards.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        // EmptyState shows only when the catalogue has items but none pass the filter or search;
        // EmptyHint shows whenever Cards is empty.
        EmptyState.Visibility = Cards.Count == 0 && loaded ? Visibility.Visible : Visibility.Collapsed;
        CountText.Text = Cards.Count > 0
            ? string.Format(Lang.MarketPage_CountFmt, Cards.Count)
            : string.Empty;

        // The dependency hint needs a real game folder; with no path or a missing folder the hint
        // stays collapsed.
        var needDependency = !string.IsNullOrWhiteSpace(gameRoot)
                             && Directory.Exists(gameRoot)
                             && !MarketDependency.AllReady(gameRoot);
        LoaderHint.Visibility = needDependency && filter != "installed"
            ? Visibility.Visible
            : Visibility.Collapsed;
    }

    private static bool MatchesFilter(MarketItem item, string filter, string? gameRoot)
    {
        // MOD 不在插件市场里展示。
        if (item.Kind == MarketItemKind.Mod)
            return false;

        // Installed is false when no game path is set, so the "installed" filter then shows
        // nothing from the catalogue.
        var installed = !string.IsNullOrWhiteSpace(gameRoot)
                        && MarketInstaller.IsInstalled(item, gameRoot);
        // Any other filter value, including "all", lets every non-mod item through.
        return filter switch
        {
            "loader" => item.IsLoader,
            "plugin" => item.Kind == MarketItemKind.Plugin,
            "installed" => installed,
            _ => true
        };
    }

    /// <summary>
    /// An item matches if the query occurs, ignoring case, in any one of six text fields, id
    /// included.
    /// </summary>
    private static bool MatchesQuery(MarketItem item, string query) =>
        Contains(item.Name, query) || Contains(item.Summary, query)
        || Contains(item.Description, query) || Contains(item.Author, query)
        || Contains(item.Category, query) || Contains(item.Id, query);

    private static bool Contains(string value, string q) =>
        value.Contains(q, StringComparison.OrdinalIgnoreCase);

    private void SearchBox_TextChanged(object sender, TextChangedEventArgs e) =>
        Rebuild();

    private void MarketFilterChip_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not ToggleButton clicked) return;
        // A chip without a Tag falls back to "all". The other chips are unchecked so exactly one
        // chip stays checked.
        _marketFilter = clicked.Tag?.ToString() ?? "all";
        foreach (var chip in new[] { MarketFilterAll, MarketFilterLoader, MarketFilterPlugin, MarketFilterInstalled })
            chip.IsChecked = chip == clicked;
        // A click before the page is loaded only stores the filter; the next Rebuild uses it.
        if (IsLoaded) Rebuild();
    }

    private async void InstallDependency_Click(object sender, RoutedEventArgs e)
    {
        var gameRoot = _settings.GameInstallPath;
        if (string.IsNullOrWhiteSpace(gameRoot) || !Directory.Exists(gameRoot))
        {
            await ShowMessageAsync(Lang.MarketPage_NeedDependency, Lang.MarketPage_NeedGamePath);
            return;
        }

        DependencyButton.IsEnabled = false;
        LocalHint.Visibility = Visibility.Visible;
        try
        {
            // Progress created here posts its callbacks to the UI thread's context, so the repair
            // may report from the Task.Run thread and still set LocalHint safely.
            var progress = new Progress<string>(text => LocalHint.Text = text);
            var result = await Task.Run(() => Loader3DMRepair.RepairAsync(gameRoot, progress));

            // A missing Final result shows zero blocking items to the user but is logged as -1, so
            // the log tells "no final check" apart from "no failures".
            LocalHint.Text = string.Format(Lang.Health_RepairDone,
                result.FixedCount, result.Steps.Count, result.Final?.FailCount ?? 0);
            LogService.Info($"3DM 修补：{result.FixedCount}/{result.Steps.Count} 步成功，"
                            + $"阻断项 {result.Final?.FailCount ?? -1}");
        }
        catch (Exception ex)
        {
            LogService.Warn("3DM 修补失败：" + ex.Message);
            LocalHint.Text = string.Format(Lang.MarketPage_ActionFailed, ex.Message);
        }
        finally
        {
            // The button is enabled again and the page rebuilt even after a failed repair, because
            // a partial repair may still change the dependency hint.
            DependencyButton.IsEnabled = true;
            Rebuild();
        }
    }

    private async void Install_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not FrameworkElement element)
            return;
        // The Tag must hold a catalogue id; ids not in the catalogue are ignored.
        if (element.Tag is not string id
            || MarketCatalog.Find(id) is not { } item)
            return;

        // Built-in items are only explained in a dialog and never installed.
        if (item.BuiltIn)
        {
            await new ContentDialog
            {
                XamlRoot = XamlRoot,
                Title = "DPS 检测",
                Content = "该功能已经集成在当前启动器中：进入游戏后按 F4 打开，按 F5 结束测试。",
                CloseButtonText = "知道了"
            }.ShowAsync();
            return;
        }

        // Every plugin, not only items marked Trial, must pass this warning. The item's own
        // TrialNotice replaces the default text when it has one.
        if (item.Trial || item.Kind == MarketItemKind.Plugin)
        {
            var notice = string.IsNullOrWhiteSpace(item.TrialNotice)
                ? "这是测试产品，可能失败、崩溃或与当前游戏版本不兼容。测试期间管理员可以随时在插件市场关闭或下架它。请仅在可恢复的环境中使用，并保留备份。"
                : item.TrialNotice;
            var result = await new ContentDialog
            {
                XamlRoot = XamlRoot,
                Title = "测试产品下载提醒",
                Content = new TextBlock { Text = notice, TextWrapping = TextWrapping.Wrap },
                PrimaryButtonText = "我已阅读并继续",
                CloseButtonText = "取消",
                DefaultButton = ContentDialogButton.Close
            }.ShowAsync();
            if (result != ContentDialogResult.Primary)
                return;
        }

        await RunAsync(id, async progress =>
        {
            // When the item needs a loader and none is installed, a loader is installed first with
            // the same progress reporter. If it throws, the item install is skipped and RunAsync
            // shows the error.
            if (item.RequiresLoader
                && !MarketInstaller.IsLoaderInstalled(_settings.GameInstallPath))
            {
                // Featured loaders sort first. With no loader in the catalogue, First throws and
                // the error lands on the item's card.
                var loader = MarketCatalog.Current
                    .Where(i => i.IsLoader)
                    .OrderByDescending(i => i.Featured)
                    .First();
                progress.Report(new MarketProgress(0, "正在安装加载器…"));
                await MarketInstaller.InstallAsync(
                    loader, _settings.GameInstallPath, progress);
            }

            await MarketInstaller.InstallAsync(
                item, _settings.GameInstallPath, progress);
        });
    }

    private async void Uninstall_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not FrameworkElement element
            || element.Tag is not string id)
            return;
        // Local installs are not in the catalogue; their card carries the name.
        var name = MarketCatalog.Find(id)?.Name ?? Cards.FirstOrDefault(c => c.Id == id)?.Name ?? id;

        var confirm = await new ContentDialog
        {
            XamlRoot = XamlRoot,
            Title = string.Format(Lang.MarketPage_RemoveConfirmTitle, name),
            Content = new TextBlock
            {
                Text = Lang.MarketPage_RemoveConfirmBody,
                TextWrapping = TextWrapping.Wrap
            },
            PrimaryButtonText = Lang.MarketPage_Remove,
            CloseButtonText = Lang.MarketPage_Cancel,
            DefaultButton = ContentDialogButton.Close
        }.ShowAsync();
        if (confirm != ContentDialogResult.Primary)
            return;

        // Follows the same busy, fail and rebuild order as RunAsync, but checks no game path and
        // runs synchronously on the UI thread.
        var card = Cards.FirstOrDefault(c => c.Id == id);
        card?.SetBusy(true, Lang.MarketPage_Working);
        try
        {
            MarketInstaller.Uninstall(id, _settings.GameInstallPath);
        }
        catch (Exception ex)
        {
            LogService.Warn($"卸载失败（{id}）：{ex.Message}");
            card?.Fail(string.Format(Lang.MarketPage_ActionFailed, ex.Message));
            return;
        }
        finally
        {
            card?.SetBusy(false);
        }
        Rebuild();
    }

    private async void EnableToggle_Toggled(object sender, RoutedEventArgs e)
    {
        if (sender is not ToggleSwitch toggle
            || toggle.Tag is not string id)
            return;

        var card = Cards.FirstOrDefault(c => c.Id == id);
        // Only installed cards can be toggled; other toggles are ignored.
        if (card is null || !card.Installed)
            return;

        // Needed because the catch block below sets toggle.IsOn back, which raises Toggled again;
        // here that second event finds IsOn equal to Enabled and stops.
        if (toggle.IsOn == card.Enabled)
            return;

        var enable = toggle.IsOn;
        card.SetBusy(true, enable ? Lang.MarketPage_Enabling : Lang.MarketPage_Disabling);
        try
        {
            MarketInstaller.SetEnabled(id, _settings.GameInstallPath, enable);
        }
        catch (Exception ex)
        {
            LogService.Warn($"切换 MOD 状态失败（{id}）：{ex.Message}");
            // The switch is reset to the card's last known state so the UI does not show a change
            // that failed.
            toggle.IsOn = card.Enabled;
            card.Fail(string.Format(Lang.MarketPage_ActionFailed, ex.Message));
            return;
        }
        finally
        {
            card.SetBusy(false);
        }

        // Enabled is updated only after SetEnabled returns, which keeps the guard above in sync
        // with the files on disk.
        card.Enabled = enable;
    }

    private async void DevDocsButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            await new DevDocsDialog { XamlRoot = XamlRoot }.ShowAsync();
        }
        catch (Exception ex)
        {
            LogService.Warn("打开插件开发指南失败：" + ex.Message);
            await ShowMessageAsync(Lang.MarketPage_DevDocs,
                string.Format(Lang.MarketPage_ActionFailed, ex.Message));
        }
    }

    private async void LoaderPickerButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            await new LoaderPickerDialog(_settings.GameInstallPath)
            { XamlRoot = XamlRoot }.ShowAsync();
            // Rebuilds after the dialog closes in any way, since a loader version may have been
            // changed inside it.
            Rebuild();
        }
        catch (Exception ex)
        {
            LogService.Warn("打开加载器版本选择失败：" + ex.Message);
            await ShowMessageAsync(Lang.MarketPage_LoaderPicker,
                string.Format(Lang.MarketPage_ActionFailed, ex.Message));
        }
    }

    private async void InstallLocalButton_Click(object sender, RoutedEventArgs e)
    {
        var gameRoot = _settings.GameInstallPath;
        if (string.IsNullOrWhiteSpace(gameRoot) || !Directory.Exists(gameRoot))
        {
            await ShowMessageAsync(Lang.MarketPage_Title, Lang.MarketPage_NeedGamePath);
            return;
        }

        string? localPath = null;
        try
        {
            // In a desktop WinUI app the picker must be tied to the main window handle before it
            // can open; if that throws, a Win32 picker is used instead.
            var picker = new FileOpenPicker();
            picker.FileTypeFilter.Add(".zip");
            picker.SuggestedStartLocation = PickerLocationId.Downloads;
            InitializeWithWindow.Initialize(picker, WindowNative.GetWindowHandle(App.MainWindow));
            var file = await picker.PickSingleFileAsync();
            localPath = file?.Path;
        }
        catch (Exception ex)
        {
            LogService.Warn("FileOpenPicker 初始化失败，回退到 Win32 文件选择器: " + ex.Message);
            localPath = await FolderPickerHelper.PickFileAsync(
                WindowNative.GetWindowHandle(App.MainWindow),
                "插件包 (*.zip)|*.zip", "选择本地插件包");
        }

        // A cancelled picker gives a null or empty path, which ends the action silently.
        if (string.IsNullOrWhiteSpace(localPath))
            return;

        InstallLocalButton.IsEnabled = false;
        LocalHint.Visibility = Visibility.Visible;
        LocalHint.Text = Lang.MarketPage_LocalInstalling;
        try
        {
            var progress = new Progress<MarketProgress>(p =>
                LocalHint.Text = $"{p.Percent}%  {p.Status}");
            // The install runs on a worker thread; the Progress object still updates LocalHint on
            // the UI thread, as "42%  status" for example.
            await Task.Run(() =>
                MarketInstaller.InstallLocalAsync(localPath, gameRoot, progress));
            LocalHint.Text = Lang.MarketPage_LocalInstallDone;
            LogService.Info("本地插件安装完成：" + localPath);
            // Rebuild is called only on success; a local plugin then appears through the
            // local-record pass in Rebuild.
            Rebuild();
        }
        catch (Exception ex)
        {
            LogService.Warn("本地插件安装失败：" + ex.Message);
            LocalHint.Text = string.Format(Lang.MarketPage_ActionFailed, ex.Message);
            await ShowMessageAsync(Lang.MarketPage_Title,
                string.Format(Lang.MarketPage_ActionFailed, ex.Message));
        }
        finally
        {
            InstallLocalButton.IsEnabled = true;
        }
    }

    /// <summary>
    /// Checks the game path before marking the card busy. Failures are logged and shown on the
    /// card, and Rebuild runs only after success so the error stays on the card.
    /// </summary>
    private async Task RunAsync(string id, Func<IProgress<MarketProgress>, Task> action)
    {
        // The card may be missing, for example when the filter hides it; the action still runs,
        // only without card feedback.
        var card = Cards.FirstOrDefault(c => c.Id == id);
        var gameRoot = _settings.GameInstallPath;
        if (string.IsNullOrWhiteSpace(gameRoot) || !Directory.Exists(gameRoot))
        {
            await ShowMessageAsync(Lang.MarketPage_Title, Lang.MarketPage_NeedGamePath);
            return;
        }

        card?.SetBusy(true, Lang.MarketPage_Working);
        try
        {
            // Progress is created on the UI thread, so card.Report runs there even when the
            // installer reports from another thread.
            var progress = new Progress<MarketProgress>(p => card?.Report(p));
            await action(progress);
        }
        catch (Exception ex)
        {
            LogService.Warn($"市场操作失败（{id}）：{ex.Message}");
            card?.Fail(string.Format(Lang.MarketPage_ActionFailed, ex.Message));
            return;
        }
        finally
        {
            card?.SetBusy(false);
        }

        Rebuild();
    }

    /// <summary>
    /// Shows a dialog with a single OK button and wrapped text; the returned task completes when
    /// the dialog closes.
    /// </summary>
    private async Task ShowMessageAsync(string title, string message) =>
        await new ContentDialog
        {
            XamlRoot = XamlRoot,
            Title = title,
            Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap },
            CloseButtonText = Lang.MarketPage_Ok
        }.ShowAsync();
}
