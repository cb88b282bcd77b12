/*
 * Keeps at most one floating, always-on-top DPS readout window open and refreshes it from the
 * hotkey service's session snapshots. ShowOrFocus creates the window on first use and only
 * re-activates it afterwards. The constructor subscribes to DpsHotkeyService.Changed and paints
 * the current snapshot straight away. The Closed handler unsubscribes and clears the static
 * instance, so the next ShowOrFocus builds a fresh window.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using RalmeMex.Models.Service.Dps;

namespace RalmeMex.Pages;

public sealed partial class DpsOverlayWindow : Window
{
    /// <summary>
    /// Non-null only between construction and the Closed event.
    /// </summary>
    static DpsOverlayWindow? _instance;

    public static void ShowOrFocus()
    {
        _instance ??= new DpsOverlayWindow();
        _instance.Activate();
    }

    public static void CloseIfOpen() => _instance?.Close();

    DpsOverlayWindow()
    {
        InitializeComponent();
        Title = "DPS 检测";
        // Kept out of the task switcher so the overlay is not listed as its own app window.
        AppWindow.IsShownInSwitchers = false;
        if (AppWindow.Presenter is OverlappedPresenter presenter)
        {
            presenter.IsAlwaysOnTop = true;
            presenter.IsResizable = false;
            presenter.IsMaximizable = false;
        }
        AppWindow.Resize(new Windows.Graphics.SizeInt32(340, 360));
        DpsHotkeyService.Changed += OnChanged;
        Closed += (_, _) =>
        {
            DpsHotkeyService.Changed -= OnChanged;
            _instance = null;
        };
        OnChanged(DpsHotkeyService.Session.Snapshot());
    }

    void OnChanged(DpsSnapshot snapshot)
    {
        // The update is queued on this window's dispatcher so controls are touched on the UI
        // thread whichever thread raised Changed. A false result from TryEnqueue is ignored, so
        // that update is simply dropped.
        DispatcherQueue.TryEnqueue(() =>
        {
            TotalText.Text = snapshot.TotalDamage.ToString("N0");
            DpsText.Text = snapshot.Dps.ToString("N0");
            // Duration shows minutes, seconds and tenths; for example 83.45 s renders as 01:23.4.
            DurationText.Text = $"时长 {snapshot.Duration:mm\\:ss\\.f} · 已识别 {snapshot.SampleCount} 次";
            StateText.Text = snapshot.State == DpsSessionState.Running
                ? "检测中 · F5 结束"
                : "F4 开始";
            // Each character becomes an anonymous Name/Detail pair. Share uses a one-decimal
            // percent, so 0.4567 shows as about 45.7%.
            CharacterList.ItemsSource = snapshot.Characters
                .Select(x => new { x.Name, Detail = $"{x.Damage:N0}  {x.Share:P1}" })
                .ToArray();
        });
    }
}
