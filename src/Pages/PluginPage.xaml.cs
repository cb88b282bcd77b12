/*
 * Shows one plugin card for the configured game folder and lets the user switch the plugin on or
 * off and edit its settings by category. Reload reads the installed and enabled flags and the
 * config values into a dictionary keyed by setting section, then rebuilds the card and category
 * list and returns to the list view. Selecting a category builds one row control per setting. Each
 * edit goes through SaveValue, which normalizes and stores the value, writes it only while the
 * plugin is enabled, and then refreshes row enablement, badges and the card. The _loading flag is
 * raised whenever code sets control values itself, so change handlers do not write those values
 * back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using RalmeMex.Models.Config;
using RalmeMex.Models.Event;
using RalmeMex.Models.Service;
using Windows.UI;

namespace RalmeMex.Pages;

public sealed partial class PluginPage : Page
{
    /// <summary>
    /// Pairs a setting with the control built for its row, so ApplyDependencies can enable or
    /// disable every visible row after a save.
    /// </summary>
    private sealed record ValueBox(UnlockerSetting Setting, Control Control);

    /// <summary>
    /// Loaded at construction, then replaced by a navigation parameter, by Initialize, or by a
    /// fresh load when the game path changes.
    /// </summary>
    private AppSettings _settings = AppSettings.Load();
    /// <summary>
    /// Rebuilt by each ShowCategory call, so it holds only the rows of the category currently
    /// shown.
    /// </summary>
    private readonly List<ValueBox> _controls = [];
    /// <summary>
    /// Filled by BuildCategoryItem and cleared before each list rebuild, so badge refreshes never
    /// touch items that have left the list.
    /// </summary>
    private readonly List<(UnlockerCategory Category, TextBlock Badge)> _badges = [];
    /// <summary>
    /// Values are keyed by setting Section and compared ignoring case, so "Foo" and "foo" share one
    /// entry; later duplicates from the loaded config overwrite earlier ones.
    /// </summary>
    private readonly Dictionary<string, string> _values = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Last category shown; BuildCategoryList reselects it by Key, and the Back and Reload handlers
    /// clear it so the list restarts at the first category.
    /// </summary>
    private UnlockerCategory? _current;
    private bool _installed;
    private bool _enabled;
    private bool _initialized;
    /// <summary>
    /// Starts true so no handler saves anything before the first Reload has finished.
    /// </summary>
    private bool _loading = true;

    public PluginPage()
    {
        InitializeComponent();
        // A new game folder means another config.ini: reload from the reloaded settings.
        Loaded += (_, _) => GameInstallPathChangedMessage.PathChanged += OnGamePathChanged;
        // The handler is attached only between Loaded and Unloaded, so a page that is off screen
        // does not reload.
        Unloaded += (_, _) => GameInstallPathChangedMessage.PathChanged -= OnGamePathChanged;
    }

    /// <summary>
    /// Queued on the page's DispatcherQueue so the settings load and control rebuild run on the UI
    /// thread, whichever thread raises the event.
    /// </summary>
    private void OnGamePathChanged() => DispatcherQueue.TryEnqueue(() =>
    {
        _settings = AppSettings.Load();
        Reload();
    });

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        if (e.Parameter is AppSettings s)
            _settings = s;
        // Only the first navigation builds the page; later visits keep the current view and
        // values, even when they pass a new settings object.
        if (!_initialized)
            Reload();
    }

    /// <summary>
    /// Entry point for callers that hold the page directly; like navigation, it builds the page
    /// only once.
    /// </summary>
    public void Initialize(AppSettings settings)
    {
        _settings = settings;
        if (!_initialized) Reload();
    }

    private void Reload()
    {
        // Set before anything else, so a later navigation or Initialize call does not rebuild a
        // page that is already built.
        _initialized = true;
        _loading = true;
        try
        {
            var root = _settings.GameInstallPath;
            // A blank path means not installed, and enabled requires installed; these two flags
            // decide the card, the list enablement and whether saves reach disk.
            _installed = !string.IsNullOrWhiteSpace(root) && UnlockerConfig.IsInstalled(root);
            _enabled = _installed && UnlockerConfig.IsEnabled(root);
            // Cleared even when the path is blank, so old values do not survive a removed path and
            // toggles fall back to their defaults.
            _values.Clear();
            if (!string.IsNullOrWhiteSpace(root))
                foreach (var entry in UnlockerConfig.Load(root))
                    _values[entry.Key] = entry.Value;

            SaveStateText.Text = _installed
                ? Models.Lang.PluginPage_InitialState
                : Models.Lang.PluginPage_NotInstalledState;
        }
        finally
        {
            // Runs even if reading the config throws; the exception still propagates, and the
            // rebuild below is then skipped.
            _loading = false;
        }

        // Order matters: the card and categories are built from the final flags and values, and
        // building the category list selects a category, which builds its rows.
        BuildPluginList();
        BuildCategoryList();
        ShowListView();
    }

    private void BuildPluginList()
    {
        PluginsHost.Children.Clear();
        // References are cleared so that, when nothing is installed, UpdateUnlockerCard has no
        // detached controls to update.
        _unlockerDot = null;
        _unlockerState = null;
        _unlockerToggle = null;
        _unlockerSettingButton = null;
        // The market button is offered only while no plugin is installed.
        MarketButton.Visibility = _installed ? Visibility.Collapsed : Visibility.Visible;

        if (!_installed)
        {
            PluginsHost.Children.Add(BuildEmptyCard());
            return;
        }

        PluginsHost.Children.Add(BuildUnlockerCard());
    }

    private FrameworkElement BuildEmptyCard()
    {
        var stack = new StackPanel { Spacing = 6 };
        stack.Children.Add(new TextBlock
        {
            Text = Models.Lang.PluginPage_EmptyTitle,
            FontSize = 14,
            FontWeight = FontWeights.SemiBold
        });
        stack.Children.Add(new TextBlock
        {
            Text = Models.Lang.PluginPage_NotInstalledState,
            FontSize = 12,
            Opacity = 0.66,
            TextWrapping = TextWrapping.Wrap
        });
        return Card(stack);
    }

    private FrameworkElement BuildUnlockerCard()
    {
        var grid = new Grid { ColumnSpacing = 16 };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var iconChip = new Border
        {
            Width = 44,
            Height = 44,
            CornerRadius = new CornerRadius(10),
            Background = LookupBrush("SafeCardBrush", new SolidColorBrush(Color.FromArgb(0x14, 0xFF, 0xFF, 0xFF))),
            BorderBrush = LookupBrush("CardStrokeColorDefaultBrush", new SolidColorBrush(Color.FromArgb(0x33, 0xFF, 0xFF, 0xFF))),
            BorderThickness = new Thickness(1),
            VerticalAlignment = VerticalAlignment.Top,
            Child = new FontIcon
            {
                Glyph = "\uE945",
                FontSize = 20,
                Foreground = LookupBrush("SafeSecondaryTextBrush", new SolidColorBrush(Color.FromArgb(0xB3, 0xFF, 0xFF, 0xFF)))
            }
        };
        grid.Children.Add(iconChip);

        // Its colour is set by UpdateUnlockerCard from the enabled flag.
        _unlockerDot = new Border
        {
            Width = 8,
            Height = 8,
            CornerRadius = new CornerRadius(4),
            VerticalAlignment = VerticalAlignment.Center
        };

        var titleRow = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            VerticalAlignment = VerticalAlignment.Center
        };
        titleRow.Children.Add(_unlockerDot);
        titleRow.Children.Add(new TextBlock
        {
            Text = "UnlockerIsland",
            FontSize = 15,
            FontWeight = FontWeights.SemiBold,
            VerticalAlignment = VerticalAlignment.Center
        });

        var textStack = new StackPanel { Spacing = 5, VerticalAlignment = VerticalAlignment.Center };
        textStack.Children.Add(titleRow);
        _unlockerState = new TextBlock { FontSize = 12, Opacity = 0.66, TextWrapping = TextWrapping.Wrap };
        textStack.Children.Add(_unlockerState);
        Grid.SetColumn(textStack, 1);
        grid.Children.Add(textStack);

        var actionRow = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 12,
            VerticalAlignment = VerticalAlignment.Center
        };
        // Empty on and off content keeps the switch compact beside the settings button.
        _unlockerToggle = new ToggleSwitch
        {
            MinWidth = 0,
            OnContent = string.Empty,
            OffContent = string.Empty
        };
        _unlockerToggle.Toggled += UnlockerToggle_Toggled;
        actionRow.Children.Add(_unlockerToggle);

        _unlockerSettingButton = new Button
        {
            Padding = new Thickness(14, 6, 14, 6),
            CornerRadius = new CornerRadius(8),
            Style = ResourceStyle("KfSubtleButtonStyle"),
            Content = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 6,
                Children =
                {
                    new FontIcon { Glyph = "\uE713", FontSize = 14 },
                    new TextBlock
                    {
                        Text = Models.Lang.PluginPage_OpenSettings,
                        FontSize = 12,
                        VerticalAlignment = VerticalAlignment.Center
                    }
                }
            }
        };
        _unlockerSettingButton.Click += SettingButton_Click;
        actionRow.Children.Add(_unlockerSettingButton);
        Grid.SetColumn(actionRow, 2);
        grid.Children.Add(actionRow);

        var card = Card(grid);
        // Called only after all four card fields are assigned, so the first render already shows
        // the current state.
        UpdateUnlockerCard();
        return card;
    }

    private Border? _unlockerDot;
    private TextBlock? _unlockerState;
    private ToggleSwitch? _unlockerToggle;
    private Button? _unlockerSettingButton;

    private void UpdateUnlockerCard()
    {
        if (_unlockerDot != null)
            _unlockerDot.Background = new SolidColorBrush(_enabled
                ? Color.FromArgb(0xFF, 0x4C, 0xAF, 0x50)
                : Color.FromArgb(0xFF, 0x8A, 0x8A, 0x8A));
        if (_unlockerState != null)
        {
            // The version is read on every update; a null or empty version shows a dash instead.
            var version = UnlockerConfig.InstalledVersion();
            var displayVersion = string.IsNullOrEmpty(version) ? "—" : version;
            // The enabled text receives the version and the number of toggles switched on as its
            // format arguments.
            _unlockerState.Text = _enabled
                ? string.Format(CultureInfo.CurrentCulture, Models.Lang.PluginPage_EnabledState,
                    displayVersion, CountEnabledToggles())
                : Models.Lang.PluginPage_DisabledState;
        }
        if (_unlockerToggle != null)
        {
            // The previous flag is restored rather than reset to false, so a call made inside
            // another guarded section stays guarded.
            var wasLoading = _loading;
            _loading = true;
            _unlockerToggle.IsOn = _enabled;
            _loading = wasLoading;
        }
        // The settings view is reachable only while the plugin is enabled; SettingButton_Click
        // checks the flag again.
        if (_unlockerSettingButton != null)
            _unlockerSettingButton.IsEnabled = _enabled;
    }

    private int CountEnabledToggles()
    {
        // Counts across every category, not just the current one; for example, if 3 of 5 toggles
        // read as on, the result is 3.
        return UnlockerConfig.AllSettings
            .Where(s => s.IsToggle)
            .ToList()
            .Count(s => IsToggleOn(s));
    }

    private Border Card(FrameworkElement content)
    {
        return new Border
        {
            Padding = new Thickness(24),
            Background = LookupBrush("SafeGlassBrush", new SolidColorBrush(Color.FromArgb(0xCC, 0x1A, 0x1A, 0x1A))),
            BorderBrush = LookupBrush("CardStrokeColorDefaultBrush", new SolidColorBrush(Color.FromArgb(0x33, 0xFF, 0xFF, 0xFF))),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(14),
            Margin = new Thickness(0, 0, 0, 16),
            Child = content,
            Shadow = new ThemeShadow(),
            Translation = new System.Numerics.Vector3(0, 0, 32)
        };
    }

    /// <summary>
    /// Page resources are checked before application resources; a missing key, a value that is not
    /// a brush, or any exception yields the fallback.
    /// </summary>
    private Brush LookupBrush(string key, Brush fallback)
    {
        try
        {
            if (Resources.TryGetValue(key, out var local) && local is Brush localBrush) return localBrush;
            if (Application.Current.Resources.ContainsKey(key)
                && Application.Current.Resources[key] is Brush brush)
                return brush;
        }
        catch { /* safe mode resource missing */ }
        return fallback;
    }

    /// <summary>
    /// A null result leaves the button with its default style.
    /// </summary>
    private static Style? ResourceStyle(string key)
    {
        try
        {
            if (Application.Current.Resources.ContainsKey(key)
                && Application.Current.Resources[key] is Style style)
                return style;
        }
        catch { /* safe mode resource missing */ }
        return null;
    }

    /// <summary>
    /// Same application-level lookup as LookupBrush, without the page-level resources.
    /// </summary>
    private static Brush ResourceBrush(string key, Brush fallback)
    {
        try
        {
            if (Application.Current.Resources.ContainsKey(key)
                && Application.Current.Resources[key] is Brush brush)
                return brush;
        }
        catch { /* safe mode resource missing */ }
        return fallback;
    }

    private void BuildCategoryList()
    {
        // Captured before the rebuild, because selecting an item below runs ShowCategory, which
        // replaces _current.
        var current = _current?.Key;
        CategoryList.Items.Clear();
        _badges.Clear();
        foreach (var category in UnlockerConfig.Categories)
            CategoryList.Items.Add(BuildCategoryItem(category));
        // Items and badges are still built while the plugin is disabled; only interaction is
        // blocked.
        CategoryList.IsEnabled = _enabled;

        // 选中之前最后打开的分类，让刷新时不跳回第一个分类。
        var restore = 0;
        if (current != null)
            for (var i = 0; i < UnlockerConfig.Categories.Count; i++)
                if (UnlockerConfig.Categories[i].Key == current)
                {
                    restore = i;
                    break;
                }
        // Setting SelectedIndex raises SelectionChanged, which builds the rows; if the saved key
        // is no longer present, the first category (index 0) is chosen.
        if (CategoryList.Items.Count > 0)
            CategoryList.SelectedIndex = restore;
    }

    private ListViewItem BuildCategoryItem(UnlockerCategory category)
    {
        var grid = new Grid { ColumnSpacing = 10 };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var icon = new FontIcon { Glyph = category.Glyph, FontSize = 16, VerticalAlignment = VerticalAlignment.Center };
        var title = new TextBlock { Text = category.Name, FontSize = 14, VerticalAlignment = VerticalAlignment.Center };
        var badge = new TextBlock { FontSize = 11, Opacity = 0.55, VerticalAlignment = VerticalAlignment.Center };
        Grid.SetColumn(title, 1);
        Grid.SetColumn(badge, 2);

        grid.Children.Add(icon);
        grid.Children.Add(title);
        grid.Children.Add(badge);

        // Keeping the badge with its category lets UpdateCategoryBadges refresh the counts without
        // rebuilding the list.
        _badges.Add((category, badge));
        UpdateBadge(category, badge);

        // The Tag carries the category back to CategoryList_SelectionChanged.
        return new ListViewItem
        {
            Content = grid,
            Tag = category,
            Padding = new Thickness(10, 9, 10, 9),
            CornerRadius = new CornerRadius(6),
            HorizontalContentAlignment = HorizontalAlignment.Stretch
        };
    }

    private void UpdateBadge(UnlockerCategory category, TextBlock badge)
    {
        // A category with no toggles shows an empty badge; otherwise, 4 toggles with 1 on shows
        // "1/4".
        var toggles = category.Settings.Where(s => s.IsToggle).ToList();
        if (toggles.Count == 0)
        {
            badge.Text = string.Empty;
            return;
        }
        var enabledCount = toggles.Count(s => IsToggleOn(s));
        badge.Text = $"{enabledCount}/{toggles.Count}";
    }

    private void UpdateCategoryBadges()
    {
        foreach (var (category, badge) in _badges)
            UpdateBadge(category, badge);
    }

    private bool IsToggleOn(UnlockerSetting setting)
    {
        // A stored value counts as on only for "1", "true", "True" or "yes" after trimming, so
        // "TRUE" or "Yes" read as off; with no stored value, the default must be exactly "1".
        if (_values.TryGetValue(setting.Section, out var raw))
        {
            var trimmed = raw.Trim();
            return trimmed == "1" || trimmed == "true" || trimmed == "True" || trimmed == "yes";
        }
        return setting.Default == "1";
    }

    private void ShowListView()
    {
        ListViewPanel.Visibility = Visibility.Visible;
        SettingView.Visibility = Visibility.Collapsed;
        BackButton.Visibility = Visibility.Collapsed;
        PageTitleText.Text = Models.Lang.PluginPage_Title;
        PageHintText.Text = Models.Lang.PluginPage_Hint;
    }

    private void ShowSettingView()
    {
        ListViewPanel.Visibility = Visibility.Collapsed;
        SettingView.Visibility = Visibility.Visible;
        BackButton.Visibility = Visibility.Visible;
        PageTitleText.Text = "UnlockerIsland";
        PageHintText.Text = Models.Lang.PluginPage_SettingHint;
        // Resets the save message, so a result from an earlier edit does not linger on the
        // settings view.
        SaveStateText.Text = Models.Lang.PluginPage_InitialState;
    }

    private void BackButton_Click(object sender, RoutedEventArgs e)
    {
        // The card is rebuilt so its enabled-toggle count reflects edits made in the settings
        // view.
        _current = null;
        BuildPluginList();
        ShowListView();
    }

    private void SettingButton_Click(object sender, RoutedEventArgs e)
    {
        // Guards against a click arriving while the plugin is disabled, even though the button is
        // disabled then too.
        if (!_enabled) return;
        ShowSettingView();
    }

    private void UnlockerToggle_Toggled(object _, RoutedEventArgs __)
    {
        // Ignores switches made by code under _loading, including the revert below.
        if (_loading || _unlockerToggle == null) return;
        var root = _settings.GameInstallPath;
        var desired = _unlockerToggle.IsOn;
        // On success, the state is read back from the config rather than assumed from the switch;
        // on failure, the old flag is kept and the switch is moved back.
        var ok = UnlockerConfig.SetEnabled(root, desired);
        _enabled = ok ? UnlockerConfig.IsEnabled(root) : _enabled;
        if (!ok)
        {
            // enable failed — revert the switch
            _loading = true;
            _unlockerToggle.IsOn = _enabled;
            _loading = false;
        }
        // Rebuilding the list reselects the category, which rebuilds its rows, so
        // ApplyDependencies sees the new enabled flag.
        BuildCategoryList();
        UpdateUnlockerCard();
    }

    private void CategoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // The pattern also skips a null selection, for example while the items are being cleared.
        if (CategoryList.SelectedItem is ListViewItem { Tag: UnlockerCategory category })
            ShowCategory(category);
    }

    private void ShowCategory(UnlockerCategory category)
    {
        _current = category;
        CategoryTitleText.Text = category.Name;
        CategorySummaryText.Text = category.Summary;
        // Rows and their ValueBox entries are discarded together, so _controls always matches the
        // visible rows.
        SettingHost.Children.Clear();
        _controls.Clear();
        foreach (var setting in category.Settings)
            SettingHost.Children.Add(BuildRow(setting));
        // Runs after every row exists, so each control gets its enablement from the current
        // values.
        ApplyDependencies();
    }

    private FrameworkElement BuildRow(UnlockerSetting setting)
    {
        var grid = new Grid
        {
            Padding = new Thickness(20, 12, 20, 12),
            ColumnSpacing = 16
        };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var text = new StackPanel { Spacing = 3, VerticalAlignment = VerticalAlignment.Center };
        text.Children.Add(new TextBlock { Text = setting.Label, FontSize = 14 });
        if (setting.Hint.Length > 0)
            text.Children.Add(new TextBlock
            {
                Text = setting.Hint,
                FontSize = 12,
                Opacity = 0.6,
                MaxWidth = 520,
                TextWrapping = TextWrapping.Wrap
            });
        grid.Children.Add(text);

        // Any kind other than Toggle or Text, including Integer, gets a NumberBox.
        var control = setting.Kind switch
        {
            UnlockerSettingKind.Toggle => BuildToggle(setting),
            UnlockerSettingKind.Text => BuildTextBox(setting),
            _ => BuildNumberBox(setting)
        };
        control.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(control, 1);
        grid.Children.Add(control);

        _controls.Add(new ValueBox(setting, control));

        return new Border
        {
            Child = grid,
            BorderThickness = new Thickness(0, 0, 0, 1),
            BorderBrush = DividerBrush()
        };
    }

    private Control BuildToggle(UnlockerSetting setting)
    {
        var toggle = new ToggleSwitch { IsOn = IsToggleOn(setting), MinWidth = 0 };
        toggle.Toggled += (_, _) =>
        {
            if (_loading) return;
            // Saved as "1" or "0", which IsToggleOn reads back as on or off.
            SaveValue(setting, toggle.IsOn ? "1" : "0");
        };
        return toggle;
    }

    private Control BuildNumberBox(UnlockerSetting setting)
    {
        // The initial Value is set before the ValueChanged handler is attached, so showing a row
        // never saves it. LargeChange is ten steps, for example 5 for a step of 0.5.
        var box = new NumberBox
        {
            Value = UnlockerConfig.GetNumber(_values, setting),
            Minimum = setting.Min,
            Maximum = setting.Max,
            SmallChange = setting.Step,
            LargeChange = Math.Max(setting.Step, setting.Step * 10),
            SpinButtonPlacementMode = NumberBoxSpinButtonPlacementMode.Inline,
            Width = setting.Kind == UnlockerSettingKind.Integer ? 150 : 160
        };
        box.ValueChanged += (_, args) =>
        {
            // NaN arrives when the box is emptied, and nothing is saved then; the invariant
            // culture always writes a point as the decimal separator, for example "1.5" rather
            // than "1,5".
            if (_loading || double.IsNaN(args.NewValue)) return;
            SaveValue(setting, args.NewValue.ToString(CultureInfo.InvariantCulture));
        };
        return box;
    }

    private Control BuildTextBox(UnlockerSetting setting)
    {
        var box = new TextBox
        {
            Text = UnlockerConfig.GetText(_values, setting),
            Width = 240
        };
        // Text is saved when the box loses focus, not on every keystroke.
        box.LostFocus += (_, _) =>
        {
            if (_loading) return;
            SaveValue(setting, box.Text);
        };
        return box;
    }

    private void SaveValue(UnlockerSetting setting, string raw)
    {
        var normalized = UnlockerConfig.Normalize(setting, raw);
        // The value is kept in memory before the enabled check, so the page shows it even when
        // nothing is written to disk.
        _values[setting.Section] = normalized;
        if (!_enabled) return;
        var ok = UnlockerConfig.Save(_settings.GameInstallPath, setting, normalized);
        SaveStateText.Text = ok ? Models.Lang.PluginPage_SavedState : Models.Lang.PluginPage_SaveFailed;
        // A change can be the parent toggle of other rows and changes the toggle counts, so
        // enablement, badges and the card are all refreshed after a save.
        ApplyDependencies();
        UpdateCategoryBadges();
        UpdateUnlockerCard();
    }

    /// <summary>Dim settings whose parent toggle is off (Requires dependency).</summary>
    private void ApplyDependencies()
    {
        // Every row is disabled while the plugin is off; otherwise a row with Requires is enabled
        // only while its parent toggle reads as on.
        foreach (var box in _controls)
        {
            var requires = box.Setting.Requires;
            if (string.IsNullOrEmpty(requires))
            {
                box.Control.IsEnabled = _enabled;
                continue;
            }

            // The parent is searched in all settings by Section, ignoring case; if it is missing,
            // the row stays disabled. For example, a row requiring "A" is disabled while A is "0".
            var parent = UnlockerConfig.AllSettings.FirstOrDefault(
                s => s.Section.Equals(requires, StringComparison.OrdinalIgnoreCase));
            box.Control.IsEnabled = _enabled && parent != null && IsToggleOn(parent);
        }
    }

    private static Brush DividerBrush()
    {
        try
        {
            if (Application.Current.Resources.ContainsKey("DividerStrokeColorDefaultBrush")
                && Application.Current.Resources["DividerStrokeColorDefaultBrush"] is Brush brush)
                return brush;
        }
        catch { /* safe mode */ }
        return new SolidColorBrush(Color.FromArgb(0x33, 0x00, 0x00, 0x00));
    }

    private void ReloadButton_Click(object sender, RoutedEventArgs e)
    {
        // Clearing _current makes the reload start again at the first category.
        _current = null;
        Reload();
    }

    private void MarketButton_Click(object sender, RoutedEventArgs e)
    {
        // Navigation happens only when the app's main window is a MainWindow; otherwise the click
        // does nothing.
        if (App.MainWindow is MainWindow window)
            window.NavigateToMarket();
    }
}
