/*
 * Shows a blocking disclaimer dialog whose accept button unlocks only when three things hold: the
 * three-second countdown has ended, the text has been scrolled to the bottom, and the confirmation
 * box is checked. Scroll events enable the check box. Check changes, scroll checks and the end of
 * the countdown all go through RefreshButton, which recomputes the primary button from that shared
 * state. EnsureAsync shows the dialog only when the stored accepted version differs from
 * CurrentVersion, and stores CurrentVersion after acceptance.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;

namespace RalmeMex.Pages;

/// <summary>
/// 首次使用免责协议弹窗。
/// </summary>
public sealed class FirstRunAgreementDialog : ContentDialog
{
    /// <summary>
    /// Changing this value makes NeedsToShow true for any stored acceptance of an earlier value, so
    /// the dialog appears again.
    /// </summary>
    public const string CurrentVersion = "1";

    readonly CheckBox _agree;
    readonly ScrollViewer _scroll;
    /// <summary>
    /// Set once the bottom is reached and never reset, so scrolling back up keeps the check box
    /// enabled.
    /// </summary>
    bool _readToEnd;
    /// <summary>
    /// The caption without a countdown suffix; RefreshButton compares the live caption against it
    /// to tell whether the countdown is still running.
    /// </summary>
    readonly string _okText;

    static readonly string[] Paragraphs =
    [
        "一、本工具性质：哥伦比娅启动器是第三方非官方工具，与 miHoYo / HoYoverse 没有任何隶属或授权关系。使用第三方工具可能违反游戏服务条款，并带来账号风险，请自行评估后决定是否使用。",
        "二、注入说明：为实现 MOD、帧率、服务器切换等功能，启动器会在游戏进程启动阶段把第三方 DLL 注入到游戏进程（例如 3DMigoto 加载器、注入式插件）。这是进程级修改，不是单纯改配置文件。注入行为可能被安全软件报毒、被游戏反作弊机制识别，或与游戏更新后的版本不兼容。",
        "三、文件与系统影响：启动器会读写游戏目录内的文件、创建影子目录与缓存、修改本机网络代理设置，并在需要时下载、校验、替换文件。一键修复与回退功能会移动或删除游戏目录下的文件。操作前请自行备份重要数据。",
        "四、技术门槛：你需要能够理解游戏目录结构、区分国服 / 国际服客户端、看懂报错日志、在出问题时自行还原文件或重装游戏。如果你不熟悉这些操作，或者无法接受排查过程，请现在就退出，不要继续使用。",
        "五、风险自负：因使用本工具导致的游戏无法启动、存档异常、账号受限、系统代理异常、文件损坏或数据丢失，由使用者自行承担。作者与论坛不承担由此产生的任何责任，也不承诺任何功能一定可用。",
        "六、内容与来源：启动器内置与下载的资源来自 forum、市场与用户投稿；宏商城、MOD 市场内容由用户自行发布、不审核。请自行判断内容安全性，不要运行来路不明的脚本或 DLL。",
        "七、协议更新：本协议的条款可能随版本更新。更新后再次弹出时，需要重新阅读并同意才能继续使用。",
        "八、同意的效力：点击「同意并继续」即表示你已完整阅读、理解并接受上述全部条款，且确认自己具备相应的电脑操作能力。",
    ];

    public FirstRunAgreementDialog()
    {
        Title = "首次使用须知 · 注入免责协议";
        PrimaryButtonText = _okText = "同意并继续";
        CloseButtonText = "不同意，退出启动器";
        // Enter triggers the refusing button, not the accept button.
        DefaultButton = ContentDialogButton.Close;
        IsPrimaryButtonEnabled = false;

        var content = new StackPanel { Spacing = 10 };
        content.Children.Add(new TextBlock
        {
            Text = "请先花一分钟读完以下内容。本启动器会向游戏进程注入第三方组件，这与普通软件不是一回事。",
            FontWeight = Microsoft.UI.Text.FontWeights.SemiBold, TextWrapping = TextWrapping.Wrap, FontSize = 14,
        });
        foreach (var p in Paragraphs)
            content.Children.Add(new TextBlock
            {
                Text = p, TextWrapping = TextWrapping.Wrap, FontSize = 13, LineHeight = 21, Opacity = .88,
            });

        _scroll = new ScrollViewer { Height = 300, Padding = new Thickness(0, 0, 12, 0), VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        _scroll.Content = content;
        _scroll.ViewChanged += OnViewChanged;
        // Also checked on load, because content shorter than the viewport never raises
        // ViewChanged.
        _scroll.Loaded += (_, _) => CheckScrollEnd();

        _agree = new CheckBox { Content = "我已完整阅读并理解上述风险，确认自己具备足够的电脑操作能力", IsEnabled = false };
        _agree.Checked += (_, _) => RefreshButton();
        _agree.Unchecked += (_, _) => RefreshButton();

        var root = new StackPanel { Spacing = 12, Width = 520 };
        root.Children.Add(new InfoBar
        {
            IsOpen = true, IsClosable = false, Severity = InfoBarSeverity.Warning,
            Title = "重要", Message = "没有足够的电脑 / PC 技术基础，请不要使用本启动器。",
        });
        root.Children.Add(_scroll);
        root.Children.Add(new TextBlock { Text = "请滚动阅读到最底部后勾选下方确认项。", FontSize = 11, Opacity = .6 });
        root.Children.Add(_agree);
        Content = root;

        Loaded += OnLoaded;
    }

    async void OnLoaded(object sender, RoutedEventArgs e)
    {
        // 倒计 3 秒后才可点
        for (var left = 3; left > 0; left--)
        {
            // The caption carries the seconds left, "(3)", "(2)", "(1)", which keeps
            // RefreshButton's caption test false until the loop ends.
            PrimaryButtonText = $"{_okText} ({left})";
            await Task.Delay(1000);
        }
        PrimaryButtonText = _okText;
        RefreshButton();
    }

    void OnViewChanged(object? sender, ScrollViewerViewChangedEventArgs e) => CheckScrollEnd();

    void CheckScrollEnd()
    {
        // 本来就无需滚动视为已读完
        if (_scroll.ScrollableHeight <= 1 || _scroll.VerticalOffset >= _scroll.ScrollableHeight - 2)
        {
            _readToEnd = true;
            _agree.IsEnabled = true;
        }
        RefreshButton();
    }

    /// <summary>
    /// Called again when the countdown finishes, because until then the caption mismatch keeps the
    /// button disabled even when the other two conditions already hold.
    /// </summary>
    void RefreshButton()
        => IsPrimaryButtonEnabled = _readToEnd && (_agree.IsChecked ?? false) && PrimaryButtonText == _okText;

    public static bool NeedsToShow() => AppSettings.Load().AgreementAcceptedVersion != CurrentVersion;

    /// <summary>返回 true = 同意继续；false / 关闭 = 退出。</summary>
    public static async Task<bool> EnsureAsync(XamlRoot? root)
    {
        // A null XamlRoot skips the dialog and reports acceptance without recording any version.
        if (!NeedsToShow() || root is null) return true;
        var dialog = new FirstRunAgreementDialog { XamlRoot = root };
        // Pressing the close button or dismissing the dialog gives a non-Primary result, which is
        // reported as refusal and leaves the settings untouched.
        if (await dialog.ShowAsync() != ContentDialogResult.Primary) return false;
        AppSettings.Update(s => s.AgreementAcceptedVersion = CurrentVersion);
        return true;
    }
}
