/*
 * Shows the MOD market: catalogue MOD entries from MarketCatalog, plus locally uploaded MODs
 * rebuilt from install records, filtered by category and search text. It also drives install,
 * uninstall, enable toggling, local archive upload, loader repair and a health banner. Initialize
 * stores settings, builds the filter box and cards, starts a single catalogue refresh and runs the
 * health check. Catalogue and game-path events are passed to the UI thread through DispatcherQueue
 * and end in the same rebuilds. New installs target InstallRoot, either the XXMI runtime folder or
 * the game folder, while RootOf prefers the root saved in an item's install record. Long
 * operations run off the UI thread and report progress to a card or LocalHint, then call Rebuild
 * to re-read state.
 */
using System.Collections.ObjectModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Event;
using RalmeMex.Models.Market;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages;

public sealed partial class ModMarketPage : Page
{
    /// <summary>
    /// Loaded at construction so handlers and Rebuild have settings before Initialize runs;
    /// Initialize replaces it with the caller's instance.
    /// </summary>
    private AppSettings _settings = AppSettings.Load();
    /// <summary>
    /// Keeps the catalogue refresh and toggle setup to the first Initialize; later calls, such as
    /// after a game path change, only rebuild and re-check.
    /// </summary>
    private bool        _loadedOnce;

    /// <summary>
    /// Bound card list, cleared and refilled by each Rebuild, so a card object is valid only until
    /// the next rebuild.
    /// </summary>
    public ObservableCollection<MarketCardModel> Cards { get; } = [];

    public ModMarketPage()
    {
        InitializeComponent();

        // MarketCatalog.Changed is a static event and would keep this page alive, so the handler
        // is attached on every Loaded and detached on Unloaded.
        Loaded += (_, _) => MarketCatalog.Changed += OnCatalogChanged;
        Unloaded += (_, _) => MarketCatalog.Changed -= OnCatalogChanged;
        // A new game folder changes what is installed: rebuild from the reloaded settings.
        Loaded += (_, _) => GameInstallPathChangedMessage.PathChanged += OnGamePathChanged;
        Unloaded += (_, _) => GameInstallPathChangedMessage.PathChanged -= OnGamePathChanged;
    }

    /// <summary>
    /// The message may arrive off the UI thread, so work is queued to the dispatcher, and settings
    /// are reloaded from storage rather than reusing the stale _settings.
    /// </summary>
    private void OnGamePathChanged() => DispatcherQueue.TryEnqueue(() => Initialize(AppSettings.Load()));

    /// <summary>
    /// Entry point for the hosting code, which passes the current settings.
    /// </summary>
    public void Initialize(AppSettings settings)
    {
        _settings = settings;

        // The filter box must be rebuilt first, because Rebuild reads its selected tag to filter
        // cards.
        RebuildFilterBox();
        Rebuild();

        if (!_loadedOnce)
        {
            _loadedOnce               = true;
            // Read from freshly loaded settings rather than the argument; if IsOn changes,
            // XxmiInstallToggle_Toggled writes the same value back.
            XxmiInstallToggle.IsOn    = XxmiPreference.IsInstallToXxmiEnabled(AppSettings.Load());
            // Fire-and-forget: the page stays usable while the catalogue downloads, and completion
            // comes back through RefreshAsync's finally block.
            _ = RefreshAsync();
        }

        // Runs on every Initialize, independent of the refresh; RefreshAsync runs it again once
        // the refresh ends.
        _ = RunHealthCheckAsync();
    }

    /// <summary>
    /// MarketCatalog.Changed is static and may be raised off the UI thread, so both rebuilds are
    /// queued to this page's dispatcher.
    /// </summary>
    private void OnCatalogChanged()
        => DispatcherQueue.TryEnqueue(() =>
        {
            RebuildFilterBox();
            Rebuild();
        });

    // ===== 刷新 =====

    private async Task RefreshAsync()
    {
        // The button stays disabled during the refresh so a click cannot start a second,
        // overlapping refresh.
        RefreshRing.IsActive = true;
        RefreshButton.IsEnabled = false;
        // Refresh errors are not caught here; they reach the caller after the finally block
        // restores the UI.
        try
        {
            await MarketCatalog.RefreshAsync();
        }
        finally
        {
            // Runs on success and failure alike, so the spinner always stops and the lists show
            // whatever the catalogue now holds.
            RefreshRing.IsActive    = false;
            RefreshButton.IsEnabled = true;

            RebuildFilterBox();
            Rebuild();
            _ = RunHealthCheckAsync();
        }
    }

    // ===== MOD 自检（3DM 加载器诊断/修补）=====

    /// <summary>
    /// 进 MOD 页时扫一遍 3DM 加载器量化环境，把"chain + Mods 目录 + 必装 MOD"
    /// 链条的诊断感性化。只检查不改任何文件；检查完才决定要不要显示横幅。
    /// 异常静默记 debug 日志，绝不弹窗打扰用户。
    /// </summary>
    private async Task RunHealthCheckAsync()
    {
        // Checks the folder MODs are installed to. No game path means no scan, and the banner
        // stays closed.
        string gameRoot = InstallRoot;
        if (string.IsNullOrWhiteSpace(gameRoot))
        {
            HealthBar.IsOpen = false;
            return;
        }

        // Any exception leaves the banner in its previous state and is only written to the debug
        // log.
        try
        {
            // FS 访问 + PE 解析都在 Task.Run 里，绝不阻塞 UI 线程
            HealthReport report = await Task.Run(() => ModHealthCheck.Run(gameRoot));

            // A healthy scan closes the banner even if an earlier scan had opened it.
            if (report.ModsEffective)
            {
                HealthBar.IsOpen = false;  // 健康态：收起横幅（不打扰用户）
                return;
            }

            // The count of blocking items fills the format string; a report with FailCount 3
            // produces the message with 3 substituted.
            HealthBar.Message = string.Format(
                Models.Lang.Health_BarMessageFmt, report.FailCount);
            HealthBar.IsOpen = true;       // 链条阻断：显示横幅，点"诊断并修补"开面板
        }
        catch (Exception ex)
        {
            LogService.Debug("MOD 自检失败（忽略）：" + ex.Message);
        }
    }

    /// <summary>横幅上的"诊断并修补"按钮 — 直接开 ModHealthDialog。</summary>
    private async void HealthButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // ContentDialog needs a XamlRoot; it is null while the page is not in a visual tree,
            // so the click does nothing then.
            if (XamlRoot is null) return;
            var dlg = new ModHealthDialog(InstallRoot) { XamlRoot = XamlRoot };
            await dlg.ShowAsync();
            // 弹窗关闭后重扫
            await RunHealthCheckAsync();
            Rebuild();  // 链条修复后刷新卡片
        }
        catch (Exception ex)
        {
            LogService.Warn("打开 MOD 自检面板失败：" + ex.Message);
            await ShowMessageAsync(Models.Lang.Health_ShortButton,
                string.Format(Models.Lang.MarketPage_ActionFailed, ex.Message));
        }
    }

    private async void RefreshButton_Click(object sender, RoutedEventArgs e)
        => await RefreshAsync();

    /// <summary>
    /// 投稿 MOD 按钮 — 未登录时提示先登录，否则弹出 ModPublishDialog 表单。
    /// </summary>
    private async void PublishModButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Same XamlRoot guard as the health dialog; the login check follows so a signed-out
            // user gets a message instead of the form.
            if (XamlRoot is null) return;
            if (!AuthSession.IsLoggedIn)
            {
                await ShowMessageAsync(Models.Lang.ModPublish_Button, Models.Lang.ModPublish_NeedLogin);
                return;
            }
            var dlg = new ModPublishDialog { XamlRoot = XamlRoot };
            await dlg.ShowAsync();
        }
        catch (Exception ex)
        {
            LogService.Warn("打开 MOD 投稿弹窗失败：" + ex.Message);
            await ShowMessageAsync(Models.Lang.ModPublish_Button,
                string.Format(Models.Lang.MarketPage_ActionFailed, ex.Message));
        }
    }

    // ===== 上传本地 MOD =====

    private async void UploadModButton_Click(object sender, RoutedEventArgs e)
    {
        // InstallRoot, not the raw game path, so uploads in XXMI mode go into the XXMI runtime
        // folder.
        string gameRoot = InstallRoot;
        if (string.IsNullOrWhiteSpace(gameRoot) || !Directory.Exists(gameRoot))
        {
            await ShowMessageAsync(Models.Lang.ModMarketPage_Title, Models.Lang.MarketPage_NeedGamePath);
            return;
        }

        string? localPath;
        try
        {
            // Limited to .zip, .rar and .7z, the formats the two install branches below handle.
            var picker = new Windows.Storage.Pickers.FileOpenPicker
            {
                FileTypeFilter = { ".zip", ".rar", ".7z" },
                SuggestedStartLocation = Windows.Storage.Pickers.PickerLocationId.Downloads
            };
            // A desktop WinUI app must bind a FileOpenPicker to a window handle before showing it;
            // if that or the picker fails, the Win32 dialog is used instead.
            WinRT.Interop.InitializeWithWindow.Initialize(
                picker, WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow));
            Windows.Storage.StorageFile? file = await picker.PickSingleFileAsync();
            // A cancelled picker yields null, which the check below turns into a silent return.
            localPath = file?.Path;
        }
        catch (Exception ex)
        {
            LogService.Warn("FileOpenPicker 初始化失败，回退到 Win32 文件选择器: " + ex.Message);
            localPath = await RalmeMex.Models.Helper.FolderPickerHelper.PickFileAsync(
                WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow),
                "MOD 包 (*.zip;*.rar;*.7z)|*.zip;*.rar;*.7z",
                "选择 MOD 压缩包");
        }

        // Also rejects a path that no longer exists between picking and installing.
        if (string.IsNullOrWhiteSpace(localPath) || !File.Exists(localPath))
            return;

        // The upload button is disabled until the finally block, so only one local install runs at
        // a time.
        UploadModButton.IsEnabled = false;
        LocalHint.Visibility = Visibility.Visible;
        LocalHint.Text = Models.Lang.MarketPage_LocalInstalling;

        try
        {
            // Zip archives go to InstallLocalModAsync with only the path; other formats need the
            // MarketItem built below to describe the install.
            if (localPath.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
            {
                // Progress<T> created on the UI thread posts its callbacks back there, so
                // LocalHint can be updated from the background install.
                var progress = new Progress<MarketProgress>(p =>
                    LocalHint.Text = $"{p.Percent}%  {p.Status}");
                // Task.Run with an async lambda returns the inner task, so the await covers the
                // whole install.
                await Task.Run(() => MarketInstaller.InstallLocalModAsync(
                    localPath, gameRoot, progress, CancellationToken.None));
            }
            else
            {
                // zip 之外的归档：构造一个本地条目后按归档安装
                string name = Path.GetFileNameWithoutExtension(localPath);
                // Invalid file-name characters and whitespace become '_', so "My Mod: v2" gives
                // "My_Mod__v2". Name keeps the original text for display.
                string safeName = string.Concat(name.Select(ch => Path.GetInvalidFileNameChars().Contains(ch) || char.IsWhiteSpace(ch) ? '_' : ch));
                // The "local-mod-" id prefix is what Rebuild later uses to find these installs in
                // the records; the version is the current time to the second in invariant culture.
                var localItem = new MarketItem
                {
                    Id           = $"local-mod-{safeName}",
                    Name         = name,
                    Version      = DateTime.Now.ToString("yyyy.MM.dd.HHmmss", System.Globalization.CultureInfo.InvariantCulture),
                    Kind         = MarketItemKind.Mod,
                    InstallTo    = Path.Combine("Mods", $"local-mod-{safeName}"),
                };
                var progress = new Progress<MarketProgress>(p =>
                    LocalHint.Text = $"{p.Percent}%  {p.Status}");
                await Task.Run(() => MarketInstaller.InstallModArchive(
                    localPath, localItem, gameRoot, progress, CancellationToken.None));
            }

            LocalHint.Text = Models.Lang.ModMarketPage_UploadDone;
            LogService.Info($"本地 MOD 安装完成：{localPath}");

            // The new install record now yields a local card in Rebuild.
            Rebuild();
        }
        catch (Exception ex)
        {
            LogService.Warn($"本地 MOD 安装失败：{ex.Message}");
            LocalHint.Text = string.Format(Models.Lang.MarketPage_ActionFailed, ex.Message);
            await ShowMessageAsync(Models.Lang.ModMarketPage_Title,
                string.Format(Models.Lang.MarketPage_ActionFailed, ex.Message));
        }
        finally
        {
            // LocalHint stays visible with the final success or failure text; only the button is
            // restored.
            UploadModButton.IsEnabled = true;
        }
    }

    // ===== 过滤列表生成 =====

    /// <summary>
    /// 动态单源生成下拉框条目。第一项"全部"为硬编码，其余根据 <see cref="MarketCatalog.Current"/>
    /// 中所有 MOD 条目的 <see cref="MarketItem.Category"/> 去重获得。
    /// 这样 MOD 分类完全由市场贡献方管理，app 不再有枚举/硬编码分类列表。
    /// </summary>
    private void RebuildFilterBox()
    {
        // The previous selection's tag is saved before Items is cleared so the same category can
        // be selected again afterwards.
        string? selected = (FilterBox.SelectedItem as ComboBoxItem)?.Tag?.ToString();

        // Only MOD entries with a non-empty category count, deduplicated and sorted with
        // current-culture comparison.
        var categories = MarketCatalog.Current
            .Where(i => i.Kind == MarketItemKind.Mod && i.Category.Length > 0)
            .Select(i => i.Category)
            .Distinct(StringComparer.CurrentCulture)
            .OrderBy(c => c, StringComparer.CurrentCulture)
            .ToList();

        FilterBox.Items.Clear();
        // The fixed "all" tag is the value Rebuild treats as no category filter.
        FilterBox.Items.Add(new ComboBoxItem { Content = Models.Lang.ModMarketPage_FilterAll, Tag = "all" });
        foreach (string c in categories)
            FilterBox.Items.Add(new ComboBoxItem { Content = c, Tag = c });

        var selIdx = FilterBox.Items.OfType<ComboBoxItem>().ToList()
            .FindIndex(i => string.Equals(i.Tag?.ToString(), selected, StringComparison.Ordinal));
        // A category that has disappeared gives -1, which falls back to index 0 ("all").
        FilterBox.SelectedIndex = selIdx < 0 ? 0 : selIdx;
    }

    // ===== 卡片列表 =====

    private void Rebuild()
    {
        // The raw game path is used only to choose the empty-list hint below.
        string game   = _settings.GameInstallPath;
        // Defaults to "all" when nothing is selected, such as while the box is being refilled.
        string filter = (FilterBox.SelectedItem as ComboBoxItem)?.Tag?.ToString() ?? "all";
        string query  = SearchBox.Text.Trim();

        // Cards are rebuilt as new objects each time, so any in-flight preview loads for the old
        // cards are discarded by LoadPreviewAsync.
        Cards.Clear();
        foreach (MarketItem item in MarketCatalog.Current)
        {
            if (item.Kind != MarketItemKind.Mod)
                continue;
            if (filter != "all" && !string.Equals(item.Category, filter, StringComparison.Ordinal))
                continue;
            if (query.Length > 0 && !MatchesQuery(item, query))
                continue;

            // RootOf picks the recorded install root, so a card's installed state is read from
            // where the item actually went.
            var card = new MarketCardModel(item, RootOf(item.Id));
            Cards.Add(card);
            // Preview images load in the background, one fire-and-forget task per card with a URL.
            if (card.PreviewUrl.Length > 0)
                _ = LoadPreviewAsync(card);
        }

        // 本地上传的 MOD 不在市场目录里，按安装记录补成卡片
        foreach (MarketInstallRecord record in MarketInstaller.ReadAll())
        {
            // Records whose id is in the catalogue are skipped because their cards were already
            // added above; only "local-mod-" records are turned into local cards.
            if (!record.Id.StartsWith("local-mod-", StringComparison.Ordinal) || MarketCatalog.Find(record.Id) is not null)
                continue;

            var localItem = new MarketItem
            {
                Id        = record.Id,
                Name      = record.Id.Length > "local-mod-".Length ? record.Id.Substring("local-mod-".Length) : record.Id,
                Version   = record.Version,
                Kind      = MarketItemKind.Mod,
                InstallTo = record.InstallTo,
                Summary   = Models.Lang.ModMarketPage_LocalMod
            };
            // Local cards pass only the search filter: they have no category, so the category
            // filter does not apply.
            if (query.Length == 0 || MatchesQuery(localItem, query))
                Cards.Add(new MarketCardModel(localItem, RootOf(record.Id)));
        }

        // The hint is chosen in order: no game path; catalogue has MODs but filters hid them;
        // catalogue loaded (UpdatedAt set) but has no MODs; otherwise still loading.
        bool hasMods = MarketCatalog.Current.Any(i => i.Kind == MarketItemKind.Mod);
        EmptyHint.Text = string.IsNullOrWhiteSpace(game)
            ? Models.Lang.MarketPage_NeedGamePath
            : hasMods
                ? Models.Lang.MarketPage_Empty
                : MarketCatalog.UpdatedAt.Length > 0
                    ? Models.Lang.MarketPage_EmptyMarket
                    : Models.Lang.MarketPage_Loading;
        // The hint text is set every time but shown only when no card survived the filters.
        EmptyHint.Visibility = Cards.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

        // The loader hint appears only for an existing install folder (where MODs and their loader
        // go) whose dependencies are not all ready.
        string root = InstallRoot;
        bool needDependency = !string.IsNullOrWhiteSpace(root) && Directory.Exists(root)
            && !MarketDependency.AllReady(root);
        LoaderHint.Visibility = needDependency ? Visibility.Visible : Visibility.Collapsed;
    }

    private async Task LoadPreviewAsync(MarketCardModel card)
    {
        // Rebuild may have replaced the cards while the image loaded, so the image is applied only
        // to a card that is still in the list.
        ImageSource? image = await PreviewImageStore.GetAsync(card.PreviewUrl);
        if (image is not null && Cards.Contains(card))
            card.SetPreview(image);
    }

    /// <summary>
    /// Case-insensitive substring match across name, summary, description, author, tags, category
    /// and id; Rebuild passes a trimmed, non-empty query.
    /// </summary>
    private static bool MatchesQuery(MarketItem item, string query)
    {
        return Contains(item.Name, query) || Contains(item.Summary, query) || Contains(item.Description, query)
            || Contains(item.Author, query) || Contains(item.Tags, query) || Contains(item.Category, query)
            || Contains(item.Id, query);

        static bool Contains(string value, string q)
            => value.Contains(q, StringComparison.OrdinalIgnoreCase);
    }

    // ===== 3DM 加载器环境修补 =====

    private async void InstallDependency_Click(object sender, RoutedEventArgs e)
    {
        // Repairs and checks the folder MODs are installed to, as the health banner does.
        string gameRoot = InstallRoot;
        if (string.IsNullOrWhiteSpace(gameRoot) || !Directory.Exists(gameRoot))
        {
            await ShowMessageAsync(Models.Lang.MarketPage_NeedDependency,
                Models.Lang.MarketPage_NeedGamePath);
            return;
        }

        // The button stays off for the whole repair so it cannot be started twice.
        DependencyButton.IsEnabled = false;
        try
        {
            // The repair reports plain status text, which goes straight into LocalHint through the
            // UI-thread Progress callback.
            var progress = new Progress<string>(text => LocalHint.Text = text);
            LocalHint.Visibility = Visibility.Visible;
            RepairResult result = await Task.Run(() => Loader3DMRepair.RepairAsync(gameRoot, progress));

            // Filled with fixed steps, total steps and remaining blockers, such as 2, 3 and 1; a
            // missing final report shows 0 here, while the log below shows -1 for it.
            LocalHint.Text = string.Format(Models.Lang.Health_RepairDone,
                result.FixedCount, result.Steps.Count, result.Final?.FailCount ?? 0);

            LogService.Info(
                $"3DM 修补：{result.FixedCount}/{result.Steps.Count} 步成功，" +
                $"阻断项 {result.Final?.FailCount ?? -1}");

            // 修补未完全成功时弹出 MOD 自检面板，让用户能直观看到 3DM 修复链的全貌，
            // 而不只是状态栏/按钮上一闪而过的文字。用户可以在自检面板里查看每一项
            // 诊断结果，必要时重新"修补"或直接关闭——市场页底部状态提示仍会保留。
            if (!result.Success)
            {
                var dlg = new ModHealthDialog(gameRoot) { XamlRoot = XamlRoot };
                await dlg.ShowAsync();
            }
        }
        catch (Exception ex)
        {
            LogService.Warn($"3DM 修补失败：{ex.Message}");
            LocalHint.Text = string.Format(Models.Lang.MarketPage_ActionFailed, ex.Message);
            await ShowMessageAsync(Models.Lang.MarketPage_NeedDependency,
                string.Format(Models.Lang.MarketPage_ActionFailed, ex.Message));
        }
        finally
        {
            // The loader hint and health banner both depend on what the repair changed, so both
            // are refreshed whether it succeeded or not.
            DependencyButton.IsEnabled = true;
            Rebuild();
            _ = RunHealthCheckAsync();
        }
    }

    // ===== 过滤与搜索 =====

    /// <summary>
    /// 加载器版本选择按钮 — 打开 <see cref="LoaderPickerDialog"/>，关闭后刷新卡片。
    /// </summary>
    private async void LoaderPickerButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // The picker gets the raw game path rather than InstallRoot, and the cards are rebuilt
            // after it closes, whatever the result.
            var dlg = new LoaderPickerDialog(_settings.GameInstallPath) { XamlRoot = XamlRoot };
            await dlg.ShowAsync();
            Rebuild();
        }
        catch (Exception ex)
        {
            LogService.Warn("打开加载器版本选择失败：" + ex.Message);
            await ShowMessageAsync(Models.Lang.MarketPage_LoaderPicker,
                string.Format(Models.Lang.MarketPage_ActionFailed, ex.Message));
        }
    }

    /// <summary>
    /// Each text change rebuilds the whole list and restarts preview loads.
    /// </summary>
    private void SearchBox_TextChanged(object sender, TextChangedEventArgs e)
        => Rebuild();

    private void FilterBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // SelectionChanged also fires while the XAML loads and while RebuildFilterBox refills the
        // box before the page is loaded; Initialize rebuilds afterwards itself.
        if (!IsLoaded)
            return;
        Rebuild();
    }

    // ===== 安装 / 卸载 =====

    private async void Install_Click(object sender, RoutedEventArgs e)
    {
        // Each card's button carries the item id in Tag; anything else is ignored.
        if (sender is not FrameworkElement { Tag: string id })
            return;

        // Only catalogue entries can be installed here; local uploads are not in the catalogue.
        MarketItem? item = MarketCatalog.Find(id);
        if (item is null)
            return;

        // The adult check runs before RunAsync, so a refusal never marks the card busy.
        if (item.Adult && !await ConfirmAdultAsync(item))
            return;

        await RunAsync(id, async progress =>
        {
            // Resolved inside the action, after RunAsync has checked that the game folder exists.
            string target = InstallRoot;

            // 依赖补全：MOD 需要加载器而目标目录还没装时，先装市场里的加载器条目，
            // Featured 优先，否则取任意加载器。
            if (item.RequiresLoader && !MarketInstaller.IsLoaderInstalled(target))
            {
                // OrderByDescending on a bool puts Featured (true) loaders first.
                MarketItem loader = MarketCatalog.Current
                    .Where(i => i.IsLoader)
                    .OrderByDescending(i => i.Featured)
                    .First();
                progress.Report(new MarketProgress(0, "正在安装加载器…"));
                // The loader goes into the same target as the MOD, before the MOD itself, sharing
                // the card's progress.
                await MarketInstaller.InstallAsync(loader, target, progress, CancellationToken.None);
            }

            await MarketInstaller.InstallAsync(item, target, progress, CancellationToken.None);
        });
    }

    private async Task<bool> ConfirmAdultAsync(MarketItem item)
    {
        // Returns true only for a signed-in user whose verification is approved; every other path
        // shows a dialog and returns false, some after opening the verification page.
        if (!AuthSession.IsLoggedIn)
        {
            var login = new ContentDialog
            {
                XamlRoot = XamlRoot,
                Title = "需要先登录",
                Content = new TextBlock
                {
                    Text = item.Name + " 属于成人向内容（18+）。请先在启动器登录账号，再提交自证。",
                    TextWrapping = TextWrapping.Wrap
                },
                PrimaryButtonText = "去提交自证",
                CloseButtonText = "知道了",
                DefaultButton = ContentDialogButton.Primary
            };
            if (await login.ShowAsync() == ContentDialogResult.Primary)
                await OpenAdultVerifyPageAsync();
            return false;
        }

        // Asks the service for the current verification state each time an adult item is
        // installed.
        AdultState state = await AdultGate.CheckAsync();
        switch (state)
        {
            case AdultState.Approved:
                return true;

            case AdultState.Pending:
                var pending = new ContentDialog
                {
                    XamlRoot = XamlRoot,
                    Title   = "自证审核中",
                    Content = new TextBlock
                    {
                        Text = "你的 18+ 自证已提交，管理员审核通过后即可安装该 MOD。通常 24 小时内处理完毕。",
                        TextWrapping = TextWrapping.Wrap
                    },
                    CloseButtonText = "知道了"
                };
                await pending.ShowAsync();
                return false;

            case AdultState.Unknown:
                // 状态未知时不放行，提示稍后重试
                var unknown = new ContentDialog
                {
                    XamlRoot = XamlRoot,
                    Title   = "暂时无法确认自证状态",
                    Content = new TextBlock
                    {
                        Text = "暂时无法获取你的 18+ 自证状态，请检查网络后稍后重试。",
                        TextWrapping = TextWrapping.Wrap
                    },
                    CloseButtonText = "知道了"
                };
                await unknown.ShowAsync();
                return false;

            // Any state other than Approved, Pending or Unknown shows the submit prompt.
            default:
                var verify = new ContentDialog
                {
                    XamlRoot = XamlRoot,
                    Title   = "该 MOD 需要 18+ 验证",
                    Content = new TextBlock
                    {
                        Text = item.Name + " 是成人向内容，需要先在站点提交一份自证，由论坛管理员审核通过后才能下载。\n\n自证内容：确认本人已年满 18 周岁、自愿下载，并承诺不向未成年人传播。",
                        TextWrapping = TextWrapping.Wrap
                    },
                    PrimaryButtonText = "去提交自证",
                    CloseButtonText   = "取消",
                    DefaultButton     = ContentDialogButton.Primary
                };
                if (await verify.ShowAsync() == ContentDialogResult.Primary)
                    await OpenAdultVerifyPageAsync();
                return false;
        }
    }

    private static async Task OpenAdultVerifyPageAsync()
    {
        try
        {
            // A launch failure is only logged; the caller already returns false either way.
            await Windows.System.Launcher.LaunchUriAsync(new Uri($"https://forum.example/adult-verify/"));
        }
        catch (Exception ex)
        {
            LogService.Warn($"打开 18+ 自证页失败：{ex.Message}");
        }
    }

    private void OverlayButton_Click(object sender, RoutedEventArgs e)
    {
        // One button both opens and closes the overlay window, depending on its current state.
        if (ModOverlayWindow.IsOpen)
            ModOverlayWindow.Hide();
        else
            ModOverlayWindow.Show();
    }

    private async void Uninstall_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not FrameworkElement { Tag: string id })
            return;

        // Local uploads are not in the catalogue; their card carries the name.
        string name = MarketCatalog.Find(id)?.Name ?? Cards.FirstOrDefault(c => c.Id == id)?.Name ?? id;

        // Close is the default button, so pressing Enter cancels the removal.
        ContentDialog confirm = new()
        {
            XamlRoot = XamlRoot,
            Title = string.Format(Models.Lang.MarketPage_RemoveConfirmTitle, name),
            Content = new TextBlock
            {
                Text = Models.Lang.MarketPage_RemoveConfirmBody,
                TextWrapping = TextWrapping.Wrap
            },
            PrimaryButtonText = Models.Lang.MarketPage_Remove,
            CloseButtonText = Models.Lang.MarketPage_Cancel,
            DefaultButton = ContentDialogButton.Close
        };

        if (await confirm.ShowAsync() != ContentDialogResult.Primary)
            return;

        // The card can be missing when filters hid it; the uninstall still runs, just without busy
        // feedback.
        MarketCardModel? card = Cards.FirstOrDefault(c => c.Id == id);
        card?.SetBusy(true, Models.Lang.MarketPage_Working);
        try
        {
            // RootOf uses the recorded root, so an item installed into the XXMI runtime is removed
            // from there even after the XXMI toggle has changed.
            MarketInstaller.Uninstall(id, RootOf(id));
        }
        catch (Exception ex)
        {
            LogService.Warn($"卸载失败（{id}）：{ex.Message}");
            card?.Fail(string.Format(Models.Lang.MarketPage_ActionFailed, ex.Message));
            // On failure the card keeps its error and no rebuild happens; finally still clears the
            // busy state.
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
        if (sender is not ToggleSwitch { Tag: string id } toggle)
            return;

        MarketCardModel? card = Cards.FirstOrDefault(c => c.Id == id);
        // Toggling is ignored for cards that are not installed or not currently listed.
        if (card is null || !card.Installed)
            return;

        // UI 自己刷新回显，忽略程序回写触发的事件
        if (toggle.IsOn == card.Enabled)
            return;

        bool enable = toggle.IsOn;
        card.SetBusy(true, enable ? Models.Lang.MarketPage_Enabling : Models.Lang.MarketPage_Disabling);
        try
        {
            // Runs synchronously on the UI thread with the item's recorded root.
            MarketInstaller.SetEnabled(id, RootOf(id), enable);
        }
        catch (Exception ex)
        {
            LogService.Warn($"切换 MOD 状态失败（{id}）：{ex.Message}");
            // Setting IsOn back raises Toggled again, which exits at the equality check above
            // because it now matches card.Enabled.
            toggle.IsOn = card.Enabled;     // 回退开关
            card.Fail(string.Format(Models.Lang.MarketPage_ActionFailed, ex.Message));
            return;
        }
        finally
        {
            card.SetBusy(false);
        }

        // Updated only after success, so card.Enabled keeps matching the state the equality check
        // compares against.
        card.Enabled = enable;
    }

    /// <summary>
    /// 弹出错误/提示 ContentDialog，集中所有的失败反馈路径。
    /// </summary>
    private async Task ShowMessageAsync(string? title, string message)
    {
        // The title may be null; all failure paths share the single OK button text.
        var dialog = new ContentDialog
        {
            XamlRoot = XamlRoot,
            Title = title,
            Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap },
            CloseButtonText = Models.Lang.MarketPage_Ok
        };
        await dialog.ShowAsync();
    }

    // ===== 运行中状态包装 =====

    /// <summary>
    /// 把耗时操作包装成卡片上的"安装中"状态。
    /// </summary>
    private async Task RunAsync(string id, Func<IProgress<MarketProgress>, Task> action)
    {
        // Looked up before the path check so progress and errors can go to the card; a missing
        // card just means no visible feedback.
        MarketCardModel? card = Cards.FirstOrDefault(c => c.Id == id);

        string game  = _settings.GameInstallPath;
        // The check uses the raw game path, while the action itself targets InstallRoot.
        if (string.IsNullOrWhiteSpace(game) || !Directory.Exists(game))
        {
            await ShowMessageAsync(Models.Lang.ModMarketPage_Title,
                Models.Lang.MarketPage_NeedGamePath);
            return;
        }

        card?.SetBusy(true, Models.Lang.MarketPage_Working);
        try
        {
            // Created on the UI thread, so installer progress reaches the card on that thread.
            var progress = new Progress<MarketProgress>(p => card?.Report(p));
            await action(progress);
        }
        catch (Exception ex)
        {
            LogService.Warn($"MOD 市场操作失败（{id}）：{ex.Message}");
            card?.Fail(string.Format(Models.Lang.MarketPage_ActionFailed, ex.Message));
            // On failure the card keeps its error message and Rebuild is skipped; a successful
            // action ends with a Rebuild to show the new installed state.
            return;
        }
        finally
        {
            card?.SetBusy(false);
        }

        Rebuild();
    }

    // ===== 安装目录解析 =====

    /// <summary>
    /// 当前选用的安装根目录：XXMI 模式下用 XXMI 里的 runtime 目录，
    /// 否则用游戏根目录本身。所有 市场/本地 MOD 的安装目标都走这里。
    /// </summary>
    private string InstallRoot
    {
        // The XXMI preference is read from freshly loaded settings on each access, and
        // PrepareRuntime is called each time in XXMI mode; otherwise this is the game path, which
        // may be empty, so callers check for blank values.
        get
        {
            string game = _settings.GameInstallPath;
            return XxmiPreference.IsInstallToXxmiEnabled(AppSettings.Load())
                ? XxmiLaunchService.PrepareRuntime(game)
                : game;
        }
    }

    /// <summary>
    /// 条目安装时所在的根目录（记录里有就用记录的），没装过的用当前的 <see cref="InstallRoot"/>。
    /// </summary>
    private string RootOf(string id)
        => MarketInstaller.ReadRecord(id) is { Root.Length: > 0 } record ? record.Root : InstallRoot;

    // ===== XXMI 安装开关 =====

    private void XxmiInstallToggle_Toggled(object sender, RoutedEventArgs e)
        => XxmiPreference.SetInstallToXxmi(XxmiInstallToggle.IsOn);

    /// <summary>
    /// Handles the three source choices; the named elements can still be null when Checked fires
    /// during InitializeComponent, hence the early return.
    /// </summary>
    private void Source_Checked(object sender, RoutedEventArgs e)
    {
        if (NativeSection is null || GbPanel is null)
            return;

        // 三种来源：
        //   1) 原生 MOD
        //   2) GameBanana
        //   3) GameBanana[成人 MOD]
        bool isAdultSource = sender == GameBananaAdultSourceItem;
        bool isGameBanana = isAdultSource || sender == GameBananaSourceItem;

        NativeSection.Visibility = isGameBanana ? Visibility.Collapsed : Visibility.Visible;
        GbPanel.Visibility = isGameBanana ? Visibility.Visible : Visibility.Collapsed;

        // GbPanel gets a delegate rather than a path, so it reads InstallRoot at the time it needs
        // it.
        if (isGameBanana)
            GbPanel.Activate(() => InstallRoot, isAdultSource);
        else
        {
            // Switching back to native MODs re-reads the saved XXMI preference and rebuilds the
            // cards from current state.
            XxmiInstallToggle.IsOn = XxmiPreference.IsInstallToXxmiEnabled(AppSettings.Load());
            Rebuild();
        }
    }
}
