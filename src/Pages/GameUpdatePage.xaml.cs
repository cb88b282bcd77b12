/*
 * Drives the game update page. It reads the installed game version, lists archived version
 * snapshots, previews a rollback to one of them and applies it, and offers patch updates, cloud
 * restore and selective upgrades to higher official versions. RefreshAsync rebuilds the whole view
 * from the install folder and is re-run after each dialog or rollback, usually followed by
 * CheckUpdateAsync for the patch summary. Selecting a snapshot builds a rollback plan in the
 * background and keeps it in _plan for RollbackButton_Click. A cached Dalnolix version, read
 * through PrivateServerService, drives the target preselection, the notice bar and a confirmation
 * before switching versions.
 */
using System.Collections.ObjectModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Media;
using RalmeMex.Models.Config;
using RalmeMex.Models.Event;
using RalmeMex.Models.Service;
using static RalmeMex.Models.Lang;

namespace RalmeMex.Pages
{
    public sealed partial class GameUpdatePage : Page
    {
        /// <summary>
        /// Caps how many planned file changes are listed in PreviewChanges. With 20 changes, the
        /// first 14 are shown and MoreChangesText reports the remaining 6.
        /// </summary>
        private const int PreviewLimit = 14;

        /// <summary>
        /// A single ApiService instance is shared with every dialog the page opens. Its region is
        /// set again on each Loaded.
        /// </summary>
        private readonly ApiService _apiService = new();
        /// <summary>
        /// Starts from the stored settings and is replaced by the navigation parameter when one is
        /// passed.
        /// </summary>
        private AppSettings _settings = AppSettings.Load();
        /// <summary>
        /// Shared token source. Unloaded cancels it, and the lookups read its token, falling back
        /// to CancellationToken.None once it has been cleared. RollbackButton_Click swaps in its
        /// own source for the duration of an apply.
        /// </summary>
        private CancellationTokenSource? _cts;
        /// <summary>
        /// The plan built for the currently selected snapshot. It is null while a plan is being
        /// built, when nothing is selected, or when there are no archives.
        /// </summary>
        private GameVersionArchivePlan? _plan;
        /// <summary>
        /// True only while a rollback is being applied. Most handlers return early while it is set.
        /// </summary>
        private bool _busy;
        /// <summary>
        /// Ensures that the first Loaded runs CheckUpdateAsync once. Later Loaded events only
        /// refresh.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// The patch target found by the last CheckUpdateAsync. ConfirmDalnolixUpdateAsync and
        /// UpdateDalnolixNoticeAsync compare it with the Dalnolix version.
        /// </summary>
        private string? _pendingTargetVersion;
        /// <summary>
        /// A cached result of PrivateServerService.GetServerVersionAsync. It stays null when the
        /// lookup fails or returns nothing.
        /// </summary>
        private string? _dalnolixRequiredVersion;
        /// <summary>
        /// Set once a lookup has been attempted, so later calls reuse _dalnolixRequiredVersion even
        /// when that value is null.
        /// </summary>
        private bool _dalnolixVersionChecked;
        /// <summary>
        /// Items bound to SnapshotList. RefreshAsync rebuilds this collection on each refresh.
        /// </summary>
        public ObservableCollection<GameVersionSnapshotItem> Snapshots { get; } = new();

        /// <summary>
        /// The capped preview of the selected plan's changes. ShowComparisonAsync fills it.
        /// </summary>
        public ObservableCollection<GameVersionChangeItem> PreviewChanges { get; } = new();

        public GameUpdatePage()
        {
            InitializeComponent();
            // The handlers are wired here rather than in markup. Loaded can fire again each time
            // the page is shown, and each time it creates a fresh token source.
            Loaded += GameUpdatePage_Loaded;
            Unloaded += GameUpdatePage_Unloaded;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Settings passed by the navigating caller win, so the later handlers operate on the
            // caller's instance instead of the one loaded at construction.
            if (e.Parameter is AppSettings settings)
            {
                _settings = settings;
            }
        }

        private async void GameUpdatePage_Loaded(object sender, RoutedEventArgs e)
        {
            // Disposes any source left over from an earlier load before creating a new one.
            // Unloaded normally has already nulled it.
            _cts?.Dispose();
            _cts = new CancellationTokenSource();

            // The region must be set before RefreshAsync, because LoadSelectiveTargetsAsync
            // queries targets through this service.
            _apiService.SetRegion(_settings.Region);
            await RefreshAsync();
            if (!_initialized)
            {
                _initialized = true;
                // This call is not awaited, so the update check runs while Loaded returns.
                CheckUpdateAsync();
            }
        }

        private void GameUpdatePage_Unloaded(object sender, RoutedEventArgs e)
        {
            // Cancelling first lets pending target and Dalnolix lookups stop with
            // OperationCanceledException, which both lookups swallow.
            _cts?.Cancel();
            _cts?.Dispose();
            _cts = null;
        }

        private async Task RefreshAsync()
        {
            var root = _settings.GameInstallPath;
            // A path counts as an install only when it is non-blank and the directory exists.
            // Otherwise the page falls into the "pick folder" state below.
            var installed = !string.IsNullOrWhiteSpace(root) && Directory.Exists(root);

            NoInstallHint.Visibility = installed ? Visibility.Collapsed : Visibility.Visible;
            ClearButton.IsEnabled = installed;
            // The same button doubles as a folder picker when nothing is installed.
            // UpdateButton_Click applies the same test to decide whether it navigates to settings.
            UpdateButton.Content = installed ? GameUpdate_StartUpdate : GameUpdate_PickFolder;
            UpdateButton.IsEnabled = true;
            if (!installed)
            {
                CurrentVersionText.Text = "-";
                InstallPathText.Text = string.IsNullOrWhiteSpace(root) ? "-" : root;
                ArchiveUsageText.Text = "-";
                Snapshots.Clear();
                EmptyPanel.Visibility = Visibility.Visible;
                ComparePanel.Visibility = Visibility.Collapsed;
                PendingBanner.Visibility = Visibility.Collapsed;
                RollbackInfoWarningBar.Visibility = Visibility.Collapsed;
                SelectiveUpgradeBox.Items.Clear();
                SelectiveUpgradeButton.IsEnabled = false;
                // The hint text is written directly here, not taken from Lang, unlike the other
                // labels in this method.
                SelectiveUpgradeHint.Text = "先设置游戏安装目录，才能读取可选的升级版本。";
                return;
            }

            InstallPathText.Text = root;

            // The version may come back null or blank. It is still passed on, and ToItem and
            // LoadSelectiveTargetsAsync compare against it as is.
            var currentVersion = await GameInstallationReader.TryReadVersionAsync(root);
            CurrentVersionText.Text = string.IsNullOrWhiteSpace(currentVersion)
                ? GameUpdate_VersionUnknown
                : currentVersion;

            await RefreshRollbackInfoWarningAsync(root);

            // This step is awaited before the archive scan, so a slow official target lookup
            // delays the snapshot list too.
            await LoadSelectiveTargetsAsync(root, currentVersion);

            // The scan and the disk-usage sum run on the thread pool to keep file I/O off the UI
            // thread. They are two separate passes over the archive folder.
            var archives = await Task.Run(() => GameVersionArchiveService.Scan(root));
            var usage = await Task.Run(() => GameVersionArchiveService.DiskUsage(root));
            ArchiveUsageText.Text = archives.Count == 0
                ? GameUpdate_NoArchive
                : string.Format(GameUpdate_ArchiveSummary, archives.Count, FormatSize(usage));

            // The list is rebuilt from scratch. Each item records whether its version is above the
            // current one.
            Snapshots.Clear();
            foreach (var snapshot in archives)
            {
                Snapshots.Add(ToItem(snapshot, currentVersion));
            }

            var hasArchives = Snapshots.Count > 0;
            EmptyPanel.Visibility = hasArchives ? Visibility.Collapsed : Visibility.Visible;
            ClearButton.Visibility = hasArchives ? Visibility.Visible : Visibility.Collapsed;
            if (!hasArchives)
            {
                ComparePanel.Visibility = Visibility.Collapsed;
                // With no snapshots there is nothing left to apply, so the stale plan is dropped
                // along with the panel.
                _plan = null;
                return;
            }
            else if (SnapshotList.SelectedIndex < 0)
            {
                // The default selection is the first snapshot that is not above the current
                // version, because higher ones cannot be rolled back to. For example, with flags
                // [higher, higher, not higher], index 2 is picked. If every snapshot is higher,
                // index 0 is used.
                var defaultIndex = -1;
                for (var i = 0; i < Snapshots.Count; i++)
                {
                    if (!Snapshots[i].IsHigherVersion)
                    {
                        defaultIndex = i;
                        break;
                    }
                }
                // Setting SelectedIndex raises SnapshotList_SelectionChanged, which builds the
                // comparison, so this branch does not call ShowComparisonAsync itself.
                SnapshotList.SelectedIndex = defaultIndex >= 0 ? defaultIndex : 0;
            }
            else if (SnapshotList.SelectedItem is GameVersionSnapshotItem selected)
            {
                // When a selection already exists, no selection event fires, so the comparison is
                // rebuilt explicitly against the freshly read version.
                await ShowComparisonAsync(selected);
            }

            // A pending patch rollback is checked on the thread pool. Inspect is only called when
            // one exists, to fill the banner with its target version and file count.
            var pending = await Task.Run(() => LdiffRollbackService.CanRollback(root));
            PendingBanner.Visibility = pending ? Visibility.Visible : Visibility.Collapsed;
            if (pending)
            {
                var inspect = await Task.Run(() => LdiffRollbackService.Inspect(root));
                PendingDetail.Text = string.Format(
                    GameUpdate_PendingDetail,
                    string.IsNullOrWhiteSpace(inspect.TargetVersion) ? "?" : inspect.TargetVersion,
                    inspect.FileCount);
            }
        }

        private static GameVersionSnapshotItem ToItem(
            GameVersionSnapshot snapshot,
            string? currentVersion)
        {
            // The snapshot version is compared with the installed version read in RefreshAsync.
            // The result drives both the warning suffix and the default selection.
            var isHigher = VersionText.IsHigherThan(snapshot.Version, currentVersion);
            string detail;
            // The line mentions the snapshot's target version only when the snapshot records one.
            // The creation time is converted to local time in both branches.
            if (snapshot.TargetVersion is { } target)
            {
                detail = string.Format(
                    GameUpdate_SnapshotLineWithTarget,
                    snapshot.CreatedAt.ToLocalTime().ToString("yyyy-MM-dd HH:mm"),
                    target);
            }
            else
            {
                detail = string.Format(
                    GameUpdate_SnapshotLine,
                    snapshot.CreatedAt.ToLocalTime().ToString("yyyy-MM-dd HH:mm"));
            }
            // 高于当前版本的存档不能回退，列表里直接标出来。
            if (isHigher)
            {
                detail += " · 高于当前版本，请用「自选版本升级」";
            }
            return new GameVersionSnapshotItem
            {
                Snapshot = snapshot,
                Version = snapshot.Version,
                SizeLabel = FormatSize(snapshot.TotalBytes),
                DetailLine = detail,
                IsHigherVersion = isHigher,
            };
        }

        // 高于当前版本的存档要走「自选版本升级」。
        // 这里列官方 API 能给的版本里比当前更高的，并优先选中坤服要求的那一版。
        private async Task LoadSelectiveTargetsAsync(string root, string currentVersion)
        {
            // The box is reset and the button is disabled first, so a failed or cancelled lookup
            // leaves no stale targets selectable.
            SelectiveUpgradeBox.Items.Clear();
            SelectiveUpgradeButton.IsEnabled = false;
            SelectiveUpgradeHint.Text = "正在读取官方可选版本…";

            try
            {
                // The page token is used so that leaving the page cancels the lookup. After a
                // rollback has nulled _cts, the lookup cannot be cancelled.
                var targets = await new CloudRestoreService(_apiService)
                    .GetTargetsAsync(root, _cts?.Token ?? CancellationToken.None);

                // The Dalnolix version is fetched only when the server config is enabled. Through
                // GetDalnolixVersionAsync the answer is cached for later notices and
                // confirmations.
                var dalnolixRequired = DalnolixServerConfig.IsEnabled(_settings)
                    ? await GetDalnolixVersionAsync()
                    : null;

                var candidates = new List<SelectiveUpgradeItem>();
                foreach (var target in targets)
                {
                    // Only targets above the installed version are offered. Equal and lower tags
                    // are dropped.
                    if (!VersionText.IsHigherThan(target.Tag, currentVersion))
                    {
                        continue;
                    }
                    // The match uses GameInstallationReader.IsSameVersion, whereas the notice and
                    // confirmation paths compare the strings ignoring case.
                    var isDalnolix = !string.IsNullOrWhiteSpace(dalnolixRequired)
                        && GameInstallationReader.IsSameVersion(target.Tag, dalnolixRequired);
                    // "Official latest" takes precedence over the private-server label. IsDalnolix is
                    // still set, so that entry is still preselected below.
                    var label = target.IsCurrent
                        ? target.Tag + "　（官方最新）"
                        : isDalnolix
                            ? target.Tag + "　（坤服需要）"
                            : target.Tag;
                    candidates.Add(new SelectiveUpgradeItem
                    {
                        Tag = target.Tag,
                        Label = label,
                        IsCurrent = target.IsCurrent,
                        IsDalnolix = isDalnolix,
                    });
                }

                // The candidates are ordered by the comparison that VersionText.TryCompare writes
                // to order. Its success flag is discarded.
                candidates.Sort((a, b) =>
                {
                    _ = VersionText.TryCompare(a.Tag, b.Tag, out var order);
                    return order;
                });

                foreach (var candidate in candidates)
                {
                    SelectiveUpgradeBox.Items.Add(candidate);
                }

                if (candidates.Count == 0)
                {
                    SelectiveUpgradeHint.Text = "当前已经是官方可提供的最高版本，没有更高的可选版本。";
                    return;
                }

                // The Dalnolix entry is preferred. Otherwise the first entry in sorted order is
                // selected.
                var dalnolixIndex = candidates.FindIndex(item => item.IsDalnolix);
                SelectiveUpgradeBox.SelectedIndex = dalnolixIndex >= 0 ? dalnolixIndex : 0;
                // Unlike other rollback-sensitive buttons, this one is re-enabled here only when
                // no rollback is running.
                SelectiveUpgradeButton.IsEnabled = !_busy;
                SelectiveUpgradeHint.Text = string.IsNullOrWhiteSpace(dalnolixRequired)
                    ? $"可选 {candidates.Count} 个高于当前版本的目标；坤服版本未知，请先确认服务器要求的版本。"
                    : "坤服当前需要 " + dalnolixRequired + "。已优先选中该版本；只有这一版能进坤服，别直接升到最新。";
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Other failures are shown in the hint and logged. They do not propagate to
                // RefreshAsync.
                SelectiveUpgradeHint.Text = "读取官方可选版本失败：" + ex.Message;
                LogService.Warn("读取自选升级版本失败: " + ex.Message);
            }
        }

        private void SelectiveUpgradeBox_SelectionChanged(
            object sender,
            SelectionChangedEventArgs e)
        {
            // The button is enabled only for a real selection while no rollback runs. This mirrors
            // the end of LoadSelectiveTargetsAsync.
            SelectiveUpgradeButton.IsEnabled =
                SelectiveUpgradeBox.SelectedItem is SelectiveUpgradeItem && !_busy;
        }

        private async void SelectiveUpgradeButton_Click(
            object sender,
            RoutedEventArgs e)
        {
            // XamlRoot is needed to host the dialogs. Without it the click is ignored.
            if (_busy || Content?.XamlRoot is null)
            {
                return;
            }

            if (SelectiveUpgradeBox.SelectedItem is not SelectiveUpgradeItem item)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(_settings.GameInstallPath))
            {
                ShowResult(GameUpdate_NoInstall, true);
                return;
            }
            // A running game process blocks the upgrade, because the dialog would rewrite game
            // files.
            if (GameLauncherService.GetRunningProcess(_settings.Region) is not null)
            {
                ShowResult(GameUpdate_GameRunning, true);
                return;
            }

            // The selected tag overrides the pending patch target, so the Dalnolix check compares
            // against what will actually be installed.
            var confirmed = await ConfirmDalnolixUpdateAsync(item.Tag);
            if (!confirmed)
            {
                return;
            }

            var hintLine = item.IsDalnolix
                ? "坤服需要这一版，已自动选中。"
                : "这是你手动指定的目标版本。";
            // The positional true and item.Tag put CloudRestoreDialog into the selective-upgrade
            // mode used here, with hintLine telling the user why this target is selected.
            // CloudButton_Click opens the same dialog without them.
            var dialog = new CloudRestoreDialog(
                _apiService,
                _settings,
                true,
                item.Tag,
                hintLine)
            {
                XamlRoot = XamlRoot,
            };
            await dialog.ShowAsync();

            // The install may have changed, so the whole view and the update summary are rebuilt.
            await RefreshAsync();
            CheckUpdateAsync();
        }

        private async Task RefreshRollbackInfoWarningAsync(string root)
        {
            try
            {
                // The inspection runs off the UI thread. Only a record pointing to a higher
                // version shows the bar.
                var state = await Task.Run(() => RollbackInfoService.Inspect(root));
                if (!state.HasHigherVersionRecord)
                {
                    RollbackInfoWarningBar.Visibility = Visibility.Collapsed;
                    return;
                }

                RollbackInfoWarningText.Text = string.Format(
                    "检测到回退记录指向更高的版本（{0} → {1}）：版本号和游戏文件可能对不上，启动器会被残留记录卡住。点右边「清除回退信息」即可恢复（不会动游戏文件和备份）。",
                    string.IsNullOrWhiteSpace(state.HigherVersionFrom) ? "?" : state.HigherVersionFrom,
                    state.HigherVersionTag ?? "?");
                RollbackInfoWarningBar.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                // Failures only hide the bar and log at debug level, because this warning is
                // advisory and must not break the refresh.
                RollbackInfoWarningBar.Visibility = Visibility.Collapsed;
                LogService.Debug("检查回退记录失败: " + ex.Message);
            }
        }

        private async void ClearRollbackInfoButton_Click(object sender, RoutedEventArgs e)
        {
            if (_busy || Content?.XamlRoot is null)
            {
                return;
            }

            var dialog = new ClearRollbackInfoDialog(_settings)
            {
                XamlRoot = XamlRoot,
            };
            // After the dialog closes, the view is reloaded so that the warning bar reflects
            // whatever the dialog removed.
            await dialog.ShowAsync();

            await RefreshAsync();
            CheckUpdateAsync();
        }

        private async void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            if (_busy)
            {
                return;
            }

            // The old result message is hidden so it does not linger next to freshly read data.
            ResultText.Visibility = Visibility.Collapsed;
            // Clearing _dalnolixVersionChecked makes the next lookup query the private server again
            // instead of reusing the cached answer.
            _initialized = false;
            _dalnolixVersionChecked = false;
            await RefreshAsync();
            _initialized = true;
            CheckUpdateAsync();
        }

        private async Task CheckUpdateAsync()
        {
            var root = _settings.GameInstallPath;
            if (string.IsNullOrWhiteSpace(root) || !Directory.Exists(root))
            {
                // This is the same install test as in RefreshAsync. Without a folder there is
                // nothing to check.
                UpdateSummaryText.Text = GameUpdate_NoInstallShort;
                return;
            }

            UpdateSummaryText.Text = GameUpdate_Checking;
            UpdateBadge.Visibility = Visibility.Collapsed;
            // Clears the previous target first, so a failed or unknown check leaves no stale
            // version for ConfirmDalnolixUpdateAsync to compare.
            _pendingTargetVersion = null;
            DalnolixNoticeBar.Visibility = Visibility.Collapsed;

            try
            {
                // The version is read again here instead of reusing RefreshAsync's value, because
                // this method also runs on its own after dialogs.
                var version = await GameInstallationReader.TryReadVersionAsync(root);
                if (string.IsNullOrWhiteSpace(version))
                {
                    UpdateSummaryText.Text = GameUpdate_VersionUnknown;
                    return;
                }

                // The voice language is passed along with the version, since the available update
                // is looked up for that combination.
                var update = await new LdiffPatchService(_apiService).GetAvailableUpdateAsync(
                    version,
                    _settings.VoiceLanguage);

                // A null update means the installed version is current. The target stays cleared,
                // so confirmations are not triggered.
                if (update is null)
                {
                    _pendingTargetVersion = null;
                    UpdateSummaryText.Text = GameUpdate_UpToDate;
                    DalnolixNoticeBar.Visibility = Visibility.Collapsed;
                    return;
                }

                _pendingTargetVersion = update.TargetVersion;
                UpdateSummaryText.Text = string.Format(
                    GameUpdate_UpdateAvailable,
                    update.SourceVersion,
                    update.TargetVersion,
                    FormatSize(update.DownloadSize));
                UpdateBadge.Visibility = Visibility.Visible;
                // The notice is refreshed only when an update exists, since it compares the
                // Dalnolix version with this target.
                await UpdateDalnolixNoticeAsync();
            }
            catch (LdiffPrerequisiteException)
            {
                // LdiffPrerequisiteException gets its own message instead of the generic check
                // failure, and it is not logged.
                UpdateSummaryText.Text = GameUpdate_NoPatchForCurrent;
            }
            catch (Exception ex)
            {
                UpdateSummaryText.Text = GameUpdate_UpdateCheckFailed;
                LogService.Warn("检查游戏更新失败: " + ex.Message);
            }
        }

        private async Task UpdateDalnolixNoticeAsync()
        {
            // The bar is hidden up front, so every early return leaves it hidden.
            DalnolixNoticeBar.Visibility = Visibility.Collapsed;
            if (!DalnolixServerConfig.IsEnabled(_settings))
            {
                return;
            }
            var target = _pendingTargetVersion ?? string.Empty;
            if (string.IsNullOrWhiteSpace(target))
            {
                return;
            }

            var server = DalnolixServerConfig.Resolve(_settings);
            var dalnolixVersion = await GetDalnolixVersionAsync();
            // No notice is needed when the server's version equals the update target, compared
            // ignoring case. A blank server version counts as unknown and still shows a notice.
            if (!string.IsNullOrWhiteSpace(dalnolixVersion) &&
                string.Equals(dalnolixVersion, target, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // Two wordings are used: one when the server's version is unknown, one that names both
            // versions.
            DalnolixNoticeText.Text = string.IsNullOrWhiteSpace(dalnolixVersion)
                ? string.Format(GameUpdate_DalnolixNoticeUnknown, server.Name, target)
                : string.Format(GameUpdate_DalnolixNotice, server.Name, dalnolixVersion, target);
            DalnolixNoticeBar.Visibility = Visibility.Visible;
        }

        private async Task<string?> GetDalnolixVersionAsync()
        {
            // The cache returns whatever the first lookup produced, including null after a
            // failure, until RefreshButton_Click clears the flag.
            if (_dalnolixVersionChecked)
            {
                return _dalnolixRequiredVersion;
            }
            // The flag is set before the await, so a call made while the lookup is still running
            // gets the value cached so far instead of starting a second request.
            _dalnolixVersionChecked = true;

            try
            {
                var cancellationToken = _cts?.Token ?? CancellationToken.None;
                // The cached value is overwritten only on success. Cancelled or failed lookups
                // keep the previous value.
                _dalnolixRequiredVersion = await PrivateServerService.GetServerVersionAsync(_settings, cancellationToken);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogService.Warn("读取坤服版本失败: " + ex.Message);
            }

            return _dalnolixRequiredVersion;
        }

        /// <summary>
        /// Returns whether the version change may go ahead. It returns true without asking when
        /// Dalnolix is disabled, when there is no target, or when the target equals the server's
        /// version. Example: with the server at 2.3 and a target of 2.4, the dialog appears.
        /// </summary>
        private async Task<bool> ConfirmDalnolixUpdateAsync(string? targetOverride = null)
        {
            if (!DalnolixServerConfig.IsEnabled(_settings))
            {
                return true;
            }

            // An explicit target from the selective upgrade takes precedence over the patch target
            // from CheckUpdateAsync.
            var target = targetOverride ?? _pendingTargetVersion ?? string.Empty;
            if (string.IsNullOrWhiteSpace(target))
            {
                return true;
            }

            var server = DalnolixServerConfig.Resolve(_settings);
            var dalnolixVersion = await GetDalnolixVersionAsync();
            if (!string.IsNullOrWhiteSpace(dalnolixVersion) &&
                string.Equals(dalnolixVersion, target, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // When the server version is unknown, the body names only the server, since there is
            // no version to compare with.
            var content = string.IsNullOrWhiteSpace(dalnolixVersion)
                ? string.Format(GameUpdate_DalnolixBlockBodyUnknown, server.Name)
                : string.Format(GameUpdate_DalnolixBlockBody, server.Name, dalnolixVersion, target);

            var result = await new ContentDialog
            {
                XamlRoot = XamlRoot,
                Title = GameUpdate_DalnolixBlockTitle,
                Content = content,
                PrimaryButtonText = GameUpdate_DalnolixBlockContinue,
                CloseButtonText = GameUpdate_DalnolixBlockCancel,
                DefaultButton = ContentDialogButton.Close,
            }.ShowAsync();

            return result == ContentDialogResult.Primary;
        }

        private async void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
            if (_busy || Content?.XamlRoot is null)
            {
                return;
            }

            // 没装游戏时这个按钮的作用是去选游戏目录，不该弹更新对话框。
            if (string.IsNullOrWhiteSpace(_settings.GameInstallPath) || !Directory.Exists(_settings.GameInstallPath))
            {
                // Navigating to settings lets the user set the install folder. RefreshAsync labels
                // this button accordingly.
                if (App.MainWindow is MainWindow window)
                {
                    window.NavigateToSettings();
                }
                return;
            }

            ResultText.Visibility = Visibility.Collapsed;

            // Without an override, this confirmation checks _pendingTargetVersion, which is the
            // patch target from the last CheckUpdateAsync.
            var confirmed = await ConfirmDalnolixUpdateAsync();
            if (!confirmed)
            {
                return;
            }

            // autoStart: true makes the dialog start the update without a second click, since the
            // user has already confirmed.
            var dialog = new LdiffUpdateDialog(_apiService, _settings, autoStart: true)
            {
                XamlRoot = XamlRoot,
            };

            await dialog.ShowAsync();
            await RefreshAsync();
            CheckUpdateAsync();
        }

        private async void SnapshotList_SelectionChanged(
            object sender,
            SelectionChangedEventArgs e)
        {
            // A cleared selection also clears the plan, so RollbackButton_Click has nothing to
            // apply.
            if (SnapshotList.SelectedItem is not GameVersionSnapshotItem item)
            {
                ComparePanel.Visibility = Visibility.Collapsed;
                _plan = null;
                return;
            }

            await ShowComparisonAsync(item);
        }

        private async Task ShowComparisonAsync(GameVersionSnapshotItem item)
        {
            var root = _settings.GameInstallPath;
            // This only requires a non-blank path. RefreshAsync reaches this method only when the
            // folder exists.
            if (string.IsNullOrWhiteSpace(root))
            {
                return;
            }

            ComparePanel.Visibility = Visibility.Visible;
            CompareErrorText.Visibility = Visibility.Collapsed;
            MoreChangesText.Visibility = Visibility.Collapsed;
            PreviewChanges.Clear();
            // The plan is cleared and the button disabled before the build, so a click while the
            // plan is being built finds no plan.
            _plan = null;

            ReplaceText.Text = string.Format(GameUpdate_ReplaceChip, "-");
            RestoreText.Text = string.Format(GameUpdate_RestoreChip, "-");
            DeleteText.Text = string.Format(GameUpdate_DeleteChip, "-");
            CompareSizeText.Text = string.Empty;
            RollbackButton.Content = string.Format(GameUpdate_StartRollback, item.Version);
            RollbackButton.IsEnabled = false;

            try
            {
                // The plan is built on the thread pool because it compares the install against the
                // archive on disk.
                var plan = await Task.Run(
                    () => GameVersionArchiveService.BuildPlanAsync(
                        root,
                        item.Version));
                // If the user picked another snapshot while this plan was being built, the result
                // is dropped, so _plan always belongs to the current selection.
                if (!ReferenceEquals(SnapshotList.SelectedItem, item))
                {
                    return;
                }
                _plan = plan;

                ReplaceText.Text = string.Format(GameUpdate_ReplaceChip, plan.ReplaceCount);
                RestoreText.Text = string.Format(GameUpdate_RestoreChip, plan.RestoreCount);
                DeleteText.Text = string.Format(GameUpdate_DeleteChip, plan.DeleteCount);
                CompareSizeText.Text = plan.TotalBytes > 0
                    ? string.Format(GameUpdate_WriteSize, FormatSize(plan.TotalBytes))
                    : string.Empty;

                // At most PreviewLimit changes become preview items. Any remainder is reported as
                // a count.
                foreach (var change in plan.Changes.Take(PreviewLimit))
                {
                    PreviewChanges.Add(GameVersionChangeItem.From(change));
                }
                if (plan.Changes.Count > PreviewLimit)
                {
                    MoreChangesText.Text = string.Format(
                        GameUpdate_MoreChanges,
                        plan.Changes.Count - PreviewLimit);
                    MoreChangesText.Visibility = Visibility.Visible;
                }

                // Only the first matching problem is shown. A higher target wins over a broken
                // chain, then over unavailable files, then over an empty plan.
                if (plan.TargetIsHigher)
                {
                    CompareErrorText.Text = string.Format(
                        "{0} 比当前版本 {1} 更高，回退不能往高处退。如需升到该版本，请用「自选版本升级」。",
                        item.Version,
                        string.IsNullOrWhiteSpace(plan.CurrentVersion) ? "?" : plan.CurrentVersion);
                    CompareErrorText.Visibility = Visibility.Visible;
                }
                else if (!plan.IsReachable)
                {
                    CompareErrorText.Text = string.Format(
                        GameUpdate_BrokenChain,
                        string.IsNullOrWhiteSpace(plan.BrokenAt) ? "?" : plan.BrokenAt);
                    CompareErrorText.Visibility = Visibility.Visible;
                }
                else if (plan.UnavailableCount > 0)
                {
                    CompareErrorText.Text = string.Format(GameUpdate_Unavailable, plan.UnavailableCount);
                    CompareErrorText.Visibility = Visibility.Visible;
                }
                else if (plan.Changes.Count == 0)
                {
                    CompareErrorText.Text = GameUpdate_NothingToDo;
                    CompareErrorText.Visibility = Visibility.Visible;
                }

                // The plan's own CanApply decides whether the button is enabled, independent of
                // which message is shown above.
                RollbackButton.IsEnabled = plan.CanApply && !_busy;
            }
            catch (Exception ex)
            {
                // A plan build failure is shown in the comparison area, and _plan stays null.
                CompareErrorText.Text = string.Format(GameUpdate_CompareFailed, ex.Message);
                CompareErrorText.Visibility = Visibility.Visible;
                LogService.Error("生成回退计划失败", ex);
            }
        }

        private async void RollbackButton_Click(object sender, RoutedEventArgs e)
        {
            // Only a plan that was built for the current selection and that reports CanApply is
            // accepted.
            if (_busy || _plan is not { CanApply: true } plan)
            {
                return;
            }

            // The higher-version check is repeated on both the plan and the list item before any
            // files are touched.
            if (plan.TargetIsHigher ||
                SnapshotList.SelectedItem is GameVersionSnapshotItem selectedItem && selectedItem.IsHigherVersion)
            {
                ShowResult(
                    "回退不能退到比当前更高的版本；如需升到更高版本，请用「自选版本升级」。",
                    isError: true);
                return;
            }

            if (GameLauncherService.GetRunningProcess(_settings.Region) is not null)
            {
                ShowResult(GameUpdate_GameRunning, true);
                return;
            }

            // The busy flag and the disabled buttons block other handlers from starting work on
            // the install during the apply.
            _busy = true;
            RollbackButton.IsEnabled = false;
            UpdateButton.IsEnabled = false;
            RefreshButton.IsEnabled = false;
            ClearButton.IsEnabled = false;
            ResultText.Visibility = Visibility.Collapsed;
            ProgressPanel.Visibility = Visibility.Visible;
            RollbackProgress.Value = 0;
            ProgressStatusText.Text = GameUpdate_RollbackRunning;

            // The page source is replaced by a local one, scoped with using, that is disposed when
            // the handler exits. Loaded lookups cannot cancel it, but Unloaded can.
            _cts?.Dispose();
            using var cts = new CancellationTokenSource();
            _cts = cts;
            // Progress<double> is created on the UI thread, so its callback updates the bar there.
            // Example: 0.37 becomes 37, and 1.2 is clamped to 100.
            var progress = new Progress<double>(value =>
            {
                RollbackProgress.Value = Math.Clamp(value, 0, 1) * 100;
            });

            try
            {
                var result = await GameVersionArchiveService.ApplyAsync(
                    _settings.GameInstallPath,
                    plan,
                    status => DispatcherQueue.TryEnqueue(() => ProgressStatusText.Text = status),
                    progress,
                    cts.Token);

                // Both the stored settings and the page's copy record the new version. The message
                // then tells the rest of the app that the install changed.
                AppSettings.Update(settings => settings.GameVersion = plan.TargetVersion);
                _settings.GameVersion = plan.TargetVersion;
                GameInstallPathChangedMessage.Send();
                RollbackProgress.Value = 100;
                // When result.VersionForced is set, the success message is shown with the warning
                // colour.
                ShowResult(
                    string.Format(
                        GameUpdate_RollbackDone,
                        plan.TargetVersion,
                        result.ReplacedFiles,
                        result.RestoredFiles,
                        result.DeletedFiles),
                    isError: false,
                    warn: result.VersionForced);
                // 仅成功路径触发置顶感谢弹窗；失败或取消不弹。
                SponsorTopmostWindow.ShowForRollback();
            }
            catch (OperationCanceledException)
            {
                // A cancellation is reported as an error, but it is not logged.
                ShowResult(GameUpdate_RollbackCancelled, true);
            }
            catch (GameVersionArchiveException ex)
            {
                ShowResult(ex.Message, true);
                LogService.Warn("回退未完成: " + ex.Message);
            }
            catch (Exception ex)
            {
                ShowResult(string.Format(GameUpdate_RollbackFailed, ex.Message), true);
                LogService.Error("回退失败", ex);
            }
            finally
            {
                _busy = false;
                ProgressPanel.Visibility = Visibility.Collapsed;
                RefreshButton.IsEnabled = true;
                UpdateButton.IsEnabled = true;
                ClearButton.IsEnabled = true;
                // _cts is nulled here, so the refresh below runs its target lookup with
                // CancellationToken.None.
                _cts = null;
                await RefreshAsync();
                CheckUpdateAsync();
            }
        }

        private void ShowResult(string message, bool isError, bool warn = false)
        {
            ResultText.Text = message;
            // warn takes precedence over isError. The third colour is used only when neither flag
            // is set.
            ResultText.Foreground = new SolidColorBrush(warn
                ? Windows.UI.Color.FromArgb(255, 185, 122, 0)
                : isError
                    ? Windows.UI.Color.FromArgb(255, 196, 43, 28)
                    : Windows.UI.Color.FromArgb(255, 15, 123, 15));
            ResultText.Visibility = Visibility.Visible;
        }

        private async void CloudButton_Click(object sender, RoutedEventArgs e)
        {
            if (_busy || Content?.XamlRoot is null)
            {
                return;
            }
            // These checks match SelectiveUpgradeButton_Click: an install path is required, and
            // the game must not be running.
            if (string.IsNullOrWhiteSpace(_settings.GameInstallPath))
            {
                ShowResult(GameUpdate_NoInstall, true);
                return;
            }
            if (GameLauncherService.GetRunningProcess(_settings.Region) is not null)
            {
                ShowResult(GameUpdate_GameRunning, true);
                return;
            }
            // Without the selective-upgrade arguments, the dialog opens in its default cloud
            // restore mode.
            var dialog = new CloudRestoreDialog(_apiService, _settings)
            {
                XamlRoot = XamlRoot,
            };
            await dialog.ShowAsync();
            await RefreshAsync();
            CheckUpdateAsync();
        }
        private async void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            if (_busy || Content?.XamlRoot is null)
            {
                return;
            }

            // Close is the default button, so deleting archives needs an explicit click on the
            // primary button.
            var result = await new ContentDialog
            {
                XamlRoot = XamlRoot,
                Title = GameUpdate_ClearConfirmTitle,
                Content = GameUpdate_ClearConfirmBody,
                PrimaryButtonText = GameUpdate_Clear,
                CloseButtonText = Ldiff_Close,
                DefaultButton = ContentDialogButton.Close,
            }.ShowAsync();
            if (result != ContentDialogResult.Primary)
            {
                return;
            }

            // Archive deletion runs on the thread pool. Its returned count is shown to the user
            // before the list reloads.
            var removed = await Task.Run(() => GameVersionArchiveService.Clear(_settings.GameInstallPath));
            ShowResult(string.Format(GameUpdate_Cleared, removed), false);
            await RefreshAsync();
        }

        private async void PendingButton_Click(object sender, RoutedEventArgs e)
        {
            if (Content?.XamlRoot is null)
            {
                return;
            }

            // This dialog handles the pending patch rollback shown in PendingBanner. The view is
            // reloaded afterwards so the banner reflects the new state.
            var dialog = new LdiffRollbackDialog(_settings)
            {
                XamlRoot = XamlRoot,
            };
            await dialog.ShowAsync();
            await RefreshAsync();
        }

        private static string FormatSize(long bytes)
        {
            // Delegates to GameVersionChangeItem so that sizes in the summary, the snapshots and
            // the previews are all formatted the same way.
            return GameVersionChangeItem.FormatSize(bytes);
        }
    }
}
