/*
 * Shows a modal dialog that lists mod tool versions read from the game root, one row per entry
 * with a coloured status dot, plus a "don't show again" checkbox whose state the caller reads
 * through DontShowAgain after the dialog closes. The primary button stays disabled during a
 * three-second countdown. A repeating one-second dispatcher timer decrements the remaining
 * seconds, and UpdateCountdown rewrites the button's text and enabled state to match. The
 * countdown restarts on every Opened event, and the timer stops on Closed.
 */
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using RalmeMex.Models;
using RalmeMex.Models.Helper;
using RalmeMex.Models.Service;
using System;

namespace RalmeMex.Pages;

public sealed class ModToolPanelDialog : ContentDialog
{
    private const int CountdownSeconds = 3;

    private readonly CheckBox _dontShow;
    private readonly Microsoft.UI.Dispatching.DispatcherQueueTimer _timer;
    /// <summary>
    /// Seconds still to wait before the primary button is enabled. The Opened handler resets it, so
    /// this initial value only matters until the dialog is first shown.
    /// </summary>
    private int _left = CountdownSeconds;

    public bool DontShowAgain => _dontShow.IsChecked ?? false;

    public ModToolPanelDialog(string gameRoot, bool dontShowChecked = false)
    {
        Title = Lang.ModToolPanel_Title;
        DefaultButton = ContentDialogButton.Primary;
        IsPrimaryButtonEnabled = false;
        // Set here too, so the button already shows the wait text and is disabled before Opened
        // fires.
        PrimaryButtonText = string.Format(Lang.ModToolPanel_WaitFmt, CountdownSeconds);

        var list = new StackPanel { Spacing = 2 };
        foreach (var row in ModToolVersions.Read(gameRoot))
            list.Children.Add(BuildRow(row));

        _dontShow = new CheckBox
        {
            Content = Lang.ModToolPanel_DontShow,
            IsChecked = dontShowChecked,
            FontSize = 12,
            Opacity = 0.75,
            Margin = new Thickness(-8, 6, 0, 0)
        };

        var panel = new StackPanel { Spacing = 12 };
        panel.Children.Add(new TextBlock
        {
            Text = Lang.ModToolPanel_Intro,
            FontSize = 13,
            Opacity = 0.75,
            TextWrapping = TextWrapping.Wrap
        });
        panel.Children.Add(new Border
        {
            Padding = new Thickness(14, 6, 14, 6),
            CornerRadius = new CornerRadius(8),
            Background = new SolidColorBrush(Windows.UI.Color.FromArgb(20, 128, 128, 128)),
            Child = list
        });
        panel.Children.Add(_dontShow);

        var root = new ScrollViewer
        {
            Content = panel,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        };
        Content = root;
        DialogPresentation.Configure(this, root, 520, 420);

        // The timer belongs to the constructing thread's dispatcher queue, so ticks run on that
        // thread and can safely change dialog properties. The dialog must therefore be constructed
        // on a UI thread.
        _timer = Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread().CreateTimer();
        _timer.Interval = TimeSpan.FromSeconds(1);
        _timer.IsRepeating = true;
        _timer.Tick += OnTick;

        Opened += (_, _) =>
        {
            // Resetting here means reopening the same instance starts a fresh countdown instead of
            // staying unlocked.
            _left = CountdownSeconds;
            UpdateCountdown();
            _timer.Start();
        };
        Closed += (_, _) => _timer.Stop();
    }

    /// <summary>
    /// Trace from 3: the first tick gives 2, the second gives 1, the third gives 0, which stops the
    /// timer and enables the button. The &gt; 0 guard keeps the count from going negative if one
    /// more tick arrives after Stop.
    /// </summary>
    private void OnTick(Microsoft.UI.Dispatching.DispatcherQueueTimer sender, object args)
    {
        if (_left > 0)
            _left--;
        if (_left <= 0)
            sender.Stop();
        UpdateCountdown();
    }

    /// <summary>
    /// Any value above zero keeps the button locked and formats the remaining seconds into the wait
    /// text. Zero or below unlocks it and switches to the confirm text.
    /// </summary>
    private void UpdateCountdown()
    {
        if (_left > 0)
        {
            IsPrimaryButtonEnabled = false;
            PrimaryButtonText = string.Format(Lang.ModToolPanel_WaitFmt, _left);
        }
        else
        {
            IsPrimaryButtonEnabled = true;
            PrimaryButtonText = Lang.ModToolPanel_Confirm;
        }
    }

    private static UIElement BuildRow(ToolVersionRow row)
    {
        var grid = new Grid
        {
            ColumnSpacing = 10,
            Padding = new Thickness(0, 7, 0, 7)
        };
        // The auto, star, auto columns keep the dot and version at their natural widths, while the
        // name and detail take the remaining space and wrap.
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        // A corner radius larger than half of the 8×8 size makes the border a circle. The top
        // margin lines it up with the first text line.
        var dot = new Border
        {
            Width = 8,
            Height = 8,
            CornerRadius = new CornerRadius(99),
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(0, 7, 0, 0),
            Background = new SolidColorBrush(StateColor(row.State))
        };

        var text = new StackPanel { Spacing = 2 };
        text.Children.Add(new TextBlock
        {
            Text = row.Name,
            FontSize = 13,
            FontWeight = FontWeights.SemiBold
        });
        text.Children.Add(new TextBlock
        {
            Text = row.Detail,
            FontSize = 12,
            Opacity = 0.65,
            TextWrapping = TextWrapping.Wrap
        });

        var ver = new TextBlock
        {
            Text = row.Version,
            FontFamily = new FontFamily("Consolas"),
            FontSize = 13,
            FontWeight = FontWeights.SemiBold,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(8, 1, 0, 0)
        };

        Grid.SetColumn(dot, 0);
        Grid.SetColumn(text, 1);
        Grid.SetColumn(ver, 2);
        grid.Children.Add(dot);
        grid.Children.Add(text);
        grid.Children.Add(ver);
        return grid;
    }

    /// <summary>
    /// Ok maps to green and Optional to amber. Every other state, including any added later, falls
    /// through to red.
    /// </summary>
    private static Windows.UI.Color StateColor(ToolState state) => state switch
    {
        ToolState.Ok => Windows.UI.Color.FromArgb(255, 45, 122, 80),
        ToolState.Optional => Windows.UI.Color.FromArgb(255, 196, 132, 32),
        _ => Windows.UI.Color.FromArgb(255, 192, 57, 43)
    };
}
