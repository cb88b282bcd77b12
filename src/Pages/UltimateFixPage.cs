/*
 * A WinUI page that drives a scan-then-repair cycle through UltimateFixService. On first load it
 * scans and shows the findings grouped by scope. It then applies the automatic fixes and asks, one
 * dialog at a time, about fixes that need consent or restart the launcher. Finally it rescans and
 * carries each earlier outcome onto the fresh results. Every fix is recorded in an
 * UltimateFixSession, which stores the before and after reports and the backups that Undo
 * restores. The shared _busy flag, set through SetBusy, keeps a run and an undo from overlapping,
 * and Render rebuilds the whole result list from _findings after each step.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using RalmeMex.Models.Config;
using RalmeMex.Models.Helper;
using RalmeMex.Models.Service;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WindowsDataPackage = Windows.ApplicationModel.DataTransfer.DataPackage;
using WindowsClipboard = Windows.ApplicationModel.DataTransfer.Clipboard;

namespace RalmeMex.Pages
{
    // 终极修复：先排查 C 盘系统环境、启动器所在盘和游戏目录（含 MOD 加载）。
    // 需要修的小问题先备份再直接修，可以撤销最近一次修复；
    // 需要确认或会重启启动器的修复，会先逐项询问。
    public sealed class UltimateFixPage : Page
    {
        /// <summary>
        /// Shared by every row: the status dot takes its colour from the finding's level, and the
        /// outcome line takes its colour from the fix status.
        /// </summary>
        private static readonly SolidColorBrush PassBrush = new(Windows.UI.Color.FromArgb(255, 0x0F, 0x7B, 0x0F));
        private static readonly SolidColorBrush WarnBrush = new(Windows.UI.Color.FromArgb(255, 0xB9, 0x7A, 0x00));
        private static readonly SolidColorBrush FailBrush = new(Windows.UI.Color.FromArgb(255, 0xC4, 0x2B, 0x1C));
        private static readonly SolidColorBrush InfoBrush = new(Windows.UI.Color.FromArgb(255, 0x00, 0x78, 0xD4));

        /// <summary>
        /// The whole layout is built in code; these controls are kept as fields so that RunAsync,
        /// SetBusy and Render can update them.
        /// </summary>
        private readonly StackPanel _results;
        private readonly TextBlock _status;
        private readonly TextBlock _summary;
        private readonly ProgressBar _bar;
        private readonly Button _rescan;
        private readonly Button _undo;
        private readonly Button _openBackup;
        private readonly Button _copy;

        /// <summary>
        /// Loaded in the constructor, replaced by a navigation parameter when one is an
        /// AppSettings, and re-read from disk after an undo.
        /// </summary>
        private AppSettings _settings;
        /// <summary>
        /// The one list that Render and CopyReport read. It is replaced as a whole, never edited in
        /// place, and starts empty so rendering and copying work before any scan.
        /// </summary>
        private List<UltimateFinding> _findings;
        /// <summary>
        /// Stays null until a run finds something to fix while the game is closed. Each run resets
        /// it first, so Undo and OpenBackup then fall back to the latest session on disk.
        /// </summary>
        private UltimateFixSession _session;
        private CancellationTokenSource _cts;
        /// <summary>
        /// _busy blocks a second RunAsync or UndoAsync while one is active. _started makes the
        /// automatic scan happen only on the first Loaded.
        /// </summary>
        private bool _busy;
        private bool _started;

        public UltimateFixPage()
        {
            _results = new StackPanel { Spacing = 14 };
            _status = new TextBlock { TextWrapping = TextWrapping.Wrap, FontSize = 13 };
            _summary = new TextBlock { TextWrapping = TextWrapping.Wrap, FontSize = 13, Opacity = 0.8 };
            _bar = new ProgressBar { IsIndeterminate = true, Visibility = Visibility.Collapsed };

            _rescan = new Button { Content = "重新排查并修复" };
            _undo = new Button { Content = "撤销最近一次修复" };
            _openBackup = new Button { Content = "打开备份目录" };
            _copy = new Button { Content = "复制报告" };
            // RunAsync catches its own exceptions, so these async lambdas never let an error
            // escape the click handler.
            _rescan.Click += async (_, _) => await RunAsync(fix: true);
            _undo.Click += async (_, _) => await UndoAsync();
            _openBackup.Click += (_, _) => OpenBackup();
            _copy.Click += (_, _) => CopyReport();

            // Loading here gives the page usable settings even when navigation passes no
            // parameter.
            _settings = AppSettings.Load();
            _findings = [];

            Content = new ScrollViewer
            {
                Content = new StackPanel
                {
                    Margin = new Thickness(32, 24, 32, 32),
                    MaxWidth = 980,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Spacing = 12,
                    Children =
                    {
                        new TextBlock { Text = "终极修复", FontSize = 28, FontWeight = Microsoft.UI.Text.FontWeights.SemiBold },
                        new TextBlock
                        {
                            Text = "一次排查 C 盘系统环境、启动器所在盘和游戏目录（含 MOD 加载）。小问题先备份再直接修；会改系统文件、降低安全防护或需要重启的修复，会逐项再问你。不会删除游戏文件和存档。",
                            TextWrapping = TextWrapping.Wrap,
                            Opacity = 0.75,
                            FontSize = 13,
                        },
                        new StackPanel
                        {
                            Orientation = Orientation.Horizontal,
                            Spacing = 8,
                            Children = { _rescan, _undo, _openBackup, _copy },
                        },
                        _bar,
                        _status,
                        _summary,
                        _results,
                    },
                },
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            };

            // Loaded can fire again when the page is re-attached to the tree; the _started check
            // keeps that from starting a second automatic repair pass.
            Loaded += async (_, _) =>
            {
                if (_started) return;
                _started = true;
                await RunAsync(fix: true);
            };
            // Cancelling makes the next ThrowIfCancellationRequested, or any service call that
            // watches the token, throw OperationCanceledException; RunAsync reports that as
            // aborted.
            Unloaded += (_, _) => _cts?.Cancel();
        }

        protected override void OnNavigatedTo(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Only an AppSettings parameter counts; any other parameter keeps the settings loaded
            // in the constructor.
            if (e.Parameter is AppSettings s) _settings = s;
        }

        // ------------------------------------------------------------------
        // 主流程：扫描 → 自动修 → 逐项确认 → 复检
        // ------------------------------------------------------------------

        private async Task RunAsync(bool fix)
        {
            // A click during a run is ignored without any message.
            if (_busy) return;
            SetBusy(true);

            // The previous source is disposed before it is replaced, and the new token is shared
            // by every scan and fix in this run.
            _cts?.Dispose();
            _cts = new CancellationTokenSource();
            var ct = _cts.Token;
            // Progress<T> captures the UI synchronization context when it is created here, so the
            // scanner's reports can set _status.Text directly.
            var progress = new Progress<string>(s => _status.Text = s);

            try
            {
                // Resetting first means a report-only run or an early return leaves no stale
                // session for Undo to pick up.
                _session = null;
                _findings = await UltimateFixService.ScanAsync(_settings, progress, ct);
                Render();
                // fix: false is the path UndoAsync uses to show the state after restoring without
                // applying any fixes again.
                if (!fix)
                {
                    _status.Text = "排查完成。";
                    return;
                }

                var todo = _findings.Where(f => f.NeedsFix).ToList();
                if (todo.Count == 0)
                {
                    _status.Text = "排查完成，没有发现需要修复的问题。";
                    return;
                }

                // The check comes after the scan so findings are still shown. Because no session
                // is created here, nothing is backed up or undoable.
                if (UltimateFixService.GameRunning(_settings))
                {
                    _status.Text = "游戏正在运行：本次只报告，不做任何修复。请关闭游戏后点「重新排查并修复」。";
                    return;
                }

                // report-before is built with a null session, so it captures the state before any
                // change is made.
                _session = UltimateFixSession.Create();
                _session.SaveText("report-before.txt", UltimateFixService.BuildReport(_findings, null));

                // The first pass covers only Auto items that don't restart the launcher. An Auto
                // item with RestartsLauncher set waits for the confirmation loop below.
                foreach (var f in todo.Where(f => f.Policy == UltimateFixPolicy.Auto && !f.RestartsLauncher))
                {
                    ct.ThrowIfCancellationRequested();
                    _status.Text = $"正在修复：{f.Title}…";
                    await UltimateFixService.FixAsync(f, _session, _settings, ct);
                    Render();
                }

                // 需要确认或会重启启动器的项，放到后面逐个问。
                foreach (var f in todo.Where(f => f.Policy == UltimateFixPolicy.Ask || f.RestartsLauncher).OrderBy(f => f.RestartsLauncher ? 1 : 0))
                {
                    // The OrderBy above is stable and puts items that restart the launcher last,
                    // so every other question is answered before a restart can tear the page down.
                    ct.ThrowIfCancellationRequested();
                    // AskAsync returns false when the page has no XamlRoot, so a detached page
                    // marks every remaining item as skipped.
                    if (!await AskAsync(f))
                    {
                        f.Status = UltimateFixStatus.Skipped;
                        f.Result = "你选择了跳过。";
                        Render();
                        continue;
                    }

                    // report.txt is written before a restart as well as at the end, so it exists
                    // even if the page never reaches the rescan.
                    if (f.RestartsLauncher)
                    {
                        // 同意重启意味着本页会被重建，先把报告写完。
                        _session.SaveText("report.txt", UltimateFixService.BuildReport(_findings, _session));
                    }

                    _status.Text = $"正在修复：{f.Title}…";
                    await UltimateFixService.FixAsync(f, _session, _settings, ct);
                    Render();
                }

                _status.Text = "修复完成，正在复检…";
                // Status None means the item was never touched. ToDictionary requires distinct Ids
                // among the handled items, and ordinal comparison makes Ids case-sensitive.
                var handled = _findings.Where(f => f.Status != UltimateFixStatus.None).ToDictionary(f => f.Id, StringComparer.Ordinal);

                // The rescan reflects the current state, then the earlier Status and Result are
                // copied onto any new finding with the same Id.
                var after = await UltimateFixService.ScanAsync(_settings, progress, ct);
                foreach (var f in after)
                    if (handled.TryGetValue(f.Id, out var done))
                    {
                        f.Status = done.Status;
                        f.Result = done.Result;
                    }
                // An item that was handled but no longer appears in the rescan is appended, so its
                // outcome stays visible. For example, if three items were handled and the rescan
                // reports two of them, the third is added back.
                foreach (var done in handled.Values.Where(h => after.All(a => a.Id != h.Id)))
                    after.Add(done);

                _findings = after;
                _session.SaveText("report.txt", UltimateFixService.BuildReport(_findings, _session));

                // The totals come from the handled items only, not from the rescan.
                var fixed_ = handled.Values.Count(f => f.Status == UltimateFixStatus.Fixed);
                var failed = handled.Values.Count(f => f.Status == UltimateFixStatus.Failed);
                var skipped = handled.Values.Count(f => f.Status == UltimateFixStatus.Skipped);
                _status.Text = $"完成：修复 {fixed_} 项，失败 {failed} 项，跳过 {skipped} 项。备份在 {_session.BackupDir}";
            }
            catch (OperationCanceledException)
            {
                _status.Text = "已中止。";
            }
            catch (Exception ex)
            {
                LogService.Error("终极修复异常", ex);
                _status.Text = $"终极修复中断：{ex.Message}";
            }
            finally
            {
                // This also runs after the early returns inside try, so the buttons are re-enabled
                // and the list is redrawn in every case.
                SetBusy(false);
                Render();
            }
        }

        private async Task<bool> AskAsync(UltimateFinding f)
        {
            // Without a XamlRoot the dialog can't be shown, so the item is treated as declined.
            if (XamlRoot is null) return false;
            var body = new TextBlock
            {
                TextWrapping = TextWrapping.Wrap,
                Text = $"{f.Detail}\n\n这次修复会：{f.AskReason}",
            };
            var host = new ScrollViewer { Content = body };
            // The default button is Close, so pressing Enter skips a fix rather than applying it.
            var dialog = new ContentDialog
            {
                XamlRoot = XamlRoot,
                Title = $"是否修复：{f.Title}？",
                Content = host,
                PrimaryButtonText = "修复",
                CloseButtonText = "跳过",
                DefaultButton = ContentDialogButton.Close,
            };
            DialogPresentation.Configure(dialog, host, preferredWidth: 480, preferredHeight: 360);
            // Only the primary button counts as consent; Escape and Close both return false.
            return await dialog.ShowAsync() == ContentDialogResult.Primary;
        }

        private async Task UndoAsync()
        {
            if (XamlRoot is null || _busy) return;
            // The in-memory session from this page's last run wins; otherwise the latest session
            // recorded on disk is used.
            var target = _session ?? UltimateFixSession.Latest();
            if (target is null)
            {
                _status.Text = "没有可以撤销的终极修复记录。";
                return;
            }

            var body = new TextBlock
            {
                TextWrapping = TextWrapping.Wrap,
                Text = $"将按记录还原 {target.BackupDir} 里备份的文件、注册表和目录权限。\nDNS 刷新、系统对时、补回的缺失文件和 MOD 拍平不会被还原（报告里有说明）。",
            };
            var host = new ScrollViewer { Content = body };
            var dialog = new ContentDialog
            {
                XamlRoot = XamlRoot,
                Title = "撤销最近一次终极修复？",
                Content = host,
                PrimaryButtonText = "撤销",
                CloseButtonText = "取消",
                DefaultButton = ContentDialogButton.Close,
            };
            DialogPresentation.Configure(dialog, host, preferredWidth: 480, preferredHeight: 300);
            // Cancelling leaves everything unchanged and doesn't rescan.
            if (await dialog.ShowAsync() != ContentDialogResult.Primary) return;

            SetBusy(true);
            _status.Text = "正在撤销…";
            // Undo runs on the thread pool while SetBusy keeps the other actions disabled, and it
            // returns the lines shown in the next dialog.
            var lines = await Task.Run(target.Undo);
            SetBusy(false);

            var panel = new ScrollViewer { Content = new TextBlock { TextWrapping = TextWrapping.Wrap, Text = string.Join("\n", lines) } };
            var done = new ContentDialog
            {
                XamlRoot = XamlRoot,
                Title = "撤销完成",
                Content = panel,
                CloseButtonText = "好的",
            };
            DialogPresentation.Configure(done, panel, preferredWidth: 520, preferredHeight: 400);
            await done.ShowAsync();

            // The session is cleared and the settings are re-read from disk, then a report-only
            // scan shows the restored state.
            _session = null;
            _settings = AppSettings.Load();
            await RunAsync(fix: false);
        }

        private void OpenBackup()
        {
            // The folder falls back from the current session, to the latest session, to the root
            // directory. CreateDirectory makes sure Explorer opens a folder that exists.
            var dir = _session?.BackupDir ?? UltimateFixSession.Latest()?.BackupDir ?? UltimateFixSession.RootDir;
            try
            {
                Directory.CreateDirectory(dir);
                // The path is quoted so folders with spaces reach Explorer as a single argument.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("explorer.exe", $"\"{dir}\"") { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                _status.Text = $"打不开备份目录：{ex.Message}";
            }
        }

        private void CopyReport()
        {
            // The report reflects whatever is currently in _findings and _session, so copying
            // before any fix gives a scan-only report.
            var package = new WindowsDataPackage();
            package.SetText(UltimateFixService.BuildReport(_findings, _session));
            WindowsClipboard.SetContent(package);
            _status.Text = "报告已复制到剪贴板。";
        }

        // ------------------------------------------------------------------
        // 界面
        // ------------------------------------------------------------------

        private void SetBusy(bool busy)
        {
            // _openBackup is left enabled, so the backup folder can be opened during a run.
            _busy = busy;
            _bar.Visibility = busy ? Visibility.Visible : Visibility.Collapsed;
            _rescan.IsEnabled = !busy;
            _undo.IsEnabled = !busy;
            _copy.IsEnabled = !busy;
        }

        private void Render()
        {
            // Every call discards and rebuilds all cards instead of updating rows.
            _results.Children.Clear();

            var pass = _findings.Count(f => f.Level == DiagnosticLevel.Pass);
            var warn = _findings.Count(f => f.Level == DiagnosticLevel.Warn);
            var fail = _findings.Count(f => f.Level == DiagnosticLevel.Fail);
            // Info items count toward the total but are not listed. For example, 10 findings with
            // 6 Pass, 2 Warn, 1 Fail and 1 Info give "共 10 项：通过 6，注意 2，失败 1。".
            _summary.Text = _findings.Count == 0 ? string.Empty : $"共 {_findings.Count} 项：通过 {pass}，注意 {warn}，失败 {fail}。";

            // There is one card per Scope, ordered by the Scope value.
            foreach (var group in _findings.GroupBy(f => f.Scope).OrderBy(g => g.Key))
            {
                var panel = new StackPanel { Spacing = 8 };
                panel.Children.Add(new TextBlock { Text = UltimateFixService.ScopeName(group.Key), FontSize = 16, FontWeight = Microsoft.UI.Text.FontWeights.SemiBold });
                // Within a card the order is Fail, Warn, Info, then Pass and any other level; the
                // stable sort keeps scan order within each level.
                foreach (var finding in group.OrderBy(f => f.Level switch { DiagnosticLevel.Fail => 0, DiagnosticLevel.Warn => 1, DiagnosticLevel.Info => 2, _ => 3 }))
                    panel.Children.Add(BuildRow(finding));

                _results.Children.Add(new Border
                {
                    Padding = new Thickness(16),
                    CornerRadius = new CornerRadius(8),
                    BorderThickness = new Thickness(1),
                    Background = Resource("CardBackgroundFillColorDefaultBrush"),
                    BorderBrush = Resource("CardStrokeColorDefaultBrush"),
                    Child = panel,
                });
            }
        }

        /// <summary>
        /// The row is a two-column grid: a fixed-size coloured dot beside a text stack that takes
        /// the remaining width.
        /// </summary>
        private static UIElement BuildRow(UltimateFinding f)
        {
            var dot = new Border
            {
                Width = 10,
                Height = 10,
                CornerRadius = new CornerRadius(5),
                Margin = new Thickness(0, 5, 0, 0),
                VerticalAlignment = VerticalAlignment.Top,
                Background = f.Level switch
                {
                    DiagnosticLevel.Pass => PassBrush,
                    DiagnosticLevel.Warn => WarnBrush,
                    DiagnosticLevel.Fail => FailBrush,
                    _ => InfoBrush,
                },
            };

            var text = new StackPanel { Spacing = 2 };
            // The hint appears only while the item still needs fixing and hasn't been handled. The
            // same Ask-or-restart test that RunAsync uses picks between "will ask" and
            // "automatic".
            var tag = f.NeedsFix && f.Status == UltimateFixStatus.None
                ? f.Policy == UltimateFixPolicy.Ask || f.RestartsLauncher ? "  · 修复前会再问你" : "  · 可自动修复"
                : string.Empty;
            text.Children.Add(new TextBlock { Text = f.Title + tag, FontWeight = Microsoft.UI.Text.FontWeights.SemiBold, TextWrapping = TextWrapping.Wrap });
            text.Children.Add(new TextBlock { Text = f.Detail, Opacity = 0.75, FontSize = 12, TextWrapping = TextWrapping.Wrap });
            if (f.Status != UltimateFixStatus.None)
            {
                text.Children.Add(new TextBlock
                {
                    Text = $"{UltimateFixService.StatusName(f.Status)}：{f.Result}",
                    FontSize = 12,
                    TextWrapping = TextWrapping.Wrap,
                    Foreground = f.Status switch
                    {
                        UltimateFixStatus.Fixed => PassBrush,
                        UltimateFixStatus.Failed => FailBrush,
                        _ => WarnBrush,
                    },
                });
            }

            var grid = new Grid { ColumnSpacing = 10 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Grid.SetColumn(text, 1);
            grid.Children.Add(dot);
            grid.Children.Add(text);
            return grid;
        }

        /// <summary>
        /// The result is null when the key is missing or the resource isn't a Brush, which leaves
        /// the card without that background or border colour.
        /// </summary>
        private static Brush Resource(string key)
            => Application.Current.Resources.TryGetValue(key, out var v) ? v as Brush : null;
    }
}
