/*
 * Shows a MOD self-check report in a dialog and lets the user run a repair or copy the report. The
 * constructor runs the check synchronously and renders the verdict banner, one row per item and a
 * status line. Fix All runs the repair on a worker thread while the dialog stays open, then
 * re-renders from the final report. Copy puts the latest repair log, or the report if no repair
 * has run, on the clipboard. The _busy flag blocks a repair from starting twice.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using RalmeMex.Models;
using RalmeMex.Models.Helper;
using RalmeMex.Models.Service;
using Windows.ApplicationModel.DataTransfer;
using ColorHelper = Microsoft.UI.ColorHelper;

namespace RalmeMex.Pages
{
    /// <summary>MOD 自检报告。</summary>
    public sealed class ModHealthDialog : ContentDialog
    {
        private readonly string _gameRoot;
        private readonly StackPanel _list = new() { Spacing = 0 };
        private readonly Border _verdict;
        private readonly TextBlock _verdictText;
        private readonly TextBlock _status = new() { FontSize = 12, Opacity = 0.7, TextWrapping = TextWrapping.Wrap };
        private readonly ProgressRing _ring = new() { Width = 16, Height = 16, IsActive = false };
        private bool _busy;
        /// <summary>
        /// Replaced by the repair's final report when there is one, so Copy and Render always use
        /// the newest check.
        /// </summary>
        private HealthReport _report;
        /// <summary>
        /// Once set it is never cleared, so from then on Copy returns the repair log instead of the
        /// report.
        /// </summary>
        private RepairResult? _lastRepair;

        public ModHealthDialog(string gameRoot)
        {
            _gameRoot = gameRoot ?? string.Empty;
            // The check runs on the calling thread before any UI is built, so opening the dialog
            // waits for it.
            _report = ModHealthCheck.Run(_gameRoot);

            Title = Lang.Health_Title;
            CloseButtonText = Lang.Health_Close;
            // Fix All is the default button, so Enter starts a repair.
            DefaultButton = ContentDialogButton.Primary;

            _verdictText = new TextBlock { FontSize = 13, TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center };
            _verdict = new Border { Padding = new Thickness(12, 9, 12, 9), CornerRadius = new CornerRadius(8), Child = _verdictText };

            var footer = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Children = { _ring, _status } };
            var body = new StackPanel { Spacing = 10, Children = { _verdict, _list, footer } };
            var host = new ScrollViewer
            {
                Content = body, Width = 560, MaxHeight = 460,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            };
            Content = host;
            DialogPresentation.Configure(this, host, dialogWidth: 560, dialogHeight: 460);

            PrimaryButtonText = Lang.Health_FixAll;
            PrimaryButtonClick += OnFixAsync;
            SecondaryButtonText = Lang.Health_Copy;
            SecondaryButtonClick += OnCopy;

            Render(_report);
            // Only the primary button follows _busy; the secondary button is switched off and on
            // directly inside OnFixAsync.
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            IsPrimaryButtonEnabled = !_busy;
        }

        private void Render(HealthReport report)
        {
            // Rows are rebuilt from scratch, so a repeated render never keeps stale rows.
            _list.Children.Clear();
            foreach (var item in report.Items)
                _list.Children.Add(BuildRow(item));

            var ok = report.ModsEffective;
            _verdict.Background = new SolidColorBrush(ok ? ColorHelper.FromArgb(0x1E, 0x2D, 0x7A, 0x50)
                                                         : ColorHelper.FromArgb(0x1E, 0xC0, 0x39, 0x2B));
            _verdict.BorderBrush = new SolidColorBrush(ok ? ColorHelper.FromArgb(0x5A, 0x2D, 0x7A, 0x50)
                                                          : ColorHelper.FromArgb(0x5A, 0xC0, 0x39, 0x2B));
            _verdict.BorderThickness = new Thickness(1);
            _verdictText.Text = ok
                ? Lang.Health_VerdictOk
                : string.Format(Lang.Health_VerdictBad, report.FailCount);
            _verdictText.Foreground = new SolidColorBrush(ok ? ColorHelper.FromArgb(0xFF, 0x27, 0x6B, 0x47)
                                                             : ColorHelper.FromArgb(0xFF, 0xA0, 0x2D, 0x22));
            // A fixable count wins; otherwise a passing report shows nothing and a failing report
            // with nothing fixable shows the where-to-find hint.
            _status.Text = report.FixableCount > 0
                ? string.Format(Lang.Health_FixableFmt, report.FixableCount)
                : ok ? string.Empty : Lang.ModGuide_WhereToFind;
        }

        private static UIElement BuildRow(HealthItem item)
        {
            var grid = new Grid { ColumnSpacing = 10, Padding = new Thickness(0, 4, 0, 4) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var dot = new Border
            {
                Width = 8, Height = 8, CornerRadius = new CornerRadius(99),
                VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 6, 0, 0),
                Background = new SolidColorBrush(StateColor(item.State)),
            };

            var text = new StackPanel { Spacing = 2 };
            text.Children.Add(new TextBlock { Text = item.Title, FontSize = 13, FontWeight = FontWeights.SemiBold });
            // Rows with an empty detail get only the title line.
            if (item.Detail.Length > 0)
                text.Children.Add(new TextBlock
                {
                    Text = item.Detail, FontSize = 12, Opacity = 0.75,
                    TextWrapping = TextWrapping.Wrap, IsTextSelectionEnabled = true,
                });

            var applied = new TextBlock
            {
                FontSize = 11, Opacity = 0.7, VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(8, 2, 0, 0),
                Text = item.Fixed ? Lang.Health_Fixed
                     : item.CanFix ? Lang.Health_Fixable : string.Empty,
            };

            Grid.SetColumn(dot, 0);
            Grid.SetColumn(text, 1);
            Grid.SetColumn(applied, 2);
            grid.Children.Add(dot);
            grid.Children.Add(text);
            grid.Children.Add(applied);
            return grid;
        }

        private static Windows.UI.Color StateColor(CheckState state) => state switch
        {
            CheckState.Pass => ColorHelper.FromArgb(0xFF, 0x2D, 0x7A, 0x50),
            CheckState.Warn => ColorHelper.FromArgb(0xFF, 0xC4, 0x84, 0x20),
            CheckState.Fail => ColorHelper.FromArgb(0xFF, 0xC0, 0x39, 0x2B),
            _ => ColorHelper.FromArgb(0xFF, 0x80, 0x80, 0x80),
        };

        private async void OnFixAsync(ContentDialog sender, ContentDialogButtonClickEventArgs args)
        {
            // A second click while a repair runs is cancelled so the dialog neither closes nor
            // starts another repair.
            if (_busy)
            {
                args.Cancel = true;
                return;
            }
            // The deferral keeps the dialog waiting on this async void handler until finally
            // completes it.
            var deferral = args.GetDeferral();
            // Cancelling the click keeps the dialog open so the results can be read after the
            // repair.
            args.Cancel = true;
            try
            {
                _busy = true;
                IsPrimaryButtonEnabled = false;
                IsSecondaryButtonEnabled = false;
                _ring.IsActive = true;
                _status.Text = Lang.Health_Fixing;

                // Progress<T> captures the UI thread's context when it is created here, so reports
                // from the worker thread update _status on the UI thread.
                var progress = new Progress<string>(text => _status.Text = text);
                // Task.Run unwraps the returned task, so this awaits the whole repair without
                // blocking the UI thread.
                var result = await Task.Run(() =>
                    Loader3DMRepair.RepairAsync(_gameRoot, progress, CancellationToken.None));

                _lastRepair = result;
                // With no final report the previous report and rows stay on screen and the status
                // is cleared.
                if (result.Final != null)
                {
                    _report = result.Final;
                    Render(_report);
                }
                _status.Text = result.Final == null
                    ? string.Empty
                    : string.Format(Lang.Health_RepairDone, result.FixedCount, result.Steps.Count, result.Final.FailCount);
                LogService.Info($"3DM 修补完成：{result.FixedCount}/{result.Steps.Count} 步成功"
                                + $"（阻断 {result.Final?.FailCount ?? -1} / 注意 {result.Final?.WarnCount ?? -1}）");
            }
            catch (Exception ex)
            {
                LogService.Warn("MOD 自检修复失败：" + ex.Message);
                // A failed repair keeps the old report and rows and shows only the error text.
                _status.Text = string.Format(Lang.MarketPage_ActionFailed, ex.Message);
            }
            finally
            {
                // Runs on success and failure alike, so the buttons, the ring and the deferral are
                // always restored.
                _busy = false;
                _ring.IsActive = false;
                IsSecondaryButtonEnabled = true;
                UpdateButtons();
                deferral.Complete();
            }
        }

        private void OnCopy(ContentDialog sender, ContentDialogButtonClickEventArgs args)
        {
            try
            {
                var text = _lastRepair?.ToPlainText() ?? _report.ToPlainText();
                var package = new DataPackage();
                package.SetText(text);
                Clipboard.SetContent(package);
                _status.Text = Lang.Health_Copied;
            }
            catch (Exception ex)
            {
                // Clipboard failures are logged only at debug level and leave the status text
                // unchanged.
                LogService.Debug("复制自检报告失败：" + ex.Message);
            }
            // Set on every path so the dialog stays open after copying.
            args.Cancel = true;
        }
    }
}
