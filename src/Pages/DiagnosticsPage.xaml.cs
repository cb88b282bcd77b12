/*
 * Runs the self-check page. On first load it lays out one placeholder row per check from
 * SystemDiagnosticService.Skeleton, sorted into four grouped lists. It then runs a scan that
 * streams each finished DiagnosticItem back onto the UI thread and into its row by Id. Fixes, for
 * one row or for every fixable warning and failure, go through SystemDiagnosticService.FixAsync
 * one at a time, and the page then rescans while keeping the per-row fix messages. A single _busy
 * flag gates scans and fixes and disables the buttons meanwhile; unloading the page cancels the
 * current token.
 */
using System.Collections.ObjectModel;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages;

public sealed partial class DiagnosticsPage : Page
{
    /// <summary>
    /// Token source for the latest scan; fixes reuse its token, so unloading cancels them too, and
    /// once it is cleared they run with no token.
    /// </summary>
    private CancellationTokenSource? _cts;
    private bool _busy;

    private readonly ObservableCollection<DiagnosticRow> _network = [];
    private readonly ObservableCollection<DiagnosticRow> _security = [];
    private readonly ObservableCollection<DiagnosticRow> _files = [];
    private readonly ObservableCollection<DiagnosticRow> _system = [];
    /// <summary>
    /// Maps each check Id to its row across all four lists; scan results and fix-all find rows
    /// through it, and a non-empty index means the rows are already built.
    /// </summary>
    private readonly Dictionary<string, DiagnosticRow> _index = new(StringComparer.Ordinal);
    /// <summary>
    /// Default settings, used when navigation passes no AppSettings instance.
    /// </summary>
    private AppSettings _settings = AppSettings.Load();

    public DiagnosticsPage()
    {
        InitializeComponent();

        NetworkList.ItemsSource = _network;
        SecurityList.ItemsSource = _security;
        FileList.ItemsSource = _files;
        SystemList.ItemsSource = _system;

        Loaded += DiagnosticsPage_Loaded;
        Unloaded += DiagnosticsPage_Unloaded;
    }

    protected override void OnNavigatedTo(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // When the navigation parameter is an AppSettings, it replaces the defaults used by scans
        // and fixes.
        if (e.Parameter is AppSettings settings)
        {
            _settings = settings;
        }
    }

    private async void DiagnosticsPage_Loaded(object sender, RoutedEventArgs e)
    {
        BuildRows();
        SizeChanged += DiagnosticsPage_SizeChanged;
        // The lists may have no width yet when Loaded fires, so widths are synced again at low
        // priority and once more after the scan.
        DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, SyncRowWidths);
        await ScanAsync();
        SyncRowWidths();
    }

    private void DiagnosticsPage_SizeChanged(object sender, SizeChangedEventArgs e) => SyncRowWidths();

    private void SyncRowWidths()
    {
        ApplyWidth(_network, NetworkList);
        ApplyWidth(_security, SecurityList);
        ApplyWidth(_files, FileList);
        ApplyWidth(_system, SystemList);
    }

    private static void ApplyWidth(IEnumerable<DiagnosticRow> rows, FrameworkElement list)
    {
        var width = list.ActualWidth;
        // A list that has not been laid out reports zero width; its rows keep their old width
        // until a later sync.
        if (width <= 0) return;

        // Each row gets the list width minus 8, with a floor of 240: a 600-wide list gives 592,
        // and a 200-wide list gives 240.
        var rowWidth = Math.Max(240, width - 8);
        foreach (var row in rows)
        {
            row.RowWidth = rowWidth;
        }
    }

    private void DiagnosticsPage_Unloaded(object sender, RoutedEventArgs e)
    {
        SizeChanged -= DiagnosticsPage_SizeChanged;
        _cts?.Cancel();
        _cts?.Dispose();
        _cts = null;
    }

    private void BuildRows()
    {
        // Rows are built once per page instance; later scans reuse them through ResetRows.
        if (_index.Count > 0) return;

        _network.Clear();
        _security.Clear();
        _files.Clear();
        _system.Clear();

        foreach (var seed in SystemDiagnosticService.Skeleton())
        {
            var row = new DiagnosticRow(new DiagnosticItem
            {
                Id = seed.Id,
                Group = seed.Group,
                Title = seed.Title,
                Level = DiagnosticLevel.Info,
                Detail = Lang.Diag_Scanning
            });
            _index[seed.Id] = row;
            switch (seed.Group)
            {
                case DiagnosticGroup.Network: _network.Add(row); break;
                case DiagnosticGroup.Security: _security.Add(row); break;
                case DiagnosticGroup.Files: _files.Add(row); break;
                default: _system.Add(row); break;
            }
        }
    }

    /// <summary>
    /// Puts every row back to an Info placeholder before a scan; a row whose result never arrives
    /// stays Info and is counted that way in the summary.
    /// </summary>
    private void ResetRows(bool preserveFixResults = false)
    {
        foreach (var row in _index.Values)
        {
            row.IsFixing = false;
            if (!preserveFixResults) row.ClearFixResult();
            row.Update(new DiagnosticItem
            {
                Id = row.Item.Id,
                Group = row.Item.Group,
                Title = row.Item.Title,
                Level = DiagnosticLevel.Info,
                Detail = Lang.Diag_Scanning
            });
        }
    }

    private async Task ScanAsync(bool preserveFixResults = false)
    {
        // Returns at once while a scan or fix is already running.
        if (_busy) return;
        BuildRows();
        ResetRows(preserveFixResults);
        SetBusy(true, Lang.Diag_Scanning);

        _cts?.Dispose();
        _cts = new CancellationTokenSource();
        var ct = _cts.Token;
        var total = _index.Count;
        var done = 0;

        try
        {
            await SystemDiagnosticService.RunAsync(_settings, item =>
            {
                // Results can arrive off the UI thread, so each row update and the progress count
                // are queued to the dispatcher, and done is only touched there.
                DispatcherQueue.TryEnqueue(() =>
                {
                    if (_index.TryGetValue(item.Id, out var row))
                    {
                        row.Update(item);
                    }

                    done++;
                    LastScanText.Text = string.Format(Lang.Diag_Progress, done, total);
                });
            }, ct);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            LogService.Warn("自检失败: " + ex.Message);
        }
        finally
        {
            // RefreshSummary must run after SetBusy(false), because SetBusy enables FixAllButton
            // unconditionally and RefreshSummary then narrows that to when warnings or failures
            // remain.
            SetBusy(false, null);
            RefreshSummary();
            LastScanText.Text = string.Format(Lang.Diag_LastScan, DateTime.Now.ToString("HH:mm:ss"));
        }
    }

    private void RefreshSummary()
    {
        int pass = _index.Values.Count(r => r.Item.Level == DiagnosticLevel.Pass);
        int warn = _index.Values.Count(r => r.Item.Level == DiagnosticLevel.Warn);
        int fail = _index.Values.Count(r => r.Item.Level == DiagnosticLevel.Fail);
        int info = _index.Values.Count(r => r.Item.Level == DiagnosticLevel.Info);
        SummaryText.Text = string.Format(Lang.Diag_SummaryLineFull, pass, warn, fail, info);
        SummaryText.Opacity = fail == 0 && warn == 0 ? 0.7 : 1.0;
        FixAllButton.IsEnabled = !_busy && (warn > 0 || fail > 0);
    }

    private void SetBusy(bool busy, string? status)
    {
        _busy = busy;
        BusyBar.Visibility = busy ? Visibility.Visible : Visibility.Collapsed;
        RefreshButton.IsEnabled = !busy;
        FixAllButton.IsEnabled = !busy;
        if (status != null) SummaryText.Text = status;

        foreach (var row in _index.Values)
        {
            // Marks every row as fixing while busy, which disables each row's button through
            // ButtonEnabled.
            row.IsFixing = busy;
        }
    }

    private async void RowFix_Click(object sender, RoutedEventArgs e)
    {
        if (_busy) return;
        if ((sender as FrameworkElement)?.DataContext is not DiagnosticRow row) return;

        // A navigation target takes precedence over a fix: the row just opens the named page.
        if (row.Item.NavigateTo is { } target)
        {
            Navigate(target);
            return;
        }

        if (!row.Item.CanFix) return;

        SetBusy(true, row.Item.Title);
        var result = await SystemDiagnosticService.FixAsync(row.Item, _settings, _cts?.Token ?? CancellationToken.None);
        SetBusy(false, null);

        // The row keeps this message through the following rescan, because that rescan passes
        // preserveFixResults.
        row.SetFixResult(result.Success ? result.Message : string.Format(Lang.Diag_FixFailed, result.Message), result.Success);
        ShowResult(result.Success ? string.Format(Lang.Diag_FixedOne, result.Message) : string.Format(Lang.Diag_FixFailed, result.Message), result.Success);
        await ScanAsync(preserveFixResults: true);
    }

    private async void FixAllButton_Click(object sender, RoutedEventArgs e)
    {
        if (_busy) return;

        // Only rows that can be fixed in place, not navigation rows, and only those at Warn or
        // Fail level are fixed.
        var fixable = _index.Values
            .Where(r => r.Item.CanFix && r.Item.NavigateTo == null)
            .Where(r => r.Item.Level is DiagnosticLevel.Warn or DiagnosticLevel.Fail)
            .Select(r => r.Item)
            .ToList();

        if (fixable.Count == 0)
        {
            ShowResult(Lang.Diag_FixAllNothing, true);
            return;
        }

        SetBusy(true, Lang.Diag_FixAllBusy);
        var ok = 0;
        var fail = 0;
        // Fixes run one at a time in index order and each outcome is counted; for example, three
        // successes and one failure report 3 and 1, and the result is shown as not good.
        foreach (var item in fixable)
        {
            SummaryText.Text = item.Title + "…";
            var result = await SystemDiagnosticService.FixAsync(item, _settings, _cts?.Token ?? CancellationToken.None);
            if (_index.TryGetValue(item.Id, out var row))
            {
                row.SetFixResult(result.Success ? result.Message : string.Format(Lang.Diag_FixFailed, result.Message), result.Success);
            }

            if (result.Success) ok++; else fail++;
        }

        SetBusy(false, null);
        ShowResult(string.Format(Lang.Diag_FixAllDone, ok, fail), fail == 0);
        await ScanAsync(preserveFixResults: true);
    }

    private void ShowResult(string message, bool good)
    {
        ResultText.Text = message;
        // Uses the same ARGB values as the rows' Pass and Fail brushes.
        ResultText.Foreground = new SolidColorBrush(good ? Windows.UI.Color.FromArgb(255, 15, 123, 15) : Windows.UI.Color.FromArgb(255, 196, 43, 28));
        ResultBar.Visibility = Visibility.Visible;
    }

    private void Navigate(string target)
    {
        if (App.MainWindow is not MainWindow main) return;
        // Target names other than these three are ignored.
        switch (target)
        {
            case "GameUpdate": main.NavigateToGameUpdate(); break;
            case "ServerSwitch": main.NavigateToServerSwitch(); break;
            case "Settings": main.NavigateToSettings(); break;
        }
    }

    private async void RefreshButton_Click(object sender, RoutedEventArgs e)
    {
        // Hides the last fix message before rescanning; this rescan also clears the per-row fix
        // results.
        ResultBar.Visibility = Visibility.Collapsed;
        await ScanAsync();
    }
}
