/*
 * Plays the intro overlay's closing sequence as a chain of awaited animation stages: the timeline
 * collapses, a glowing orb rises to the vanishing point, a tunnel plays, a ring of chapter cards
 * circles, a shockwave hits, three counted statistics appear, and a thank-you hero screen ends it.
 * After each awaited stage the code checks Skipped and returns early. CarouselAsync builds the 3D
 * cards and starts their looping animations. It also starts OrderCarouselAsync without awaiting
 * it, and that method keeps re-sorting card z-order until the carousel completes its
 * TaskCompletionSource. CountUpAsync drives the numbers, and OnSkipClick completes the _skipped
 * source.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Media.Media3D;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.UI;

namespace RalmeMex.Pages;

public sealed partial class IntroTutorialOverlay : UserControl
{
    /// <summary>
    /// 一段演出要点出的一处界面特性：<paramref name="Locate"/> 在主界面里取到被指向的那个控件。
    /// </summary>
    public sealed record Feature(
        string Title,
        string Hint,
        Func<FrameworkElement, FrameworkElement?> Locate);

    private static readonly Windows.UI.Color NightA = Windows.UI.Color.FromArgb(242, 10, 9, 24);
    private static readonly Windows.UI.Color NightB = Windows.UI.Color.FromArgb(242, 26, 18, 54);
    private static readonly Windows.UI.Color Moon = Windows.UI.Color.FromArgb(255, 245, 242, 255);
    private static readonly Windows.UI.Color Lavender = Windows.UI.Color.FromArgb(255, 185, 167, 255);
    private static readonly Windows.UI.Color Cyan = Windows.UI.Color.FromArgb(255, 143, 214, 255);
    private static readonly Windows.UI.Color Pink = Windows.UI.Color.FromArgb(255, 255, 184, 218);
    private static readonly Windows.UI.Color Mint = Windows.UI.Color.FromArgb(255, 156, 240, 201);
    private static readonly Windows.UI.Color SpotDim = Windows.UI.Color.FromArgb(184, 8, 7, 20);
    private static readonly Windows.UI.Color Ember = Windows.UI.Color.FromArgb(255, 255, 126, 147);

    /// <summary>
    /// 到达终点后的收尾：时间轴收拢 → 光球升起 → 隧道 → 信物环绕 → 冲击波 → 数字统计 → 致谢。
    /// </summary>
    private async Task JourneyFinaleAsync(IReadOnlyList<Chapter> chapters)
    {
        // The hint fade is not awaited, so it runs alongside the timeline collapse.
        if (_tapHint is not null && _hintShown)
            Play(FadeTo(_tapHint, 0, 400, 0));

        // ── 时间轴的节点逐个闪一下，中线亮起后向中心收拢 ──
        var accelerate = new ExponentialEase { Exponent = 3, EasingMode = EasingMode.EaseIn };
        // Midpoint of the timeline track, where the collapse ends and the orb starts.
        var mid = new Point(W / 2, _trackY);
        var blinkSb = new List<Storyboard>();
        for (int i = 0; i < _nodes.Count; i++)
            blinkSb.Add(Keys(_nodes[i].Item2, "Opacity", i * 70, (0, .2), (140, 1), (600, 0)));
        // A full-width bar centred on the track. Its transform origin of .5 makes the ScaleX
        // squeeze toward the horizontal middle; at W = 1200, a scale of .005 leaves about 6 px.
        var seamFill = new Rectangle { Width = W, Height = 2.6, Fill = new SolidColorBrush(Moon), RenderTransform = new CompositeTransform(), RenderTransformOrigin = new Windows.Foundation.Point(.5, .5), Opacity = 0 };
        Canvas.SetLeft(seamFill, 0); Canvas.SetTop(seamFill, _trackY - 1.3);
        _stage.Children.Add(seamFill);
        blinkSb.Add(Keys(seamFill, "Opacity", 600, (0, 0), (160, 1), (1100, 1)));
        blinkSb.Add(Anim(seamFill.RenderTransform, "ScaleX", 1, .005, 1100, accelerate, 700));
        // Every Canvas in the journey fades out except the 3D host, which the tunnel and carousel
        // still draw into.
        if (_journey is not null)     // 舞台里除 3D 宿主外的画布一并退场
            foreach (var uie in _journey.Children)
                if (uie is Canvas && uie != _fx3d) blinkSb.Add(FadeTo(uie, 0, 700, 600));
        if (_bigDate is not null)
            blinkSb.Add(FadeTo(_bigDate, 0, 500, 0));
        // The seam bar is removed only after every blink storyboard has finished.
        await Play(blinkSb.ToArray()); _stage.Children.Remove(seamFill);
        if (Skipped) return;

        // ── 光球从时间轴中心升到灭点 ──
        var center = new Point(W / 2, _horizon);
        // The cast requires Glow to return an element whose RenderTransform is a
        // CompositeTransform. TranslateY moves by center.Y - mid.Y, which is negative when the
        // horizon sits above the track.
        var orb = Glow(mid, 120, Moon, 204); var orbXf = (CompositeTransform)orb.RenderTransform;
        await Play(Fade(orb, 0, 1, 240),
            Anim(orbXf, "TranslateY", 0, center.Y - mid.Y, 900, new CubicEase { EasingMode = EasingMode.EaseInOut }),
            Anim(orbXf, "ScaleX", .4, 1.6, 900, accelerate), Anim(orbXf, "ScaleY", .4, 1.6, 900, accelerate));
        _stage.Children.Remove(orb);
        if (Skipped) return;

        // 进入隧道的闪光
        FlashAsync(Lavender, .3, 700);

        await TunnelAsync(center, 12, 1600, Lavender, Cyan, Pink, Mint, Moon);
        if (Skipped) return;

        // 信物环绕
        await CarouselAsync(chapters, center);
        if (Skipped) return;
        // The screen diagonal sizes the shockwaves. For 1600×900 it is about 1835.7, giving ring
        // radii of about 918, 661 and 441.
        var diag = Math.Sqrt(W * W + H * H);
        // 冲击波
        FlashAsync(Moon, .75, 1100);
        // The three rings shrink in radius and duration; the last argument is absent on the first
        // and 160 and 320 on the later two.
        Shockwave(center, Lavender, diag * .5, 1500);
        Shockwave(center, Cyan, diag * .36, 1300, 160);
        Shockwave(center, Pink, diag * .24, 1100, 320);
        Nova(center, 96, new[] { Moon, Lavender, Cyan, Pink, Mint }, 90, diag * .42);
        Burst(center, Moon, 4);
        await ShakeAsync(17);
        if (Skipped) return;

        // Item1 is the value counted up to, Item2 the unit beside it, Item3 the caption below, and
        // Item4 the gradient colour.
        var stats = new[]
        {
            (45, "天", "从 0.1.30 到今天", Lavender),
            (75, "个版本", "包括每一个凌晨的急修", Cyan),
            (17, "个版本", "最多的一天", Pink),
        };
        // Spacing is 6% of the width clamped to 40–90, so W = 1000 gives 60 and W = 500 gives 40.
        var stack = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = Math.Clamp(W * .06, 40, 90),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 0, 0, 40),
        };
        var numbers = new List<(TextBlock Tb, int To)>();
        var riseSb = new List<Storyboard>();
        for (int i = 0; i < stats.Length; i++)
        {
            var it = stats[i];
            var box = new StackPanel { Spacing = 4, Opacity = 0, RenderTransform = new CompositeTransform() };
            var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6, HorizontalAlignment = HorizontalAlignment.Center };
            // The number starts at "0" and CountUpAsync raises it. Its size is 5% of the width
            // clamped to 48–72.
            var num = new TextBlock
            {
                Text = "0",
                FontSize = Math.Clamp(W * .05, 48, 72),
                FontWeight = FontWeights.Bold,
                Foreground = VerticalGradient(Moon, it.Item4),
            };
            row.Children.Add(num);
            row.Children.Add(new TextBlock { Text = it.Item2, FontSize = 18, VerticalAlignment = VerticalAlignment.Bottom, Margin = new Thickness(0, 0, 0, 12), Foreground = new SolidColorBrush(Moon) });
            box.Children.Add(row);
            box.Children.Add(new TextBlock { Text = it.Item3, FontSize = 12, CharacterSpacing = 100, HorizontalAlignment = HorizontalAlignment.Center, Foreground = new SolidColorBrush(Windows.UI.Color.FromArgb(176, 245, 242, 255)) });
            stack.Children.Add(box);
            // Pairs each number TextBlock with its target so the count-up loop can start them
            // together.
            numbers.Add((num, it.Item1));
            // Each column's rise-in starts 220 ms after the previous one.
            riseSb.AddRange(RiseIn(box, i * 220, 22, 800));
        }
        _heroHost.Children.Clear();
        // Fading from 1 to 1 makes the host fully opaque before the stats go in, since the host is
        // faded to 0 again after them.
        Play(Fade(_heroHost, 1, 1, 1));
        _heroHost.Children.Add(stack);
        await Play(riseSb.ToArray());
        var countTasks = new List<Task>();
        for (int i = 0; i < numbers.Count; i++)
            countTasks.Add(CountUpAsync(numbers[i].Tb, numbers[i].To, 1900 + i * 260));
        await Task.WhenAll(countTasks);
        Burst(new Point(W / 2, H / 2 - 20), Moon, 3);
        await HoldAsync(3200);
        await Play(Fade(_heroHost, 1, 0, 600));
        _heroHost.Children.Clear();
        if (Skipped) return;

        // The final hero screen, shown only when nothing was skipped.
        await ShowHeroAsync("THANK  YOU", "谢谢你一路同行", "坎坷之后，旅程才刚刚开始",
            "这段故事只播放这一次。接下来的每一个版本，我们继续写给你。", "开始使用", true);
    }

    /// <summary>
    /// 各章信物排成一圈卡片，绕灭点旋转一周后沉入深处。
    /// </summary>
    private async Task CarouselAsync(IReadOnlyList<Chapter> chapters, Point center)
    {
        // The ring radius is the smallest of 26% of the width, 360 and 30% of _depth; W = 1200
        // with depth 800 gives 240.
        double radius = Math.Min(Math.Min(W * .26, 360), _depth * .3);
        double lift = radius * .5;
        // Scaled by _speed for the z-order loop and the hold time. The rotation loops use a fixed
        // 11000 ms but run only when _speed is at least 1.
        double revolutionMs = 11000 * _speed;
        var caption = AddFx(new TextBlock
        {
            Text = "这 一 路 走 来",
            FontSize = 14, CharacterSpacing = 300, Width = 400,
            TextAlignment = TextAlignment.Center,
            Foreground = new SolidColorBrush(Windows.UI.Color.FromArgb(208, 245, 242, 255)),
            Opacity = 0,
            RenderTransform = new CompositeTransform(),
        }, center.X - 200, center.Y - 44 - 110);

        var cards = new List<(Border Card, CompositeTransform3D Xf, double Angle)>();
        var enterSb = new List<Storyboard>();
        var easeOut = new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut };
        for (int i = 0; i < chapters.Count; i++)
        {
            var chapter = chapters[i];
            var card = new Border
            {
                Width = 196, Height = 88,
                Padding = new Thickness(16, 12, 16, 12),
                CornerRadius = new CornerRadius(14),
                BorderThickness = new Thickness(1),
                BorderBrush = new SolidColorBrush(Windows.UI.Color.FromArgb(160, chapter.Tint.R, chapter.Tint.G, chapter.Tint.B)),
                Background = new SolidColorBrush(Windows.UI.Color.FromArgb(240, 26, 21, 52)),
                Opacity = 0,
            };
            var body = new StackPanel { Spacing = 4 };
            body.Children.Add(new TextBlock { Text = $"{i + 1:00}   {chapter.Node}", FontSize = 12, CharacterSpacing = 120, FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(chapter.Tint) });
            body.Children.Add(new TextBlock { Text = chapter.Title, FontSize = 17, FontWeight = FontWeights.SemiBold, TextTrimming = TextTrimming.CharacterEllipsis, Foreground = new SolidColorBrush(Moon) });
            card.Child = body;
            // Subtracting half of 196×88 centres each card on the vanishing point. The 98, 44
            // passed to SetTransform3D match that half size.
            var placed = AddFx3D(card, center.X - 98, center.Y - 44);
            // Cards are spaced evenly around the ring; five chapters sit at 0, 72, 144, 216 and
            // 288 degrees.
            double angle = 360.0 * i / chapters.Count;
            var xf = SetTransform3D(placed, 98, 44, 0);
            xf.RotationY = angle;
            xf.TranslateZ = lift;
            cards.Add((placed, xf, angle));
            // Animating CenterZ from 0 to -radius moves each card's rotation centre back, which
            // spreads the cards out from one point into a ring.
            enterSb.Add(Anim3D(xf, "CenterZ", 0, -radius, 1600, easeOut, i * 40));
        }

        foreach (var (card, xf, angle) in cards)
        {
            // 转到正面时最亮，背面时压暗
            var opacityKeys = new (double, double)[25];
            for (int t = 0; t <= 24; t++)
            {
                double rad = (angle + 360.0 * t / 24) * Math.PI / 180;
                double facing = (1 + Math.Cos(rad)) / 2;
                opacityKeys[t] = (11000.0 * t / 24, .16 + .84 * Math.Pow(facing, 1.4));
            }
            // Below full speed the cards do not spin. Each keeps the static opacity of its fixed
            // angle.
            if (_speed >= 1)
            {
                StartFxLoop(Loop(Anim3D(xf, "RotationY", angle, angle + 360, 11000, null, 0)));
                StartFxLoop(Loop(Keys(card, "Opacity", 0, opacityKeys)));
            }
            else
            {
                card.Opacity = .16 + .84 * Math.Pow((1 + Math.Cos(angle * Math.PI / 180)) / 2, 1.4);
            }
        }

        // Completing this task ends the z-order loop, which is started without being awaited.
        var ordering = new TaskCompletionSource<bool>();
        OrderCarouselAsync(cards, revolutionMs, ordering.Task);
        enterSb.AddRange(RiseIn(caption, 400, 12, 800));
        Burst(center, Moon, 3);
        Nova(center, 40, new[] { Lavender, Cyan, Pink, Mint }, 40, 200);
        await Play(enterSb.ToArray());
        // Holds for at least 6000 ms, or 1.1 turns; at _speed 1 that is 12100 ms.
        await HoldAsync(Math.Max(6000, revolutionMs * 1.1));

        var easeIn = new ExponentialEase { Exponent = 3, EasingMode = EasingMode.EaseIn };
        var exitSb = new List<Storyboard> { FadeTo(caption, 0, 500, 0) };
        foreach (var (card, xf, _) in cards)
        {
            // The exit reverses the ring spread and pushes the cards deeper while they fade.
            exitSb.Add(Anim3D(xf, "CenterZ", -radius, 0, 1100, easeIn, 0));
            exitSb.Add(Anim3D(xf, "TranslateZ", lift, Deep(_depth * .6), 1100, easeIn, 0));
            exitSb.Add(FadeTo(card, 0, 1100, 0));
        }
        await Play(exitSb.ToArray());
        // Z-ordering stops only after the exit finishes, so the cards stay correctly layered while
        // they leave.
        ordering.TrySetResult(true);
        StopFxLoops();
        // Detaches every collected effect from whatever panel holds it, then empties the list.
        foreach (var fx in _fx)
        {
            if (VisualTreeHelper.GetParent(fx) is Panel parent)
                parent.Children.Remove(fx);
        }
        _fx.Clear();
    }

    /// <summary>
    /// 按卡片当前朝向刷新层级：转到前面的卡片压在后面的上方。
    /// </summary>
    private async Task OrderCarouselAsync(List<(Border Card, CompositeTransform3D Xf, double Angle)> cards, double revolutionMs, Task stop)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (!stop.IsCompleted && !Skipped)
        {
            // Spin follows elapsed time modulo one revolution; with 11000 ms, 2750 ms elapsed
            // gives 90°. It stays 0 below full speed, matching the static cards.
            double spin = _speed >= 1 ? 360.0 * (watch.ElapsedMilliseconds % Math.Max(1, revolutionMs)) / revolutionMs : 0;
            foreach (var entry in cards)
            {
                double rad = (entry.Angle + spin) * Math.PI / 180;
                // The z-index is cos × 100 rounded, so a card at 0° gets 100 (on top) and one at
                // 180° gets -100.
                Canvas.SetZIndex(entry.Card, (int)Math.Round(Math.Cos(rad) * 100));
            }
            // Refreshes every 80 ms until the stop task completes or Skipped becomes true.
            await Task.Delay(80);
        }
    }

    /// <summary>
    /// 数字从 0 缓出地数到 <paramref name="to"/>；跳过时直接落到终值。
    /// </summary>
    private async Task CountUpAsync(TextBlock target, int to, double ms)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        // The floor of 1 ms keeps the division defined when ms × _speed is zero.
        double total = Math.Max(1, ms * _speed);
        while (!Skipped)
        {
            double progress = Math.Min(1, watch.ElapsedMilliseconds / total);
            // A cubic ease-out. At progress .5 the eased value is .875, so a target of 45 shows
            // 39.
            double eased = 1 - Math.Pow(1 - progress, 3);
            target.Text = ((int)Math.Round(to * eased)).ToString();
            if (progress >= 1) break;
            await Task.Delay(16);
        }
        // Writes the exact final value whether the loop ended normally or because of a skip.
        target.Text = to.ToString();
    }

    private void OnSkipClick(object sender, RoutedEventArgs e)
    {
        // TrySetResult lets repeated clicks pass without throwing once the source is complete.
        _skipped.TrySetResult(true);
    }
}
