/*
 * Plays the release-history journey inside the intro overlay. A fixed list of ten chapters is
 * built and staged, then played in order between a prologue and a finale. Each pause can end early
 * on a tap or a skip. Layout helpers derive the text column and showcase positions from the width
 * W, the track height _trackY and the depth budget _depth. Taps go through a TaskCompletionSource
 * that HoldAsync creates for each pause and OnJourneyTapped completes. The finally block in
 * PlayJourneyAsync unhooks taps, stops loops and removes the journey's elements, whether the run
 * finishes, is skipped or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Media3D;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml.Input;
using RalmeMex;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.ViewManagement;

namespace RalmeMex.Pages;

public sealed partial class IntroTutorialOverlay : UserControl
{
    #region 展示

    /// <summary>
    /// Builds a transparent pill button with a thin white outline. The ButtonBackground and
    /// ButtonForeground resource keys override the button template's visual-state brushes on this
    /// instance only. Hover and press therefore show just a faint white wash, and the text colour
    /// never changes.
    /// </summary>
    private static Button MakeGhostButton(string text)
    {
        SolidColorBrush fore = new(ColorHelper.FromArgb(0xCC, 0xF5, 0xF2, 0xFF));
        SolidColorBrush hover = new(ColorHelper.FromArgb(0x22, 0xFF, 0xFF, 0xFF));
        Button b = new()
        {
            Content = text, FontSize = 13,
            Padding = new Thickness(14, 6, 14, 7), CornerRadius = new CornerRadius(16),
            Background = new SolidColorBrush(Colors.Transparent),
            Foreground = fore,
            BorderThickness = new Thickness(1),
            BorderBrush = new SolidColorBrush(ColorHelper.FromArgb(0x40, 0xFF, 0xFF, 0xFF))
        };
        // Reuses the transparent background so the normal visual state matches the Background set
        // above.
        b.Resources["ButtonBackground"] = b.Background;
        b.Resources["ButtonBackgroundPointerOver"] = hover;
        b.Resources["ButtonBackgroundPressed"] = hover;
        b.Resources["ButtonForeground"] = fore;
        b.Resources["ButtonForegroundPointerOver"] = fore;
        b.Resources["ButtonForegroundPressed"] = fore;
        return b;
    }

    #endregion

    #region 历程节奏 / 标尺 / 状态

    // 内容在深度轴上前后摆动的厚度
    private double Deep(double px) => -Math.Min(px, _depth * 0.8);
    /// <summary>
    /// Mirrors Deep but stays positive and is capped at 45% of _depth. With _depth 400, Near(300)
    /// gives 180, while Deep(300) gives -300 because its cap is 320.
    /// </summary>
    private double Near(double px) => Math.Min(px, _depth * 0.45);
    /// <summary>
    /// The left margin is 8% of the width but never less than 56 px. At W 1280 it is 102.4.
    /// </summary>
    private double TextLeft => Math.Max(56, W * 0.08);
    /// <summary>
    /// The text column is 42% of the width, clamped to 320–540. At W 1280 it is 537.6, and at W 700
    /// it rises to 320.
    /// </summary>
    private double TextWidth => Math.Clamp(W * 0.42, 320, 540);
    // 右侧橱窗的中心
    private Point RightCenter => new((TextLeft + TextWidth + W) / 2 + 8, (_trackY - 40) * 0.46);
    /// <summary>
    /// Takes whatever width is left after the margin, the text column and a 40 px gap, but never
    /// less than 260 px, even when that overflows narrow widths.
    /// </summary>
    private double RightWidth => Math.Max(260, W - TextLeft - TextWidth - 40);

    #endregion

    #region 历程叙事
    /// <summary>
    /// Returns a new array on every call. Each entry supplies its text strings, three (version,
    /// note) pairs, a tag list, an accent colour and a JourneyFx value.
    /// </summary>
    private static IReadOnlyList<Chapter> BuildChapters() => new Chapter[]
    {
        new("10.20", "启程", "2026 · 10 · 20", "从一个分支出发",
            "我们在开源的 RalmeMex 上起步，接上坤服论坛账号，签出第一份授权文件。0.1.30，第一个公开版本，只会下载、修复和转服。",
            new[] { ("0.1.30", "首个公开版本：下载、修复、转服都继承自上游 RalmeMex"),
                    ("0.1.30", "论坛账号登录，登录令牌用 Windows DPAPI 加密保存"),
                    ("0.1.30", ".klkey 授权：离线验签 → 服务器激活 → 绑定一台设备") },
            new[] { "0.1.30", "论坛账号", ".klkey 授权" }, Lavender, JourneyFx.Seed),
        new("11.02", "1.0", "2026 · 11 · 02", "一天，七个版本",
            "停了十二天之后，一天之内连发七版：内置注册、找回密码、强制更新、服务器地址改由后台下发……版本号从这一天跨进 1.0。",
            new[] { ("1.0.40", "最多保存 3 个账号快捷登录，更新包支持断点续传"),
                    ("1.0.50", "登录页直接注册：用户名、邮箱验证码、密码，建号即登录"),
                    ("1.0.60", "服务器地址改由后台下发，加服、换地址不用再发版本") },
            new[] { "1.0.40", "1.0.50", "1.0.51", "1.0.52", "1.0.53", "1.0.60", "1.0.61" }, Cyan, JourneyFx.Rapid),
        new("11.03", "市场", "2026 · 11 · 03 · 上午", "市场开张",
            "启动器更新改成增量下载，加载器、插件和 MOD 都能在市场里一键装好——不用再手动解压，也不用每次都重下 69 MB。",
            new[] { ("1.0.62", "增量更新：1.0.61 → 1.0.62 只下约 2.3 MB，以前每次 69 MB"),
                    ("1.0.70", "插件市场：清单签名下发，每个包逐一校验 SHA-256"),
                    ("1.0.72", "插件管理：每个插件一个总开关，60 多项设置分五大类") },
            new[] { "1.0.62", "1.0.70", "1.0.72", "1.0.74 MOD 市场" }, Mint, JourneyFx.Market),
        new("11.03", "风暴", "2026 · 11 · 03 · 下午", "风暴来了",
            "GitHub 账号被停用，仓库只剩一个 404，我们当天把家搬到 Gitee。同一天又发现客户端会删掉游戏目录里的 d3d11.dll，MOD 全部失效——于是有了「影子注入」。",
            new[] { ("1.0.73", "更新源改由 Gitee 优先，两个源都必须通过内置公钥验签"),
                    ("1.0.73", "许可证从 MIT 整体改为 AGPL-3.0"),
                    ("1.0.76", "影子注入：代理 DLL 收进启动器目录，客户端无从删除") },
            new[] { "GitHub 404", "迁往 Gitee", "影子注入", "这一天 17 个版本" }, Ember, JourneyFx.Storm),
        new("11.04", "退路", "2026 · 11 · 04 — 05", "给玩家留一条退路",
            "更新出了岔子，玩家得能退回去。侧边栏有了「游戏更新与回退」，还能按官方清单把客户端整个对齐到上一个版本。",
            new[] { ("1.0.78", "更新与回退放进同一页，回退按差异执行，全程不联网"),
                    ("1.0.78.2", "修好解帧装好后仍被锁在 60 帧"),
                    ("1.0.78.5", "云端回退：7.2.0 / 7.1.0 / 7.0.0 任选，缺的补齐、改过的还原") },
            new[] { "1.0.78", "云端回退", "MOD 悬浮窗" }, Cyan, JourneyFx.Snapshot),
        new("11.05", "至暗", "2026 · 11 · 05 — 06", "四十八小时",
            "回退后白屏，证书失效连不上网，注入一会有一会没，进游戏就闪退……两天里出了 23 个版本，每一个都在追着同一个问题跑。",
            new[] { ("1.0.79.0", "回退卡住半小时：分块超时重连，断点续传"),
                    ("1.0.80.4", "根证书失效，游戏里的 HTTPS 全部握手失败"),
                    ("1.0.80.10", "急修进游戏闪退：游戏目录不再留任何外来 DLL") },
            new[] { "1.0.78.4", "1.0.80.17", "23 个版本", "48 小时" }, Pink, JourneyFx.Darkest),
        new("11.07", "命名", "2026 · 11 · 07", "它有了名字",
            "「哥伦比娅启动器」。新的图标，玻璃质感的界面，后台实时下发的背景与公告。从这一天起，它不再只是一个分支。",
            new[] { ("1.0.81.0", "品牌定为「哥伦比娅启动器」，老用户原地升级"),
                    ("1.0.81.2", "全局视觉系统：玻璃卡片、四级文字层级、统一圆角与进场动画"),
                    ("1.0.81.5", "宏商城上线：名称、简介、宏内容，填好就能发布") },
            new[] { "1.0.81.0", "全新品牌", "玻璃视觉" }, Lavender, JourneyFx.Name),
        new("11.10", "撤回", "2026 · 11 · 08 — 10", "回头，也是向前",
            "为了修好 MOD 模型塌陷，我们把整条加载链换成了 XXMI。第二天，我们决定一个文件一个文件地全部撤回——走错了路，就退回来重新走。",
            new[] { ("1.0.81.8", "XXMI 兼容模式补齐完整的加载处理"),
                    ("1.0.81.9", "内置运行时换成 XXMI v1.2.3.0，想修好 MOD 塌模"),
                    ("1.0.82.2", "全链路撤回，恢复 3Dmigoto v1.3.16") },
            new[] { "1.0.81.9", "全部撤回", "1.0.82.2" }, Lavender, JourneyFx.Rewind),
        new("11.17", "维护", "2026 · 11 · 11 — 17", "不再重复同一个错误",
            "注入失败会自动换一条通道，连续闪退会自动退回无 MOD 模式，消失的更新日志也找了回来。新玩家第一次有了引导。",
            new[] { ("1.0.82.3", "「以 Dalnolix 版本为标准下载」，进服不再版本不匹配"),
                    ("1.0.83.0", "注入失败自动换通道，不再重复失败好几周"),
                    ("1.0.83.1", "连续闪退保护：自动以无 MOD 模式启动，十分钟后恢复") },
            new[] { "1.0.83.0", "自动换通道", "闪退保护", "新手引导" }, Mint, JourneyFx.Shield),
        new("12.04", "今天", "2026 · 11 · 28 — 12 · 04", "今天",
            "显卡驱动检测、哥伦比娅守护、开着 MOD 也能解开帧率……还有你此刻看到的这一段。",
            new[] { ("1.0.83.4", "显卡驱动检测：N 卡、A 卡分别给出对症提示"),
                    ("1.0.83.5", "哥伦比娅守护上线"),
                    ("本版", "开着 MOD 也能解帧，MOD 自检不再误报缺文件") },
            new[] { "1.0.83.4", "1.0.83.5", "就是现在" }, Cyan, JourneyFx.Today),
    };

    #endregion

    #region 历程演出
    /// <summary>
    /// Skipped is checked before each chapter, so a skip takes effect at the next chapter boundary.
    /// The finale plays only if nothing was skipped.
    /// </summary>
    private async Task PlayJourneyAsync()
    {
        IReadOnlyList<Chapter> chapters = BuildChapters();
        // The stage is built once for every chapter, before the prologue starts.
        BuildJourneyStage(chapters);
        // 点击：玩家已读完当前版本卡片，提前进入下一张
        _root.Tapped += OnJourneyTapped;
        try
        {
            await JourneyPrologueAsync();
            for (int i = 0; i < chapters.Count && !Skipped; i++)
                await PlayChapterAsync(i, chapters.Count, chapters[i]);
            if (!Skipped)
                await JourneyFinaleAsync(chapters);
        }
        finally
        {
            _root.Tapped -= OnJourneyTapped;
            // Completes any hold that is still waiting, so no awaiter stays parked on it.
            _tap?.TrySetResult(true);
            StopFxLoops();
            // Each floor loop is stopped individually, with failures ignored, and also removed
            // from the shared _loops list.
            foreach (Storyboard st in _floorLoops) { try { st.Stop(); } catch { } _loops.Remove(st); }
            _floorLoops.Clear();
            // Effect elements are detached from whatever panel holds them. Elements without a
            // Panel parent are simply dropped from the list.
            foreach (UIElement el in _fx)
                if (VisualTreeHelper.GetParent(el) is Panel p) p.Children.Remove(el);
            _fx.Clear();
            // The journey panel is removed last, after the elements inside it have been cleaned
            // up.
            if (_journey is not null) _stage.Children.Remove(_journey);
        }
    }

    /// <summary>
    /// Only ends the hold in progress. A tap between holds, while _tap is null, does nothing.
    /// </summary>
    private void OnJourneyTapped(object sender, TappedRoutedEventArgs e) => _tap?.TrySetResult(true);

    // 停留 ms 毫秒，期间任意一次点击可提前结束
    private async Task HoldAsync(double ms)
    {
        // The tap hint is faded in once, on the first hold only.
        if (!_hintShown && _tapHint is not null)
        {
            _hintShown = true;
            Play(Fade(_tapHint, 0, 0.5, 600));
        }
        // A new source for each hold, so a tap from an earlier hold cannot end this one.
        _tap = new TaskCompletionSource<bool>();
        // Returns on whichever comes first: the delay, a tap or the skip signal. The delay is
        // never under 300 ms, so HoldAsync(100) still waits 300 ms. It is not scaled by _speed.
        await Task.WhenAny(Task.Delay(TimeSpan.FromMilliseconds(Math.Max(300, ms))), _tap.Task, _skipped.Task);
        // Cleared so that taps arriving after this hold are ignored.
        _tap = null;
    }

    #endregion

    #region 运镜与动画辅助

    /// <summary>
    /// Replaces any Transform3D already on the element with a new composite transform pivoting at
    /// the given centre. Returns it so callers can animate its properties.
    /// </summary>
    private static CompositeTransform3D SetTransform3D(UIElement element, double centerX, double centerY, double centerZ = 0)
    {
        var xf = new CompositeTransform3D
        {
            CenterX = centerX,
            CenterY = centerY,
            CenterZ = centerZ
        };
        element.Transform3D = xf;
        return xf;
    }

    // 为故事板（含嵌套故事板）里的双精度动画启用依赖动画
    private static Storyboard MakeDependent(Storyboard sb)
    {
        // Recurses into nested storyboards so that animations at any depth get the flag.
        foreach (Timeline child in sb.Children)
        {
            if (child is DoubleAnimation da) da.EnableDependentAnimation = true;
            else if (child is DoubleAnimationUsingKeyFrames kf) kf.EnableDependentAnimation = true;
            else if (child is Storyboard nested) MakeDependent(nested);
        }
        return sb;
    }

    /// <summary>
    /// Forwards to Anim with its final flag set to true, for properties of a CompositeTransform3D.
    /// </summary>
    private Storyboard Anim3D(CompositeTransform3D xf, string property, double from, double to,
        double ms, EasingFunctionBase? ease = null, double delay = 0)
        => Anim(xf, property, from, to, ms, ease, delay, true);

    /// <summary>
    /// Wraps Keys so that every keyframe or double animation in the result has
    /// EnableDependentAnimation turned on.
    /// </summary>
    private Storyboard DependentKeys(DependencyObject target, string property, double delay,
        params (double at, double value)[] frames)
        => MakeDependent(Keys(target, property, delay, frames));

    private Storyboard FadeTo(UIElement target, double to, double ms, double delay = 0)
    {
        // From is left unset, so the fade starts from the current opacity. Duration and delay are
        // both scaled by _speed, and the duration is floored at 1 ms. For example, 400 ms at speed
        // 0.5 becomes 200 ms.
        var a = new DoubleAnimation { To = to, Duration = Ms(Math.Max(1, ms * _speed)), BeginTime = Ms(delay * _speed) };
        Storyboard.SetTarget(a, target);
        Storyboard.SetTargetProperty(a, "Opacity");
        return new Storyboard { Children = { a } };
    }

    #endregion
}
