/*
 * Browses, searches and installs GameBanana mods, showing the all-ages and 18+ sections separately
 * and gating adult items behind a server-checked approval. Activate is the entry point: its first
 * call checks approval and then loads, and later calls reload only when the section flips.
 * LoadAsync fills Cards page by page, keeping only items of the current section and skipping mod
 * ids already shown. A version counter makes superseded loads drop their results. Card buttons
 * find their card through a long mod id in the sender's Tag, and every install passes through
 * InstallAsync, which re-checks the adult gate. _suppressEvents makes the handlers that check it
 * ignore control changes made in code.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.System;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages;

/// <summary>
/// GameBanana 搜索：人物 / 武器 / UI 界面。条目里附带 MOD 页链接，直接跳转社区。
/// 全年龄区与 18+ 区的条目分开显示。
/// </summary>
public sealed partial class GameBananaPanel : UserControl
{
    /// <summary>
    /// Set on the first Activate. After that, Activate reloads only on a section change, and a sort
    /// change reloads only once this is true.
    /// </summary>
    private bool _initialized;
    /// <summary>
    /// Raised around control changes made in code so the handlers that check it do not start loads
    /// or write settings.
    /// </summary>
    private bool _suppressEvents;

    /// <summary>
    /// Supplied by Activate and called again on every use through SafeInstallRoot, so a changed
    /// game folder is picked up. Before Activate it yields an empty root.
    /// </summary>
    private Func<string> _installRoot = () => string.Empty;
    private GbCategory _category;
    private GbSort _sort;
    private string _query = string.Empty;

    /// <summary>
    /// Number of the last page fetched, starting at 1; 0 means nothing has been fetched since the
    /// last reset.
    /// </summary>
    private int _page;
    private bool _hasMore;
    private int _total;
    /// <summary>
    /// Each LoadAsync increments this and keeps its own copy. After every await it compares the
    /// two, so a load overtaken by a newer one adds no cards and leaves the busy UI to the newer
    /// load.
    /// </summary>
    private int _loadVersion;

    /// <summary>是否已通过 18+ 验证。</summary>
    private bool _adultApproved;
    /// <summary>当前是否处于 18+ 专区。</summary>
    private bool _adultSection;

    /// <summary>
    /// One batch keeps fetching pages until at least 12 new cards of the current section were
    /// added, up to 6 pages, because section filtering can drop most of a page.
    /// </summary>
    private const int MinBatch = 12;
    private const int MaxPagesPerBatch = 6;

    public ObservableCollection<GbCardModel> Cards { get; } = new();

    public GameBananaPanel()
    {
        InitializeComponent();
        // Setting the initial indices would otherwise fire the selection handlers and start a load
        // before Activate has supplied the install root.
        _suppressEvents = true;
        CategoryBox.SelectedIndex = 0;
        SortBox.SelectedIndex = 0;
        _suppressEvents = false;
    }

    /// <summary>
    /// 面板可见时调用。<paramref name="adultSection"/> 指明是否为 18+ 专区。
    /// 切换专区会清空搜索并重新加载列表。
    /// </summary>
    public void Activate(Func<string> installRoot, bool adultSection)
    {
        _installRoot = installRoot;
        // Worked out before _adultSection is overwritten, because it decides below between a full
        // reload and a cheap refresh.
        bool sectionChanged = _adultSection != adultSection;
        _adultSection = adultSection;
        UpdateAdultBar();

        _suppressEvents = true;
        // Read again on each activation so the switch matches the saved setting even if it was
        // changed elsewhere. Suppression stops the Toggled handler from writing the same value
        // back.
        XxmiToggle.IsOn = XxmiPreference.IsInstallToXxmiEnabled(AppSettings.Load());
        _suppressEvents = false;

        // The first activation trims the cache and runs the approval check before the first load.
        // The return prevents a second load below.
        if (!_initialized)
        {
            _initialized = true;
            GameBananaService.TrimCache();
            _ = InitialLoadAsync();
            return;
        }

        // A section switch clears the search and rebuilds the list. Otherwise only install states
        // are refreshed, since files may have changed while the panel was hidden.
        if (sectionChanged)
        {
            ClearSearch();
            _ = LoadAsync(reset: true, force: false);
        }
        else
        {
            RefreshInstallStates();
        }
    }

    /// <summary>该条目是否属于当前面板所在的区。</summary>
    private bool InSection(bool adult) => adult == _adultSection;

    /// <summary>
    /// The bar shows only inside the 18+ section and only while the account is not approved.
    /// </summary>
    private void UpdateAdultBar() => AdultBar.IsOpen = _adultSection && !_adultApproved;

    private async void AdultVerify_Click(object sender, RoutedEventArgs e)
    {
        // A verification request needs an account, so a logged-out user gets a message instead of
        // the verify page.
        if (!AuthSession.IsLoggedIn)
        {
            await ShowMessageAsync("需要先登录", "请先在启动器登录账号，再提交 18+ 自证。");
            return;
        }
        await OpenUriAsync(AdultGate.VerifyPageUrl);
    }

    // ---------------- 列表加载 ----------------

    private async Task InitialLoadAsync()
    {
        // Approval is fetched first because every card is built with the current _adultApproved
        // value.
        await RefreshAdultStateAsync();
        await LoadAsync(reset: true, force: false);
    }

    /// <summary>查询当前账号的 18+ 审核状态，并刷新顶部提示条。</summary>
    private async Task RefreshAdultStateAsync()
    {
        if (!AuthSession.IsLoggedIn)
        {
            _adultApproved = false;
            return;
        }
        // Any failure of the check counts as not approved, so adult content stays locked when the
        // service cannot be reached.
        try
        {
            _adultApproved = await AdultGate.CheckAsync() == AdultState.Approved;
        }
        catch
        {
            _adultApproved = false;
        }
        finally
        {
            // Queued on the dispatcher so the bar is updated on the UI thread.
            DispatcherQueue.TryEnqueue(UpdateAdultBar);
        }
    }

    private async Task LoadAsync(bool reset, bool force)
    {
        int version = ++_loadVersion;
        // Read once per load; every card added in this load checks its install state against this
        // same root.
        string root = SafeInstallRoot();

        // A reset starts from page 0. Without it, the load appends to the existing cards, which is
        // how "More" works.
        if (reset)
        {
            Cards.Clear();
            _page = 0;
            _hasMore = false;
            _total = 0;
        }
        UpdateHeader();
        BusyRing.IsActive = true;
        MoreButton.IsEnabled = false;
        EmptyHint.Text = "正在从香蕉网加载…";
        // The loading text is visible only while the list is empty, so appending to a filled list
        // shows just the busy ring.
        EmptyHint.Visibility = Cards.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

        try
        {
            // Only the Installed category without a search reads local data. A search typed while
            // in that category goes to the site search instead.
            if (_category == GbCategory.Installed && _query.Length == 0)
            {
                // 已安装视图：本地读清单，不联网
                var installed = await Task.Run(GameBananaService.ListInstalled);
                if (version != _loadVersion) return;
                foreach (var info in installed.Where(i => InSection(i.Adult)))
                    AddCard(GbCardModel.FromInstalled(info, _adultApproved), root);
                _total = Cards.Count;
                _hasMore = false;
            }
            else
            {
                // Seeded with the ids already on screen so a "More" batch, or a page overlapping
                // the previous one, adds no duplicates.
                var known = new HashSet<long>(Cards.Select(c => c.ModId));
                int added = 0;
                // Assumed page size, used only to estimate whether more pages exist. Browsing with
                // a total of 80: after page 3, 3*24=72 is below 80, so there are more; after page
                // 4, 96 is not, so loading stops.
                int perPage = _query.Length > 0 ? 15 : 24;
                for (int fetched = 0; fetched < MaxPagesPerBatch; fetched++)
                {
                    int next = _page + 1;
                    GbPage page = _query.Length > 0
                        ? await GameBananaService.SearchAsync(_query, next, force)
                        : await GameBananaService.BrowseAsync(_category, _sort, next, force);
                    // Another load started during the fetch, so this one stops before touching the
                    // shared paging state.
                    if (version != _loadVersion) return;

                    // Advanced only after a successful fetch. If a fetch throws, _page stays at
                    // the last good page and "More" retries the missing one.
                    _page = next;
                    _total = page.Total;
                    foreach (GbMod mod in page.Items)
                    {
                        // known.Add returns false for an id already present, which skips
                        // duplicates as well as items of the other section.
                        if (!InSection(mod.Adult) || !known.Add(mod.Id)) continue;
                        AddCard(GbCardModel.FromMod(mod, _adultApproved), root);
                        added++;
                    }
                    // More pages are expected only if the service does not mark the result
                    // complete, the estimated count has not reached the total, and this page was
                    // not empty.
                    _hasMore = !page.IsComplete && _page * perPage < page.Total && page.Items.Count > 0;
                    // Stops once the site is exhausted or the batch has enough cards; otherwise
                    // fetches the next page within this same batch.
                    if (!_hasMore || added >= MinBatch) break;
                    EmptyHint.Text = "正在筛选" + (_adultSection ? " 18+ " : "全年龄") + "内容…";
                }
            }

            // Set on every completed load but seen only when Cards is empty, because the finally
            // block decides visibility.
            EmptyHint.Text = _category == GbCategory.Installed && _query.Length == 0
                ? "这个分区里还没有从香蕉网安装过的 MOD"
                : "没有找到相关 MOD，换个关键词试试（香蕉网以英文名为主）";
        }
        catch (Exception ex)
        {
            // Failures of a superseded load are dropped without logging or touching the UI.
            if (version != _loadVersion) return;
            LogService.Warn("香蕉网加载失败：" + ex.Message);
            EmptyHint.Text = "加载失败：" + ex.Message;
            EmptyHint.Visibility = Visibility.Visible;
        }
        finally
        {
            // Only the latest load restores the controls; an older load finishing late would
            // otherwise hide the busy ring of the newer one.
            if (version == _loadVersion)
            {
                BusyRing.IsActive = false;
                MoreButton.IsEnabled = true;
                MoreButton.Visibility = _hasMore ? Visibility.Visible : Visibility.Collapsed;
                EmptyHint.Visibility = Cards.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                UpdateHeader();
            }
        }
    }

    private void AddCard(GbCardModel card, string root)
    {
        // The install state is checked before the card is added so it never appears with a stale
        // installed flag.
        card.RefreshInstallState(root);
        Cards.Add(card);
        if (card.ShouldLoadPreview) _ = LoadPreviewAsync(card);
    }

    private async Task LoadPreviewAsync(GbCardModel card)
    {
        ImageSource? img = await PreviewImageStore.GetAsync(card.PreviewUrl);
        // A reset or uninstall may remove the card while its image downloads; a removed card gets
        // no preview.
        if (img is not null && Cards.Contains(card)) card.SetPreview(img);
    }

    private void UpdateHeader()
    {
        string prefix = _adultSection ? "18+ 专区 · " : "全年龄 · ";
        ListHeader.Text = prefix + (_query.Length > 0
            ? "搜索：" + _query
            : _category switch
            {
                GbCategory.Weapons => "武器",
                GbCategory.Ui => "UI 界面",
                GbCategory.Installed => "已从香蕉网安装",
                _ => "角色皮肤",
            });

        // Empty when the server total or the list is empty. In the Installed view it shows the
        // local count; otherwise the server total counts both sections, because section filtering
        // is done locally.
        CountText.Text = _total > 0 && Cards.Count > 0
            ? _category == GbCategory.Installed && _query.Length == 0
                ? $"共 {Cards.Count} 个"
                : $"已显示 {Cards.Count} 个（香蕉网该分类共 {_total} 个，含两个分区）"
            : string.Empty;
    }

    private void RefreshInstallStates()
    {
        string root = SafeInstallRoot();
        foreach (GbCardModel card in Cards) card.RefreshInstallState(root);
    }

    /// <summary>
    /// Exceptions and null from the supplier both become an empty string. InstallAsync treats empty
    /// as "no game folder set".
    /// </summary>
    private string SafeInstallRoot()
    {
        try { return _installRoot() ?? string.Empty; }
        catch (Exception ex) { LogService.Warn("取 MOD 安装目录失败：" + ex.Message); return string.Empty; }
    }

    // ---------------- 顶栏控件 ----------------

    private void CategoryBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // The Tag of each ComboBoxItem must hold a GbCategory member name; items whose Tag does
        // not parse are ignored.
        if (_suppressEvents || CategoryBox.SelectedItem is not ComboBoxItem item) return;
        if (!Enum.TryParse(item.Tag?.ToString(), out GbCategory category)) return;
        _category = category;
        // Sorting is disabled in the Installed view because the local list is built without _sort.
        SortBox.IsEnabled = category != GbCategory.Installed;
        ClearSearch();
        _ = LoadAsync(reset: true, force: false);
    }

    private void SortBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_suppressEvents || SortBox.SelectedItem is not ComboBoxItem item) return;
        if (!Enum.TryParse(item.Tag?.ToString(), out GbSort sort)) return;
        _sort = sort;
        // Sort only feeds BrowseAsync, so with a search active nothing reloads. The _initialized
        // check avoids loading before the first Activate.
        if (_query.Length == 0 && _initialized) _ = LoadAsync(reset: true, force: false);
    }

    private void SearchBox_KeyDown(object sender, KeyRoutedEventArgs e)
    {
        if (e.Key != VirtualKey.Enter) return;
        // Marked handled so Enter is not processed further after it starts the search.
        e.Handled = true;
        StartSearch();
    }

    private void SearchButton_Click(object sender, RoutedEventArgs e) => StartSearch();

    private void SearchBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        // 清空输入框时自动回到分类列表
        if (SearchBox.Text.Trim().Length == 0 && _query.Length > 0)
        {
            _query = string.Empty;
            _ = LoadAsync(reset: true, force: false);
        }
    }

    private void StartSearch()
    {
        string keyword = SearchBox.Text.Trim();
        // A repeated keyword does not reload while results are shown, but does reload on an empty
        // list, which allows a retry after a failure.
        if (string.Equals(keyword, _query, StringComparison.Ordinal) && Cards.Count > 0) return;
        _query = keyword;
        _ = LoadAsync(reset: true, force: false);
    }

    private void ClearSearch()
    {
        // _query is cleared first, so the TextChanged event caused by emptying the box sees no
        // active query and starts no second load.
        _query = string.Empty;
        if (SearchBox.Text.Length > 0)
        {
            _suppressEvents = true;
            SearchBox.Text = string.Empty;
            _suppressEvents = false;
        }
    }

    private async void RefreshButton_Click(object sender, RoutedEventArgs e)
    {
        // The approval is checked again before the reload so cards are rebuilt with the current
        // state; force: true is passed on to the service calls.
        await RefreshAdultStateAsync();
        await LoadAsync(reset: true, force: true);
    }

    private async void MoreButton_Click(object sender, RoutedEventArgs e)
        => await LoadAsync(reset: false, force: false);

    private void XxmiToggle_Toggled(object sender, RoutedEventArgs e)
    {
        if (_suppressEvents) return;
        XxmiPreference.SetInstallToXxmi(XxmiToggle.IsOn);
        // Install states of all cards are re-evaluated after the preference changes.
        RefreshInstallStates();
    }

    // ---------------- 详情 / 安装 / 卸载 ----------------

    private async void Detail_Click(object sender, RoutedEventArgs e)
    {
        GbCardModel? card = FindCard(sender);
        if (card is null) return;

        // Null means the fetch failed and the card already shows the error.
        GbModDetail? detail = await FetchDetailAsync(card);
        if (detail is null) return;

        // The dialog returns null when closed, when the site button is used, or when the adult
        // gate fails.
        GbFile? pick = await ShowDetailDialogAsync(card, detail, chooseOnly: false);
        if (pick is not null) await InstallAsync(card, detail, pick);
    }

    private async Task<GbModDetail?> FetchDetailAsync(GbCardModel card)
    {
        card.SetBusy(true, "正在读取 MOD 详情…");
        try
        {
            return await GameBananaService.GetDetailAsync(card.ModId);
        }
        catch (Exception ex)
        {
            LogService.Warn($"读取香蕉网 MOD 详情失败（{card.ModId}）：{ex.Message}");
            card.Fail("读取详情失败：" + ex.Message);
            return null;
        }
        finally
        {
            // Busy is cleared only if the card is not already idle, after both success and
            // failure.
            if (!card.IsIdle) card.SetBusy(false, string.Empty);
        }
    }

    private async Task<GbFile?> ShowDetailDialogAsync(GbCardModel card, GbModDetail detail, bool chooseOnly)
    {
        var panel = new StackPanel { Spacing = 12, MaxWidth = 560 };

        // Screenshots appear for non-adult mods or approved accounts; at most 8 are added, each
        // loading its image in the background.
        bool canViewScreens = !detail.Mod.Adult || _adultApproved;
        if (!chooseOnly && canViewScreens && detail.Mod.Screenshots.Count > 0)
        {
            var gallery = new FlipView { Height = 300, CornerRadius = new CornerRadius(10) };
            foreach (string url in detail.Mod.Screenshots.Take(8))
            {
                var img = new Image { Stretch = Microsoft.UI.Xaml.Media.Stretch.Uniform };
                gallery.Items.Add(img);
                _ = FillImageAsync(img, url);
            }
            panel.Children.Add(gallery);
        }
        else if (!chooseOnly && detail.Mod.Adult && !_adultApproved)
        {
            panel.Children.Add(new InfoBar
            {
                IsOpen = true, IsClosable = false, Severity = InfoBarSeverity.Warning,
                Title = "18+ 内容",
                Message = "预览图可能为成人向画面，通过启动器 18+ 验证后才能查看和下载。"
            });
        }

        // 作者 / 贡献人员：有贡献者名单时用名单，否则退回提交者姓名
        var creditsBox = new StackPanel { Spacing = 2 };
        creditsBox.Children.Add(new TextBlock { Text = "作者与贡献者", FontWeight = FontWeights.SemiBold });
        // Without a credit list, a single entry is built from the submitter's name and link.
        IReadOnlyList<GbCredit> shown = detail.Credits.Count > 0
            ? detail.Credits
            : [new GbCredit("Submitter", string.Empty, detail.Mod.AuthorName, detail.Mod.AuthorUrl)];
        foreach (GbCredit credit in shown.Take(20))
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };

            // Blank parts are dropped, so a credit with Group "Team" and an empty Role gets the
            // label "Team", and one with neither gets no label.
            string label = string.Join(" · ", new[] { credit.Group, credit.Role }.Where(s => !string.IsNullOrWhiteSpace(s)));
            if (label.Length > 0)
                row.Children.Add(new TextBlock { Text = label, Opacity = 0.7, FontSize = 12, VerticalAlignment = VerticalAlignment.Center });

            // The name becomes a link only when its Url parses as an absolute URI; otherwise it is
            // plain text.
            if (Uri.TryCreate(credit.Url, UriKind.Absolute, out Uri? uri))
                row.Children.Add(new HyperlinkButton { Content = credit.Name, NavigateUri = uri, Padding = new Thickness(2, 0, 2, 0), FontSize = 12 });
            else
                row.Children.Add(new TextBlock { Text = credit.Name, FontSize = 12, VerticalAlignment = VerticalAlignment.Center });

            creditsBox.Children.Add(row);
        }
        panel.Children.Add(creditsBox);

        panel.Children.Add(new TextBlock
        {
            Text = $"分类：{card.CategoryLabel}    下载 {GameBananaService.FormatCount(detail.Downloads)} · "
                 + $"点赞 {GameBananaService.FormatCount(detail.Mod.Likes)} · 浏览 {GameBananaService.FormatCount(detail.Mod.Views)}"
                 + (detail.Mod.DateModified > 0 ? " · 更新于 " + GameBananaService.FormatDate(detail.Mod.DateModified) : string.Empty),
            FontSize = 12,
            Opacity = 0.75,
            TextWrapping = TextWrapping.Wrap
        });

        if (!chooseOnly && detail.Text.Length > 0)
        {
            panel.Children.Add(new TextBlock { Text = "简介（原文）", FontWeight = FontWeights.SemiBold });
            panel.Children.Add(new TextBlock
            {
                Text = detail.Text,
                TextWrapping = TextWrapping.Wrap,
                FontSize = 12,
                IsTextSelectionEnabled = true
            });
        }

        // The licence block appears only when at least one list has entries, and AddLicenseLines
        // skips empty lists.
        if (!chooseOnly && detail.LicenseYes.Count + detail.LicenseAsk.Count + detail.LicenseNo.Count > 0)
        {
            var licenseBox = new StackPanel { Spacing = 2 };
            licenseBox.Children.Add(new TextBlock { Text = "作者许可", FontWeight = FontWeights.SemiBold });
            AddLicenseLines(licenseBox, "允许", detail.LicenseYes);
            AddLicenseLines(licenseBox, "需征得作者同意", detail.LicenseAsk);
            AddLicenseLines(licenseBox, "禁止", detail.LicenseNo);
            panel.Children.Add(licenseBox);
        }

        // 文件列表 + 安全区分（被香蕉网扫出威胁的文件不给一键安装）
        var installable = detail.Files.Where(f => f.AvResult.Length == 0 || f.IsClean).ToList();
        // Stays null when the mod has no files; the return below then falls back to the first
        // installable file.
        RadioButtons? choice = null;
        if (detail.Files.Count > 0)
        {
            panel.Children.Add(new TextBlock { Text = "文件", FontWeight = FontWeights.SemiBold });
            choice = new RadioButtons();
            foreach (GbFile f in detail.Files)
            {
                string desc = $"{f.FileName}  ({f.SizeLabel} · {GameBananaService.FormatDate(f.DateAdded)})";
                if (!string.IsNullOrWhiteSpace(f.Description)) desc += "\n" + f.Description;
                // Files that failed the scan are still listed with a warning, but their radio
                // buttons are disabled.
                if (f.AvResult.Length > 0 && !f.IsClean) desc += "\n⚠ 香蕉网安全扫描未通过，不提供一键安装";
                choice.Items.Add(new RadioButton
                {
                    Content = new TextBlock { Text = desc, TextWrapping = TextWrapping.Wrap, FontSize = 12 },
                    Tag = f,
                    IsEnabled = installable.Contains(f),
                });
            }
            // Preselects the first installable file. FindIndex returns -1 when there is none,
            // leaving nothing selected.
            int preferred = detail.Files.ToList().FindIndex(installable.Contains);
            choice.SelectedIndex = preferred;
            panel.Children.Add(choice);
        }
        else
        {
            panel.Children.Add(new TextBlock { Text = "该 MOD 没有可直接下载的文件，请到香蕉网页面查看。", TextWrapping = TextWrapping.Wrap });
        }

        // An empty PrimaryButtonText hides the primary button, so a mod with nothing installable,
        // or an adult mod without approval, offers no install action.
        bool canInstall = installable.Count > 0 && (!detail.Mod.Adult || _adultApproved);
        var dialog = new ContentDialog
        {
            XamlRoot = this.XamlRoot,
            Title = chooseOnly ? "选择要安装的文件：" + detail.Mod.Name : detail.Mod.Name,
            Content = new ScrollViewer { Content = panel, MaxHeight = 560, Padding = new Thickness(0, 0, 12, 0) },
            PrimaryButtonText = canInstall ? (card.Installed ? "重新安装所选文件" : "下载并安装") : string.Empty,
            SecondaryButtonText = "在香蕉网查看",
            CloseButtonText = "关闭",
            DefaultButton = canInstall ? ContentDialogButton.Primary : ContentDialogButton.Close
        };

        ContentDialogResult result = await dialog.ShowAsync();
        if (result == ContentDialogResult.Secondary)
        {
            await OpenUriAsync(detail.Mod.ProfileUrl);
            return null;
        }
        if (result != ContentDialogResult.Primary) return null;

        // The gate is checked again after the user chooses to install, because approval may have
        // changed while the dialog was open.
        if (detail.Mod.Adult && !_adultApproved && !await PassAdultGateAsync(card)) return null;
        // Uses the selected file's Tag; if nothing is selected, falls back to the first
        // installable file.
        return (choice?.SelectedItem as RadioButton)?.Tag as GbFile ?? installable.FirstOrDefault();
    }

    private static void AddLicenseLines(StackPanel panel, string title, IReadOnlyList<string> lines)
    {
        if (lines.Count == 0) return;
        panel.Children.Add(new TextBlock
        {
            Text = title + "：" + string.Join("；", lines),
            FontSize = 12,
            Opacity = 0.8,
            TextWrapping = TextWrapping.Wrap
        });
    }

    private static async Task FillImageAsync(Image target, string url)
    {
        ImageSource? img = await PreviewImageStore.GetAsync(url);
        // A failed image load leaves the FlipView item blank.
        if (img is not null) target.Source = img;
    }

    private async void Install_Click(object sender, RoutedEventArgs e)
    {
        GbCardModel? card = FindCard(sender);
        if (card is null) return;

        // The adult gate runs before any network call, so no detail is fetched for an item the
        // user may not download.
        if (card.Adult && !_adultApproved && !await PassAdultGateAsync(card)) return;

        GbModDetail? detail = await FetchDetailAsync(card);
        if (detail is null) return;

        var installable = detail.Files.Where(f => f.AvResult.Length == 0 || f.IsClean).ToList();
        if (installable.Count == 0)
        {
            card.Fail(detail.Files.Count == 0 ? "该 MOD 没有可下载的文件，请到香蕉网查看" : "文件未通过香蕉网安全扫描，不提供一键安装");
            return;
        }

        // With exactly one file, and at least one installable, that file is installable[0], so it
        // installs without asking; with more, the dialog acts as a picker.
        GbFile? picked = detail.Files.Count == 1
            ? installable[0]
            : await ShowDetailDialogAsync(card, detail, chooseOnly: true);
        if (picked is null) return;

        await InstallAsync(card, detail, picked);
    }

    private async Task InstallAsync(GbCardModel card, GbModDetail detail, GbFile file)
    {
        // Checked here as well because the Detail dialog path reaches InstallAsync too.
        if (detail.Mod.Adult && !_adultApproved && !await PassAdultGateAsync(card)) return;

        string root = SafeInstallRoot();
        // The game folder must be set and exist before anything is downloaded.
        if (string.IsNullOrWhiteSpace(root) || !System.IO.Directory.Exists(root))
        {
            await ShowMessageAsync("香蕉网 MOD", "还没有设置游戏目录，请先到设置里选择游戏安装位置。");
            return;
        }

        card.SetBusy(true, "准备下载…");
        try
        {
            // Progress<T> captures the UI context at construction, so card.Report runs on the UI
            // thread during the install.
            var progress = new Progress<MarketProgress>(card.Report);
            await GameBananaService.InstallAsync(detail, file, root, progress);
            card.SetBusy(false, null);
            card.RefreshInstallState(root);

            bool xxmiOn = XxmiPreference.IsInstallToXxmiEnabled(AppSettings.Load());
            // The completion text depends on whether the Xxmi setting is on or a loader is found
            // under the root.
            bool loaderReady = xxmiOn || MarketInstaller.IsLoaderInstalled(root);
            card.SetStatus(loaderReady
                ? "安装完成，进游戏按 F10 刷新即可生效"
                : "安装完成。还没装 MOD 加载器，请在「启动器市场」页签补齐依赖");
            LogService.Info($"香蕉网 MOD 安装完成：{detail.Mod.Id} {detail.Mod.Name} 文件 {file.Id}（作者 {detail.Mod.AuthorName}）");
        }
        catch (Exception ex)
        {
            LogService.Warn($"香蕉网 MOD 安装失败（{detail.Mod.Id}）：{ex.Message}");
            card.Fail("安装失败：" + ex.Message);
        }
    }

    private async void Uninstall_Click(object sender, RoutedEventArgs e)
    {
        GbCardModel? card = FindCard(sender);
        if (card is null) return;

        var dialog = new ContentDialog
        {
            XamlRoot = this.XamlRoot,
            Title = "卸载「" + card.Name + "」？",
            Content = new TextBlock { Text = "会删除这个 MOD 装进 Mods 目录的全部文件。", TextWrapping = TextWrapping.Wrap },
            PrimaryButtonText = "卸载",
            CloseButtonText = "取消",
            DefaultButton = ContentDialogButton.Close
        };
        // Anything but the primary button cancels the uninstall.
        if (await dialog.ShowAsync() != ContentDialogResult.Primary) return;

        string root = SafeInstallRoot();
        card.SetBusy(true, "正在卸载…");
        try
        {
            // Runs on the thread pool so deleting files does not block the UI.
            await Task.Run(() => GameBananaService.Uninstall(card.ModId, root));
            card.SetBusy(false, "已卸载");
            card.RefreshInstallState(root);
            // In the Installed view an uninstalled mod no longer belongs to the list, so its card
            // is removed.
            if (_category == GbCategory.Installed && _query.Length == 0) Cards.Remove(card);
        }
        catch (Exception ex)
        {
            LogService.Warn($"卸载香蕉网 MOD 失败（{card.ModId}）：{ex.Message}");
            card.Fail("卸载失败：" + ex.Message);
        }
    }

    private void EnableToggle_Toggled(object sender, RoutedEventArgs e)
    {
        if (sender is not ToggleSwitch sw || sw.Tag is not long modId) return;
        GbCardModel? card = Cards.FirstOrDefault(c => c.ModId == modId);
        // Returns early when the switch already matches card.Enabled, which also ignores the
        // Toggled event caused by the revert in the catch block.
        if (card is null || !card.Installed || sw.IsOn == card.Enabled) return;

        bool want = sw.IsOn;
        try
        {
            // The mod id is converted with ItemId before it is passed to MarketInstaller.
            MarketInstaller.SetEnabled(GameBananaService.ItemId(modId), SafeInstallRoot(), want, null);
            card.Enabled = want;
            card.SetStatus(want ? "已启用" : "已停用");
        }
        catch (Exception ex)
        {
            LogService.Warn($"切换香蕉网 MOD 状态失败（{modId}）：{ex.Message}");
            // Puts the switch back to the real state after a failed change.
            sw.IsOn = card.Enabled;
            card.Fail("操作失败：" + ex.Message);
        }
    }

    // ---------------- 18+ 验证 ----------------

    /// <summary>弹窗说明并跳转审核页；通过返回 true。</summary>
    private async Task<bool> PassAdultGateAsync(GbCardModel card)
    {
        // Checked again first, since the user may have been approved after the last check.
        await RefreshAdultStateAsync();
        if (_adultApproved)
        {
            // Once approved, every adult card on screen is unlocked and gets its preview started.
            UpdateAdultBar();
            foreach (GbCardModel c in Cards.Where(c => c.Adult))
            {
                c.UnlockAdult();
                if (c.ShouldLoadPreview) _ = LoadPreviewAsync(c);
            }
            return true;
        }

        bool loggedIn = AuthSession.IsLoggedIn;
        string title, message;
        bool canSubmit = loggedIn;
        if (!loggedIn)
        {
            title = "需要先登录";
            message = $"「{card.Name}」在香蕉网被标为成人向内容（18+）。请先在启动器登录账号并通过 18+ 验证后再下载。";
        }
        else
        {
            AdultState state = AdultState.Unknown;
            // A failed check leaves Unknown, which falls into the "cannot confirm" branch below.
            try { state = await AdultGate.CheckAsync(); } catch { }
            if (state == AdultState.Pending)
            {
                title = "18+ 验证审核中";
                message = "你的 18+ 自证已提交，审核通过后即可下载成人向 MOD。";
                canSubmit = false;
            }
            else if (state != AdultState.None)
            {
                // Any state other than Pending and None, including Unknown, is shown as
                // unconfirmed and offers no submit button.
                title = "暂时无法确认验证状态";
                message = "没能连上验证服务，请检查网络后重试。";
                canSubmit = false;
            }
            else
            {
                title = "该 MOD 需要 18+ 验证";
                message = $"「{card.Name}」是成人向内容，需要先提交 18+ 自证并通过审核后才能下载。";
            }
        }

        var dialog = new ContentDialog
        {
            XamlRoot = this.XamlRoot,
            Title = title,
            Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap },
            PrimaryButtonText = canSubmit ? "去提交自证" : string.Empty,
            CloseButtonText = "知道了",
            DefaultButton = canSubmit ? ContentDialogButton.Primary : ContentDialogButton.Close
        };
        if (await dialog.ShowAsync() == ContentDialogResult.Primary)
            await OpenUriAsync(AdultGate.VerifyPageUrl);
        // Always false, even after the verify page opens; approval takes effect on a later check.
        return false;
    }

    private GbCardModel? FindCard(object sender)
    {
        // The card buttons carry the long mod id in their Tag; any other sender finds no card.
        if (sender is FrameworkElement { Tag: long id }) return Cards.FirstOrDefault(c => c.ModId == id);
        return null;
    }

    private static async Task OpenUriAsync(string url)
    {
        try
        {
            // Strings that are not absolute URIs are ignored, and launch errors are only logged.
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri? uri)) await Launcher.LaunchUriAsync(uri);
        }
        catch (Exception ex) { LogService.Warn("打开链接失败：" + ex.Message); }
    }

    private async Task ShowMessageAsync(string title, string message)
    {
        var dialog = new ContentDialog
        {
            XamlRoot = this.XamlRoot,
            Title = title,
            Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap },
            CloseButtonText = "好"
        };
        await dialog.ShowAsync();
    }
}
