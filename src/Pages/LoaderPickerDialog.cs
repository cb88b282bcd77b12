/*
 * Shows a dialog that lists every loader entry in the market catalog as radio buttons, marks the
 * recommended one and the one detected in the game folder, and installs or repairs a loader there.
 * The constructor sorts the catalog, asks InstalledVersion what is present, and builds each row
 * with BuildRow and Badge. The radio list and the status text are shared with the two button
 * handlers. The install handler reads the checked radio's Tag to look up the item, and the repair
 * handler runs the self-heal. Both take a deferral and report progress or errors in the status
 * line.
 */
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models;
using RalmeMex.Models.Market;
using RalmeMex.Models.Service;
using System;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;

namespace RalmeMex.Pages;

/// <summary>
/// “谁能加载模组”的优选框。
///
/// 打开后列出收录里的全部加载器，挑一个装：
/// · 单选，同时只能选中一个；
/// · 推荐项（带 Featured 的那个）排在最前并加标记，官方收录的次之；
/// · 已装在当前游戏目录里的那个也会标出来。
///
/// 安装复用市场同一个 InstallAsync；另有一个按钮做加载器自检修复。
/// </summary>
public sealed class LoaderPickerDialog : ContentDialog
{
    private readonly string _gameRoot;
    /// <summary>
    /// Radios in sorted catalog order; each Tag holds the item Id that OnPrimaryAsync passes to
    /// MarketCatalog.Find.
    /// </summary>
    private readonly System.Collections.Generic.List<RadioButton> _radios = new();
    /// <summary>
    /// Single status line written by the constructor, both handlers and install progress callbacks.
    /// </summary>
    private readonly TextBlock _status = new();

    public LoaderPickerDialog(string gameRoot)
    {
        // A null path becomes empty, so every later IsNullOrWhiteSpace check treats it as no game
        // path.
        _gameRoot = gameRoot ?? string.Empty;

        Title = Lang.MarketPage_LoaderPicker;
        CloseButtonText = Lang.MarketPage_Cancel;
        DefaultButton = ContentDialogButton.Primary;

        var stack = new StackPanel { Spacing = 10 };
        stack.Children.Add(new TextBlock
        {
            Text = Lang.MarketPage_LoaderPickerHint,
            FontSize = 12,
            Opacity = 0.75,
            TextWrapping = TextWrapping.Wrap,
        });

        // 收录里的全部加载器：推荐项排最前，官方的次之。
        var loaders = MarketCatalog.Current
            .Where(i => i.IsLoader)
            .OrderByDescending(i => i.Featured)
            .ThenByDescending(i => i.Official)
            .ToList();

        // An empty catalog gets a notice here and a disabled install button below, but repair
        // stays available.
        if (loaders.Count == 0)
        {
            stack.Children.Add(new TextBlock
            {
                Text = Lang.MarketPage_NoLoaderItem,
                FontSize = 13,
                TextWrapping = TextWrapping.Wrap,
            });
        }

        // 当前装着的是哪个版本。
        var installedVersion = InstalledVersion(loaders);

        // 推荐项：收录里带 Featured 的那个；全都没带就落到第一个。
        string? recommendedId = null;
        var anyFeatured = loaders.Any(i => i.Featured);
        foreach (var l in loaders)
        {
            // With no featured item, recommendedId is still null only on the first pass, so just
            // the first loader is recommended; with featured items, every featured one is.
            var rec = l.Featured || (!anyFeatured && recommendedId == null);
            recommendedId ??= l.Id;

            // The installed badge matches by version text ignoring case, so every entry with the
            // detected version gets it, and "—" matches only an entry whose Version is "—".
            var radio = new RadioButton
            {
                GroupName = "loader-version",
                Tag = l.Id,
                Content = BuildRow(l, rec, string.Equals(l.Version, installedVersion, StringComparison.OrdinalIgnoreCase)),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(0, 2, 0, 2),
            };
            _radios.Add(radio);
            stack.Children.Add(radio);

            // 第一项是推荐项就默认选中——一打开就是「点一下」的状态。
            if (radio.IsChecked != true && _radios.Count == 1 && rec)
                radio.IsChecked = true;
        }

        _status.FontSize = 12;
        _status.Opacity = 0.8;
        _status.TextWrapping = TextWrapping.Wrap;
        // Priority: missing path, then the detected version, then the not-installed message.
        _status.Text = string.IsNullOrWhiteSpace(_gameRoot)
            ? Lang.MarketPage_NeedGamePath
            : installedVersion != null
                ? string.Format(Lang.MarketPage_InstalledFmt, installedVersion)
                : Lang.MarketPage_LoaderMissingTitle;
        stack.Children.Add(_status);

        Content = new ScrollViewer
        {
            Content = stack,
            Width = 560,
            MaxHeight = 420,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        };
        PrimaryButtonText = Lang.MarketPage_LoaderInstall;
        SecondaryButtonText = Lang.MarketPage_LoaderRepair;
        IsPrimaryButtonEnabled = loaders.Count > 0;

        PrimaryButtonClick += OnPrimaryAsync;
        SecondaryButtonClick += OnRepairAsync;
    }

    private async void OnRepairAsync(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        var gameRoot = _gameRoot;
        // Cancel keeps the dialog open so the path hint stays visible.
        if (string.IsNullOrWhiteSpace(gameRoot) || !System.IO.Directory.Exists(gameRoot))
        {
            _status.Text = Lang.MarketPage_NeedGamePath;
            args.Cancel = true;
            return;
        }

        // The deferral holds the dialog until Complete; Cancel is not set, so it closes afterwards
        // on success and on a caught error alike.
        var deferral = args.GetDeferral();
        try
        {
            _status.Text = Lang.MarketPage_LoaderRepairing;
            // The repair runs on the thread pool, and the await resumes on the UI thread, where
            // _status can be set.
            await Task.Run(() => MarketSelfHeal.RepairBeforeLaunchAsync(gameRoot));

            // Success is judged by checking the folder again afterwards, not by the repair call
            // itself.
            var loaderInstalled = MarketInstaller.IsLoaderInstalled(gameRoot);
            _status.Text = loaderInstalled ? Lang.MarketPage_LoaderRepairDone : Lang.MarketPage_LoaderRepairFailed;
            LogService.Info("加载器自检完成：" + (loaderInstalled ? "就位" : "仍不完整"));
        }
        catch (Exception ex)
        {
            LogService.Warn("加载器自检失败：" + ex.Message);
            _status.Text = string.Format(Lang.MarketPage_ActionFailed, ex.Message);
        }
        finally { deferral.Complete(); }
    }

    /// <summary>哪个收录里的加载器已经装在这里；都不是返回 null。单文件式加载器也算（没有版本，记成 "—"）。</summary>
    private string? InstalledVersion(System.Collections.Generic.List<MarketItem> loaders)
    {
        // Catalog items are tried in sorted order and the first installed one wins; a loader that
        // no item matches is reported as "—".
        if (string.IsNullOrWhiteSpace(_gameRoot)) return null;
        foreach (var l in loaders)
            if (MarketInstaller.IsInstalled(l, _gameRoot)) return l.Version;
        if (MarketInstaller.IsLoaderInstalled(_gameRoot)) return "—";
        return null;
    }

    private static UIElement BuildRow(MarketItem loader, bool recommended, bool installed)
    {
        var row = new StackPanel { Spacing = 2 };

        var head = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
        head.Children.Add(new TextBlock
        {
            Text = loader.Name,
            FontSize = 14,
            FontWeight = FontWeights.SemiBold,
        });
        head.Children.Add(new TextBlock
        {
            Text = "v" + loader.Version,
            FontSize = 12,
            Opacity = 0.6,
            VerticalAlignment = VerticalAlignment.Center,
        });
        if (recommended) head.Children.Add(Badge(Lang.MarketPage_LoaderRecommended, accent: true));
        if (installed) head.Children.Add(Badge(Lang.MarketPage_LoaderInstalledHere, accent: false));
        row.Children.Add(head);

        // Summary is only length-checked, so it must not be null.
        if (loader.Summary.Length > 0)
        {
            row.Children.Add(new TextBlock
            {
                Text = loader.Summary,
                FontSize = 12,
                Opacity = 0.72,
                TextWrapping = TextWrapping.Wrap,
            });
        }

        return row;
    }

    /// <summary>
    /// Recommended badges use a solid green fill with white text; the others use a translucent grey
    /// fill with grey text.
    /// </summary>
    private static Border Badge(string text, bool accent) => new()
    {
        Padding = new Thickness(6, 1, 6, 1),
        CornerRadius = new CornerRadius(4),
        VerticalAlignment = VerticalAlignment.Center,
        Background = accent
            ? new Microsoft.UI.Xaml.Media.SolidColorBrush(ColorHelper.FromArgb(255, 45, 122, 80))
            : new Microsoft.UI.Xaml.Media.SolidColorBrush(ColorHelper.FromArgb(28, 128, 128, 128)),
        Child = new TextBlock
        {
            Text = text,
            FontSize = 10,
            Foreground = new Microsoft.UI.Xaml.Media.SolidColorBrush(
                accent ? ColorHelper.FromArgb(255, 255, 255, 255) : ColorHelper.FromArgb(200, 90, 90, 90)),
        },
    };

    private async void OnPrimaryAsync(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        // With no radio checked the tag is null and is passed to Find as is.
        var tag = _radios.FirstOrDefault(r => r.IsChecked == true)?.Tag?.ToString();
        var loader = MarketCatalog.Find(tag);
        // Returning without Cancel lets the dialog close.
        if (loader == null) return;   // 按钮本来就是灰的，留这里防一手

        var gameRoot = _gameRoot;
        if (string.IsNullOrWhiteSpace(gameRoot) || !System.IO.Directory.Exists(gameRoot))
        {
            _status.Text = Lang.MarketPage_NeedGamePath;
            args.Cancel = true;
            return;
        }

        var deferral = args.GetDeferral();
        try
        {
            // Progress is created on the UI thread, so reports raised inside Task.Run are posted
            // back there before touching _status.
            var progress = new Progress<MarketProgress>(p => _status.Text = $"{p.Percent}%  {p.Status}");
            // CancellationToken.None means the install cannot be stopped from this dialog.
            await Task.Run(() => MarketInstaller.InstallAsync(loader, gameRoot, progress, System.Threading.CancellationToken.None));

            // Cancel stays false here, so the dialog closes once the deferral completes.
            _status.Text = Lang.MarketPage_LocalInstallDone;
            LogService.Info($"加载器安装完成：{loader.Id} {loader.Version}");
        }
        catch (Exception ex)
        {
            LogService.Warn($"加载器安装失败（{loader.Id}）：{ex.Message}");
            _status.Text = string.Format(Lang.MarketPage_ActionFailed, ex.Message);
            args.Cancel = true;   // 装失败别关框——这里就是用户要看到的地方
        }
        finally { deferral.Complete(); }
    }
}
