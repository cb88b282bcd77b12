/*
 * Builds and animates the tutorial overlay's visual layers: a gradient backdrop with drifting
 * glows and twinkling stars, a spotlight frame with an outline ring that tracks a target
 * rectangle, fake cursors, and the closing finale. Scene items are faded out and detached
 * together, while endless storyboards pile up in _loops until ExitAsync stops them after the root
 * fades. The finale clears the card and scene, widens the spotlight past the screen edges, bursts
 * eight cursors outward with three expanding frames, then shows the closing hero panel. SetSpot
 * and MoveSpotAsync both record the target in _spotRect, so each move starts from the last target.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.UI;

namespace RalmeMex.Pages;

public sealed partial class IntroTutorialOverlay : UserControl
{
    // ============ building blocks ============

    private static Border NumberBadge(int number, Color tint, double size)
    {
        // A corner radius of half the size makes the badge a circle, and the digit is half the
        // badge height, so a size of 24 gives 12-point text.
        return new Border
        {
            Width = size, Height = size,
            CornerRadius = new CornerRadius(size / 2),
            Background = new SolidColorBrush(tint),
            BorderThickness = new Thickness(1.5),
            BorderBrush = new SolidColorBrush(Color.FromArgb(230, 20, 16, 40)),
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Top,
            Child = new TextBlock
            {
                Text = number.ToString(),
                FontSize = size * 0.5,
                FontWeight = FontWeights.Bold,
                Foreground = new SolidColorBrush(Color.FromArgb(255, 20, 16, 40)),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            },
        };
    }

    private async Task DismissSceneAsync()
    {
        _badgeSpots.Clear();
        // Badge spots are cleared even when there is nothing to fade.
        if (_sceneItems.Count == 0) return;
        // Copying and then clearing means anything added to _sceneItems during the await belongs
        // to the next scene and is not removed here.
        var fading = new List<UIElement>(_sceneItems);
        _sceneItems.Clear();
        var stories = new List<Storyboard>();
        foreach (var e in fading) stories.Add(Fade(e, 1, 0, 300));
        await Play(stories.ToArray());
        foreach (var e in fading)
        {
            // stop any live sweep glow first so its loop cannot bind a removed visual
            if (e is Rectangle r && r.Tag is Storyboard stop) stop.Stop();
            // Only elements whose parent is a Panel are detached; any others stay in the tree at
            // zero opacity.
            if (VisualTreeHelper.GetParent(e) is Panel p) p.Children.Remove(e);
        }
    }

    /// <summary>
    /// Shown only when BOTH the element and every ancestor up to <paramref name="root"/> really display anything.
    /// </summary>
    private static bool IsShown(FrameworkElement element, FrameworkElement root)
    {
        // Elements under 16 by 12 pixels count as hidden even when they are visible.
        if (element.ActualWidth < 16 || element.ActualHeight < 12) return false;
        // The walk starts at the element itself and must reach root; an element outside root runs
        // out of parents and falls through to false.
        for (DependencyObject n = element; n is not null; n = VisualTreeHelper.GetParent(n))
        {
            // Near-zero opacity, below 0.05, is treated the same as collapsed.
            if (n is UIElement ui && (ui.Visibility != Visibility.Visible || ui.Opacity < 0.05)) return false;
            if (n == root) return true;
        }
        return false;
    }

    private static Rect? ClipRect(Rect a, Rect b)
    {
        double left = Math.Max(a.Left, b.Left), top = Math.Max(a.Top, b.Top);
        double right = Math.Min(a.Right, b.Right), bottom = Math.Min(a.Bottom, b.Bottom);
        // For (0,0,100,50) and (90,40,50,50) the overlap is left 90, top 40, right 100, bottom 50,
        // giving a 10 by 10 rect; disjoint rects give a negative span and return null, as does any
        // overlap under 1 pixel.
        return right - left >= 1 && bottom - top >= 1 ? new Rect(left, top, right - left, bottom - top) : null;
    }


    // ============ finale ============

    private async Task PlayFinaleAsync()
    {
        await Task.WhenAll(HideCardAsync(), DismissSceneAsync());
        // The centre is taken once, so every burst element shares the same origin.
        double cx = W / 2, cy = H / 2;
        await Play(Fade(_main.Root, 1, 0, 300));
        // Trail fades are not awaited, and each starts from its own alpha so it does not jump to
        // full opacity first.
        foreach (var t in _trail) _ = Play(Fade(t.Root, t.Alpha, 0, 300));
        // Growing the spotlight to a rect 40 pixels beyond every edge pushes its border off screen
        // while the backdrop and ambient layer come back up.
        await Task.WhenAll(UnzoomPageAsync(), MoveSpotAsync(new Rect(-40, -40, W + 80, H + 80), 700), Play(Fade(_backdrop, 0, 1, 700, new CubicEase { EasingMode = EasingMode.EaseInOut }, 200), Fade(_ambient, 0.35, 1, 700, null, 200)));
        _spotLayer.Opacity = 0;
        // Skip can happen during the awaits above, so it is checked only after they finish.
        if (Skipped) return;
        Burst(new Point(cx, cy), Moon, 4);
        var colors = new[] { Cyan, Lavender, Pink, Mint };
        var tasks = new List<Task>();
        var spawned = new List<FakeCursor>();
        for (int i = 0; i < 8; i++)
        {
            // The π/8 offset rotates the ring by 22.5°, so cursor 0 heads at 22.5° and cursor 2 at
            // 112.5°, and none fly straight along an axis.
            double angle = 2 * Math.PI * i / 8 + Math.PI / 8;
            // Colours cycle every four cursors, so cursors i and i+4, which fly in opposite
            // directions, share a colour.
            var c = new FakeCursor(Moon, colors[i % 4], 1.05, 1);
            c.Jump(new Point(cx, cy));
            _cursorLayer.Children.Add(c.Root);
            spawned.Add(c);
            // Destinations lie on an ellipse 330 wide by 230 tall in radius.
            var dest = new Point(cx + Math.Cos(angle) * 330, cy + Math.Sin(angle) * 230);

            // Each cursor travels for 900 ms with a steep ease-out, and its 500 ms fade is offset
            // by 450 ms, ending just after the flight.
            tasks.Add(Play(new[]
            {
                Anim(c.Xf, "TranslateX", cx, dest.X, 900, new ExponentialEase { Exponent = 5, EasingMode = EasingMode.EaseOut }),
                Anim(c.Xf, "TranslateY", cy, dest.Y, 900, new ExponentialEase { Exponent = 5, EasingMode = EasingMode.EaseOut }),
                Fade(c.Root, 1, 0, 500, null, 450),
            }));
        }
        // The frames grow to 160×100, 280×180 and 400×260, staggered by 0, 140 and 280 ms, using
        // the first three colours.
        for (int i = 0; i < 3; i++) tasks.Add(ExpandFrameAsync(new Point(cx, cy), 160 + i * 120, 100 + i * 80, colors[i], i * 140));
        await Task.WhenAll(tasks);
        RemoveAll(spawned);
        if (Skipped) return;
        // IncludeJourney switches both the second message line and the button label.
        await ShowHeroAsync("ALL  SET", "一切就绪", "愿你每一次启程都顺利，旅行者。",
            IncludeJourney ? "遇到问题时，侧边栏的「环境自检」和「文档」随时都在。\n开始之前，想听听这个启动器是怎么一路走过来的吗？" : "遇到问题时，侧边栏的「环境自检」和「文档」随时都在。",
            IncludeJourney ? "听听我们的故事" : "开始使用", false);
    }

    private async Task ExitAsync()
    {
        // Disabling the skip button stops it from being clicked while the exit plays.
        _skipButton.IsEnabled = false;
        // Fade and a slight 1.035 zoom run together over 480 ms.
        await Play(
            Fade(_root, 1, 0, 480, new CubicEase { EasingMode = EasingMode.EaseIn }),
            Anim(_rootXf, "ScaleX", 1, 1.035, 480, new CubicEase { EasingMode = EasingMode.EaseIn }),
            Anim(_rootXf, "ScaleY", 1, 1.035, 480, new CubicEase { EasingMode = EasingMode.EaseIn }));
        // Stop errors are swallowed so one failing loop cannot keep the rest running or block
        // RestoreContent.
        foreach (var s in _loops) { try { s.Stop(); } catch { } }
        _loops.Clear();
        RestoreContent();
    }


    // ============ scene ============

    private void BuildBackdrop()
    {
        // The gradient runs diagonally from the top-left to the bottom-right corner.
        var b = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(1, 1) };
        b.GradientStops.Add(new GradientStop { Color = NightA, Offset = 0 });
        b.GradientStops.Add(new GradientStop { Color = NightB, Offset = 1 });
        _backdrop.Background = b;
    }

    private void BuildSpotlight()
    {
        // The spot's border lies outside the target rect, which is why every placement offsets it
        // by SpotThickness.
        _spot.BorderThickness = new Thickness(SpotThickness);
        _spot.BorderBrush = new SolidColorBrush(SpotDim);
        _spot.RenderTransform = _spotXf;
        _spotLayer.Children.Add(_spot);

        _ring.BorderThickness = new Thickness(2);
        _ring.CornerRadius = new CornerRadius(10);
        _ring.BorderBrush = new SolidColorBrush(Color.FromArgb(230, Lavender.R, Lavender.G, Lavender.B));
        _ring.RenderTransform = _ringXf;
        _spotLayer.Children.Add(_ring);
    }

    private void SetSpot(Rect r)
    {
        _spotRect = r;
        // For rect (100,50,200,80) with thickness T, the spot sits at (100−T, 50−T) with size
        // (200+2T, 80+2T), so the border's inner edge meets the rect. The ring is 1 pixel larger
        // on each side, so its 2-pixel border straddles the rect's edge.
        _spotXf.TranslateX = r.X - SpotThickness;
        _spotXf.TranslateY = r.Y - SpotThickness;
        _spot.Width = r.Width + 2 * SpotThickness;
        _spot.Height = r.Height + 2 * SpotThickness;
        _ringXf.TranslateX = r.X - 1;
        _ringXf.TranslateY = r.Y - 1;
        _ring.Width = r.Width + 2;
        _ring.Height = r.Height + 2;
    }

    private Task MoveSpotAsync(Rect to, double ms)
    {
        // _spotRect is overwritten before the animation runs, so a following move starts from this
        // target even if this one has not finished.
        var from = _spotRect;
        _spotRect = to;
        var ease = new CubicEase { EasingMode = EasingMode.EaseInOut };
        return Play(
            Anim(_spotXf, "TranslateX", from.X - SpotThickness, to.X - SpotThickness, ms, ease),
            Anim(_spotXf, "TranslateY", from.Y - SpotThickness, to.Y - SpotThickness, ms, ease),
            Anim(_spot, "Width", from.Width + 2 * SpotThickness, to.Width + 2 * SpotThickness, ms, ease, 0, true),
            Anim(_spot, "Height", from.Height + 2 * SpotThickness, to.Height + 2 * SpotThickness, ms, ease, 0, true),
            Anim(_ringXf, "TranslateX", from.X - 1, to.X - 1, ms, ease),
            Anim(_ringXf, "TranslateY", from.Y - 1, to.Y - 1, ms, ease),
            Anim(_ring, "Width", from.Width + 2, to.Width + 2, ms, ease, 0, true),
            Anim(_ring, "Height", from.Height + 2, to.Height + 2, ms, ease, 0, true));
    }

    private void StartAmbient()
    {
        // Each glow has a different period, so the three never drift in step.
        AddGlow(new Point(W * 0.18, H * 0.22), 620, Lavender, 85, 60, 40, 9000);
        AddGlow(new Point(W * 0.82, H * 0.78), 560, Cyan, 64, -50, -30, 11000);
        AddGlow(new Point(W * 0.7, H * 0.18), 380, Pink, 46, -30, 40, 8000);

        // A fixed seed gives the same star layout on every run.
        var rng = new Random(20261204);
        for (int i = 0; i < 26; i++)
        {
            // Stars are 1.6 to 4.8 pixels wide, with alpha between 120 and 239.
            double size = 1.6 + rng.NextDouble() * 3.2;
            var star = new Ellipse { Width = size, Height = size };
            star.Fill = new SolidColorBrush(Color.FromArgb((byte)(120 + rng.Next(120)), 245, 242, 255));
            star.RenderTransform = new CompositeTransform();
            star.Opacity = 0;
            Canvas.SetLeft(star, rng.NextDouble() * W);
            Canvas.SetTop(star, rng.NextDouble() * H);
            _ambient.Children.Add(star);
            // Each star has its own 4.2 to 9.4 second period and up to 2.4 seconds of start delay,
            // which desynchronises the field.
            double period = 4200 + rng.NextDouble() * 5200;
            double begin = rng.NextDouble() * 2400;
            var xf = (CompositeTransform)star.RenderTransform;
            var loop = new Storyboard { RepeatBehavior = RepeatBehavior.Forever };
            loop.Children.Add(Anim(xf, "TranslateY", 0, -(40 + rng.NextDouble() * 90), period,
                new SineEase { EasingMode = EasingMode.EaseInOut }, begin));
            loop.Children.Add(Anim(xf, "TranslateX", 0, rng.NextDouble() * 30 - 15, period,
                new SineEase { EasingMode = EasingMode.EaseInOut }, begin));
            // The twinkle lasts half a period and auto-reverses, so it spans the full drift
            // period. The star is back at zero opacity when the loop restarts, which hides the
            // jump back to its origin.
            var twinkle = Anim(star, "Opacity", 0, 0.9, period / 2, new SineEase { EasingMode = EasingMode.EaseInOut }, begin);
            twinkle.AutoReverse = true;
            loop.Children.Add(twinkle);
            _loops.Add(loop);
            loop.Begin();
        }
    }

    private void AddGlow(Point center, double size, Color tint, byte alpha, double driftX, double driftY, double ms)
    {
        var brush = new RadialGradientBrush();
        brush.GradientStops.Add(new GradientStop { Color = Color.FromArgb(alpha, tint.R, tint.G, tint.B), Offset = 0 });
        brush.GradientStops.Add(new GradientStop { Color = Color.FromArgb(0, tint.R, tint.G, tint.B), Offset = 1 });
        var glow = new Ellipse { Width = size, Height = size, Fill = brush };
        glow.RenderTransform = new CompositeTransform();
        Canvas.SetLeft(glow, center.X - size / 2);
        Canvas.SetTop(glow, center.Y - size / 2);
        // Each glow sits in its own canvas that ignores hit testing, so it can be placed
        // absolutely without blocking input.
        _backdrop.Children.Add(new Canvas { IsHitTestVisible = false, Children = { glow } });
        var xf = (CompositeTransform)glow.RenderTransform;
        // AutoReverse on the storyboard makes each glow drift out and back smoothly instead of
        // snapping home.
        var loop = new Storyboard { RepeatBehavior = RepeatBehavior.Forever, AutoReverse = true };
        loop.Children.Add(Anim(xf, "TranslateX", 0, driftX, ms, new SineEase { EasingMode = EasingMode.EaseInOut }));
        loop.Children.Add(Anim(xf, "TranslateY", 0, driftY, ms, new SineEase { EasingMode = EasingMode.EaseInOut }));
        _loops.Add(loop);
        loop.Begin();
    }

    private void BuildCursors()
    {
        _trail = new[]
            { new FakeCursor(Lavender, Lavender, 1.2, 0.34), new FakeCursor(Cyan, Cyan, 1.2, 0.18) };
        _main = new FakeCursor(Moon, Color.FromArgb(255, 42, 34, 74), 1.2);
        // Trail cursors are added before the main cursor so the main one draws on top.
        foreach (var t in _trail)
        {
            t.Root.Opacity = 0;
            _cursorLayer.Children.Add(t.Root);
        }
        _main.Root.Opacity = 0;
        _cursorLayer.Children.Add(_main.Root);
    }
}
