/*
 * Shows a borderless window, always on top by default, that lists installed mods as cards. From
 * each card the user can send the mod's toggle keys to the game or enable and disable the mod, and
 * the static Show/Hide pair keeps the window to one instance. ReloadAsync drives the content: it
 * reads the game path from settings, scans on a background thread, builds one Border card per
 * entry, then fills in size and date text once FillStats finishes. Construction, refresh and every
 * toggle all go through ReloadAsync, so the card list is always rebuilt rather than patched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;
using Vanara.PInvoke;

namespace RalmeMex.Pages
{
    // 轻量 MOD 悬浮窗:列出 Mods 里装了的 MOD → 能发送切换键、禁用启用切换、随时查看
    //
    //   - 自定义标题栏(可拖拽/置顶/刷新/关闭)
    //   - 去掉了系统标题栏和边框
    public sealed partial class ModOverlayWindow : Window
    {
        // Shell
        [DllImport("user32.dll")] private static extern bool ReleaseCapture();
        /// <summary>
        /// ReleaseCapture and SendMessage are used only by TitleBar_PointerPressed to hand dragging
        /// over to the system.
        /// </summary>
        [DllImport("user32.dll")] private static extern nint SendMessage(nint hWnd, int msg, nint wParam, nint lParam);

        // 配色
        private static readonly Windows.UI.Color BgCard   = Windows.UI.Color.FromArgb(0xFF, 0x1E, 0x22, 0x30);
        private static readonly Windows.UI.Color BgChip   = Windows.UI.Color.FromArgb(0xFF, 0x2B, 0x31, 0x44);
        private static readonly Windows.UI.Color FgMain   = Windows.UI.Color.FromArgb(0xFF, 0xF2, 0xF4, 0xFA);
        /// <summary>
        /// Same RGB as FgMain, but alpha 0x99 (153/255, about 60%) dims secondary text against the
        /// card background.
        /// </summary>
        private static readonly Windows.UI.Color FgDim    = Windows.UI.Color.FromArgb(0x99, 0xF2, 0xF4, 0xFA);
        private static readonly Windows.UI.Color Accent   = Windows.UI.Color.FromArgb(0xFF, 0x5A, 0x8C, 0xFF);

        // 单例 / 窗口属性 —— 悬浮窗要唯一一份
        private static ModOverlayWindow? _instance;
        /// <summary>
        /// Starts true so the constructor's IsAlwaysOnTop matches what PinButton_Click later flips.
        /// </summary>
        private bool _pinned = true;

        private List<ModOverlayEntry> _entries = new();
        /// <summary>
        /// Each ReloadAsync call takes the next number, and a scan only writes to the UI if its
        /// number is still the latest when it returns.
        /// </summary>
        private int _reloadGen;

        // 开关 / 前置
        public static bool IsOpen => _instance != null;

        /// <summary>
        /// Construction starts the first scan, so the caller only needs to Activate and position
        /// the window.
        /// </summary>
        public ModOverlayWindow()
        {
            InitializeComponent();
            Title = "Columbia Launcher MOD 悬浮窗";
            // Keeps the overlay out of Alt+Tab and the taskbar switcher.
            AppWindow.IsShownInSwitchers = false;

            // 悬浮窗:置顶 + 固定大小
            if (AppWindow.Presenter is OverlappedPresenter p)
            {
                p.IsAlwaysOnTop = _pinned;
                p.IsResizable = false;
                p.IsMinimizable = false;
                p.IsMaximizable = false;
            }

            // Clearing WS_CAPTION and WS_BORDER from GWL_STYLE removes the system title bar and
            // frame. The XAML title bar and TitleBar_PointerPressed take over moving the window.
            var hwnd = Win32Interop.GetWindowFromWindowId(AppWindow.Id);
            var style = User32.GetWindowLongPtr(hwnd, User32.WindowLongFlags.GWL_STYLE);
            // 去标题栏/边框
            style &= ~(nint)User32.WindowStyles.WS_CAPTION;
            style &= ~(nint)User32.WindowStyles.WS_BORDER;
            User32.SetWindowLong(hwnd, User32.WindowLongFlags.GWL_STYLE, style);

            AppWindow.Resize(new Windows.Graphics.SizeInt32(392, 560));

            // 关窗时清单例,下次重开
            Closed += (_, _) => _instance = null;

            // Fire-and-forget: the constructor cannot await, and ReloadAsync reports its progress
            // through StatusText.
            _ = ReloadAsync();
        }

        // 工作流 —— 单例
        public static void Show()
        {
            // A second Show reuses the open window and leaves its position alone; only a new
            // window gets placed.
            if (_instance != null)
            {
                _instance.Activate();
                return;
            }
            _instance = new ModOverlayWindow();
            _instance.Activate();

            // 默认放在工作区右侧、靠上
            var x = 40;
            var y = 120;
            try
            {
                var area = DisplayArea.GetFromWindowId(_instance.AppWindow.Id, DisplayAreaFallback.Primary);
                // Puts the window about 440 px in from the work area's right edge but never less
                // than 40 px from its left. For a work area at X=0 that is 1920 wide: max(40,
                // 1480) = 1480. For one 400 wide: max(40, -40) = 40.
                x = System.Math.Max(area.WorkArea.X + 40, area.WorkArea.X + area.WorkArea.Width - 440);
                y = area.WorkArea.Y + 80;
            }
            catch { }
            // If the display lookup throws, the defaults 40, 120 are used.
            _instance.AppWindow.Move(new Windows.Graphics.PointInt32(x, y));
        }

        public static void Hide()
        {
            _instance?.Close();
            // The Closed handler also clears this. Clearing it here makes IsOpen false at once.
            _instance = null;
        }

        // 载入 / 渲染
        private async Task ReloadAsync()
        {
            // Example: two quick refreshes get gen 1 and 2. If scan 1 finishes after scan 2 has
            // started, _reloadGen is 2, so scan 1 returns without touching _entries or the cards.
            var gen = ++_reloadGen;
            StatusText.Text = "正在扫描 Mods 目录…";
            // Old cards are cleared before the await, so the list stays empty while the scan runs.
            ModHost.Children.Clear();

            var settings = AppSettings.Load();
            var gameRoot = settings.GameInstallPath;
            var list = await Task.Run(() => ModOverlaySource.Load(gameRoot));
            if (gen != _reloadGen) return;
            _entries = list;

            // Also reached when the game path is unset, since Load then returns no entries.
            if (list.Count == 0)
            {
                SubtitleText.Text = "没找到 MOD";
                StatusText.Text = "Mods 目录为空，或还没在设置里选游戏目录。";
                return;
            }

            SubtitleText.Text = $"{list.Count(e => e.Enabled)} 个启用 / {list.Count} 个";
            foreach (var entry in list)
                ModHost.Children.Add(BuildCard(entry));

            StatusText.Text = "点切换键 → 切回游戏并按下；点状态按钮可实时期禁用。";

            // 统计后台异步,统计出来把时间补上
            await Task.Run(() => ModOverlaySource.FillStats(list));
            // Cards are matched back to entries through Border.Tag. Only the stats line changes,
            // so button handlers and layout stay as built.
            foreach (var child in ModHost.Children.OfType<Border>())
            {
                if (child.Tag is not ModOverlayEntry en) continue;
                if (child.Child is StackPanel panel) UpdateStatsLine(panel, en);
            }
        }

        // 每一行 MOD 卡片
        private Border BuildCard(ModOverlayEntry entry)
        {
            var panel = new StackPanel { Spacing = 8 };

            // 标题 + 启用/禁用切换
            var headerGrid = new Grid { ColumnSpacing = 8 };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var titleText = new TextBlock
            {
                Text = entry.Name,
                FontSize = 13,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(FgMain),
                TextTrimming = TextTrimming.CharacterEllipsis,
                TextWrapping = TextWrapping.NoWrap,
                VerticalAlignment = VerticalAlignment.Center
            };
            headerGrid.Children.Add(titleText);

            var stateButton = new Button
            {
                Content = entry.StateLabel,
                FontSize = 11,
                Padding = new Thickness(8, 2, 8, 2),
                CornerRadius = new CornerRadius(6),
                Background = new SolidColorBrush(entry.Enabled ? Accent : BgChip),
                Foreground = new SolidColorBrush(FgMain),
                BorderThickness = new Thickness(0),
                VerticalAlignment = VerticalAlignment.Center
            };
            // The entry is captured per card. After a toggle the whole list is rebuilt, so this
            // button is discarded.
            stateButton.Click += (_, _) => ToggleEntry(entry, stateButton);
            Grid.SetColumn(stateButton, 1);
            headerGrid.Children.Add(stateButton);
            panel.Children.Add(headerGrid);

            // 切换键(ini\[KeyX] 全列出来)
            if (entry.Keys.Count > 0)
            {
                // 横向每行两个,多的换行
                var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
                // Counts chips in the current row. Five keys give rows of 2, 2 and 1; the last
                // partial row is added after the loop.
                var current = 0;
                foreach (var key in entry.Keys)
                {
                    var chip = BuildKeyChip(entry, key);
                    if (current == 2)
                    {
                        panel.Children.Add(row);
                        row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
                        current = 0;
                    }
                    row.Children.Add(chip);
                    current++;
                }
                if (current > 0) panel.Children.Add(row);
            }
            else
            {
                panel.Children.Add(new TextBlock
                {
                    Text = "这个 MOD 的 ini 没有定义切换键，只能用启用/禁用控制",
                    FontSize = 11,
                    Foreground = new SolidColorBrush(FgDim),
                    TextWrapping = TextWrapping.Wrap
                });
            }

            // 时间 + 体积
            var statsLine = new TextBlock
            {
                Text = $"{entry.SizeLabel} · 添加于 {entry.AddedLabel}",
                FontSize = 10,
                Foreground = new SolidColorBrush(FgDim),
                Name = "StatsLine"
            };
            // The Name "StatsLine" is how UpdateStatsLine finds this block later; it holds
            // placeholder labels until FillStats has run.
            panel.Children.Add(statsLine);

            return new Border
            {
                Background = new SolidColorBrush(BgCard),
                CornerRadius = new CornerRadius(10),
                Padding = new Thickness(10, 9, 10, 9),
                Child = panel,
                Tag = entry,
                // 禁用时看起来明显一点,不然容易忘
                Opacity = entry.Enabled ? 1.0 : 0.55
            };
        }

        // 后台跑完统计后只更新文字,不用整个卡片重建
        private static void UpdateStatsLine(StackPanel panel, ModOverlayEntry entry)
        {
            // Only direct children are searched. The title sits inside the header Grid and the
            // no-keys note has no name, so the first match is the stats line.
            foreach (var tb in panel.Children.OfType<TextBlock>())
            {
                if (tb.Name != "StatsLine") continue;
                tb.Text = $"{entry.SizeLabel} · 添加于 {entry.AddedLabel}";
                return;
            }
        }

        // 单个切换键:左边是名字,右边是按键,点一下发送
        private Button BuildKeyChip(ModOverlayEntry entry, ModToggleKey key)
        {
            var content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
            content.Children.Add(new TextBlock
            {
                Text = key.Name,
                FontSize = 11,
                Foreground = new SolidColorBrush(FgDim),
                VerticalAlignment = VerticalAlignment.Center
            });
            content.Children.Add(new TextBlock
            {
                Text = key.Pressable,
                FontSize = 11,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(FgMain),
                VerticalAlignment = VerticalAlignment.Center
            });

            var chip = new Button
            {
                Content = content,
                Padding = new Thickness(8, 4, 8, 4),
                CornerRadius = new CornerRadius(6),
                Background = new SolidColorBrush(BgChip),
                BorderThickness = new Thickness(0),
                HorizontalAlignment = HorizontalAlignment.Left
            };
            chip.Click += (_, _) => {
                // This window's handle is passed along with the key codes. A false result means
                // the keys were not delivered, and the status line asks the user to start the
                // game.
                var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(this);
                var ok = ModOverlaySource.SendToGame(key.Codes, hwnd);
                StatusText.Text = ok ? $"{entry.Name} · {key.Name} → {key.Label}" : "没找到游戏窗口，先启动游戏再用切换键。";
            };
            return chip;
        }

        private void ToggleEntry(ModOverlayEntry entry, Button button)
        {
            // The button is disabled while the synchronous Toggle call runs, and re-enabled before
            // the reload replaces it.
            button.IsEnabled = false;
            // Toggle runs on the UI thread. It returns an empty string on success and the reason on
            // failure.
            var error = ModOverlaySource.Toggle(entry, 0x79);
            button.IsEnabled = true;
            StatusText.Text = string.IsNullOrWhiteSpace(error) ? $"{entry.Name} {entry.StateLabel}" : error;
            // Reloading rescans from disk so the subtitle counts, card opacity and state labels
            // reflect the result.
            _ = ReloadAsync();
        }

        // 事件处理
        // 标题栏拖拽(系统标题栏已去掉)
        private void TitleBar_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            var hwnd = Win32Interop.GetWindowFromWindowId(AppWindow.Id);
            // Pointer capture is released first. The system then treats the press as a left click
            // on the caption (HTCAPTION = 2) and runs its own window-move loop.
            ReleaseCapture();
            SendMessage(hwnd, (int)User32.WindowMessage.WM_NCLBUTTONDOWN, 2 /* HTCAPTION */, System.IntPtr.Zero);
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e) => _ = ReloadAsync();

        private void PinButton_Click(object sender, RoutedEventArgs e)
        {
            // The presenter flag and the pin icon colour are updated together so the icon always
            // shows the current topmost state.
            _pinned = !_pinned;
            if (AppWindow.Presenter is OverlappedPresenter p)
                p.IsAlwaysOnTop = _pinned;
            PinButton.Foreground = new SolidColorBrush(_pinned ? Accent : FgDim);
            StatusText.Text = _pinned ? "已置顶" : "已取消置顶";
        }

        /// <summary>
        /// Closing raises Closed, which clears the singleton so the next Show builds a fresh
        /// window.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e) => Close();
    }
}
