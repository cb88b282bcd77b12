/*
 * Plays two animated intro scenes. SnapshotAsync stacks three version cards at increasing depth on
 * RightCenter and flies them in. It then plays a rollback: the front card swings away, the middle
 * card moves to the front and the deepest card rises one step. DarkestAsync lays out error toasts
 * in one or two columns, flies them in in a fixed shuffled order, then sweeps a mint beam left to
 * right. Each toast's FixToastLaterAsync is timed to flip that toast to a fixed state as the beam
 * reaches it. After awaited steps, every method checks Skipped and returns early.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.UI.Composition;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Media.Media3D;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Composition.SystemBackdrops;
using Microsoft.Web.WebView2.Core;
using RalmeMex;
using Windows.Foundation;
using Windows.UI;
using Panel = Microsoft.UI.Xaml.Controls.Panel;
using Brush = Microsoft.UI.Xaml.Media.Brush;
using Button = Microsoft.UI.Xaml.Controls.Button;
using CheckBox = Microsoft.UI.Xaml.Controls.CheckBox;
using Color = Windows.UI.Color;
using FontFamily = Microsoft.UI.Xaml.Media.FontFamily;
using HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment;
using ProgressBar = Microsoft.UI.Xaml.Controls.ProgressBar;
using VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment;

namespace RalmeMex.Pages;

public sealed partial class IntroTutorialOverlay
{
    // --- 第一场：版本快照卡片从深处飞来 --------------------------------------
    // 3D 舞台：深度下沉 + 贴地旋转
    private async Task SnapshotAsync()
    {
        // Every card is placed at c offset by half its 220×120 size, so all cards share the same
        // centre and differ only by their 3D transform.
        var c = RightCenter;
        (string v, string sub, Color col)[] versions =
        {
            ("7.0.0", "更早的版本快照", Lavender),
            ("7.1.0", "上一个版本", Cyan),
            ("7.2.0", "当前版本", Pink),
        };
        var cards = new List<(Border el, CompositeTransform3D xf, double z, double y)>();
        for (var i = 0; i < versions.Length; i++)
        {
            // The last version is the front card at depth 0. With three versions the rest
            // positions are z −280/−140/0 and y −52/−26/0 for 7.0.0, 7.1.0 and 7.2.0.
            var depth = versions.Length - 1 - i;
            var z = -depth * 140d;
            var y = -depth * 26d;
            var el = AddFx3D(GlassCard("\uE81C", versions[i].v, versions[i].sub, versions[i].col,
                220, 120, 26), c.X - 110, c.Y - 60);
            // The pivot 110,60 is the card centre, so rotations tilt each card about its own
            // middle.
            var xf = SetTransform3D(el, 110, 60);
            cards.Add((el, xf, z, y));
        }

        var flyInEase = new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut };
        var shots = new List<Storyboard>();
        for (var i = 0; i < cards.Count; i++)
        {
            // Cards start 200 ms apart. Only the front card fades to full opacity; the deeper ones
            // stop at 0.8.
            var start = i * 200;
            shots.Add(Fade(cards[i].el, 0, i == cards.Count - 1 ? 1 : 0.8, 400, ease: null, delay: start));
            // Each card starts Deep(900) beyond its own rest z and eases back to it, so the depth
            // spacing is kept at the end of the flight.
            shots.Add(Anim3D(cards[i].xf, "TranslateZ", cards[i].z + Deep(900), cards[i].z, 1300, flyInEase, start));
            shots.Add(Anim3D(cards[i].xf, "TranslateY", cards[i].y + 60, cards[i].y, 1300, flyInEase, start));
            shots.Add(Anim3D(cards[i].xf, "RotationY", -35, -14, 1300, flyInEase, start));
            shots.Add(Anim3D(cards[i].xf, "RotationX", 30, 8, 1300, flyInEase, start));
        }

        // All fly-in storyboards run together and are awaited as one.
        await Play(shots.ToArray());
        if (Skipped)
        {
            return;
        }

        await Delay(700);
        // These index the ordering built above: top is 7.2.0, mid is 7.1.0 and deep is 7.0.0.
        var top = cards[^1];
        var mid = cards[^2];
        var deep = cards[0];

        // 回退动作：顶层卡片贴地甩走 → 中层在原位转正 → 深层浮上来
        var cubicIn = new CubicEase { EasingMode = EasingMode.EaseIn };
        var expoOut = new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut };
        // The top card starts from the RotationX 8 it landed at, tips to −100 and drops 140 while
        // fading. After 300 ms the middle card moves to z 0 and y 0, the front slot. The deep card
        // gains +140 and +26, which moves it from −280/−52 into the middle card's old slot.
        await Play(
            Anim3D(top.xf, "RotationX", 8, -100, 800, cubicIn),
            Anim3D(top.xf, "TranslateY", top.y, top.y + 140, 800, cubicIn),
            FadeTo(top.el, 0, 700, 100),
            Anim3D(mid.xf, "TranslateZ", mid.z, 0, 1000, expoOut, 300),
            Anim3D(mid.xf, "TranslateY", mid.y, 0, 1000, expoOut, 300),
            FadeTo(mid.el, 1, 600, 300),
            Anim3D(deep.xf, "TranslateZ", deep.z, deep.z + 140, 1000, expoOut, 300),
            Anim3D(deep.xf, "TranslateY", deep.y, deep.y + 26, 1000, expoOut, 300));
        Burst(c, Cyan, 3);
        Shockwave(c, Cyan, 200, 900);
        // The caption spans RightWidth centred on c. Its top sits 44 below the cards' bottom edge
        // at c.Y + 60.
        var tip = AddFx(new TextBlock
        {
            Text = "已回退到 7.1.0 · 按官方清单逐块校验",
            FontSize = 13, CharacterSpacing = 100, Width = RightWidth,
            TextAlignment = TextAlignment.Center,
            Foreground = new SolidColorBrush(Color.FromArgb(200, Cyan.R, Cyan.G, Cyan.B)),
            Opacity = 0, RenderTransform = new CompositeTransform()
        }, c.X - RightWidth / 2, c.Y + 60 + 44);
        await Play(RiseIn(tip, 0, 10, 600));
    }

    // --- 第二场：更新后的十种报错，一条条弹进来 -------------------------------
    private async Task DarkestAsync()
    {
        (string sym, string fix)[] errors =
        {
            ("The client component is running abnormally", "1.0.80.10"),
            ("回退后进游戏白屏", "1.0.80.2"),
            ("TLS 握手失败：AuthenticationException", "1.0.80.4"),
            ("本次注入失败", "1.0.80.9"),
            ("卡在「正在还原 xxx.pck」半小时", "1.0.79.0"),
            ("自检全绿，进游戏却没有 MOD", "1.0.80.5"),
            ("云端回退：需要下载 132.6 GB", "1.0.79.0"),
            ("缺少关键文件 UnityPlayer.dll", "1.0.80.3"),
            ("更新检查时有时无", "1.0.80.1"),
            ("白屏 → 无响应 → 闪退，不报错", "1.0.80.11"),
        };
        // 通知分左右两列飞进场
        const int toastHeight = 50, rowGap = 8, top = 36, margin = 28, colGap = 12;
        // The toast area starts 28 right of the text column, stops margin short of the right edge
        // and ends 60 above _trackY.
        var left = TextLeft + TextWidth + 28;
        var right = W - margin;
        double bottom = _trackY - 60;
        // 区域放得下两列就铺两列，不够就铺一列
        var avail = Math.Max(240, right - left);
        // 492 is two 240-wide columns plus the 12 gap, so each of two columns gets at least 240.
        // For example, avail 600 gives two toasts of (600 − 12) / 2 = 294.
        var columns = avail >= 492 ? 2 : 1;
        var toastWidth = columns == 2 ? (avail - colGap) / 2 : Math.Min(320, avail);
        // Each row takes 58 px. With bottom 500 this gives floor((500 − 36 + 10) / 58) = 8 rows,
        // 16 slots with two columns, and count = min(10, 16) = 10.
        var rows = Math.Max(1, (int)Math.Floor((bottom - top + 10) / (toastHeight + rowGap)));
        var count = Math.Min(errors.Length, rows * columns);
        var slots = new List<Point>();
        // Slots fill row by row, left column first, and stop at count, so only the first count
        // errors get a slot.
        for (var r = 0; r < rows && slots.Count < count; r++)
        for (var col = 0; col < columns && slots.Count < count; col++)
        {
            slots.Add(new Point(left + col * (toastWidth + colGap), top + r * (toastHeight + rowGap)));
        }

        // 固定错乱顺序（种子 1105），不靠行位也能看出随机
        var order = new List<int>();
        for (var i = 0; i < count; i++)
        {
            order.Add(i);
        }

        // This is a Fisher–Yates shuffle with a fixed seed, so the pop-in order is the same every
        // run. order[i] indexes both errors and slots, so each error keeps its own slot and only
        // its arrival time changes.
        var random = new Random(1105);
        for (var i = order.Count - 1; i > 0; i--)
        {
            var j = random.Next(i + 1);
            (order[j], order[i]) = (order[i], order[j]);
        }

        // The red glow is faded in without awaiting. It stays in _fx and is faded out later under
        // the beam.
        var red = Glow(RightCenter, Math.Max(W, H) * 0.8, Ember, 58);
        _fx.Add(red);
        _ = Play(Fade(red, 0, 1, 900));
        var toasts = new List<(Border t, CompositeTransform3D xf, Ellipse dot, TextBlock status, string fix, Point slot)>();
        var fly = new ExponentialEase { Exponent = 5, EasingMode = EasingMode.EaseOut };
        // Toasts arrive one by one. The loop ends early on skip, leaving any toasts already built
        // in place.
        for (var i = 0; i < count && !Skipped; i++)
        {
            var e = errors[order[i]];
            var slot = slots[order[i]];
            var dot = new Ellipse { Width = 8, Height = 8, Fill = new SolidColorBrush(Ember), VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 5, 0, 0) };
            var tipText = new TextBlock { Text = "未解决", FontSize = 11, Foreground = new SolidColorBrush(Color.FromArgb(204, Ember.R, Ember.G, Ember.B)) };
            var msg = new StackPanel { Spacing = 2, Children = { new TextBlock { Text = e.sym, FontSize = 12.5, TextTrimming = TextTrimming.CharacterEllipsis, Foreground = new SolidColorBrush(Moon) }, tipText } };
            var row = new Grid { ColumnSpacing = 10, ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            } };
            row.Children.Add(dot);
            Grid.SetColumn(msg, 1);
            row.Children.Add(msg);
            var toast = AddFx3D(new Border
            {
                Width = toastWidth, Height = toastHeight, Padding = new Thickness(12, 7, 12, 7),
                CornerRadius = new CornerRadius(10), BorderThickness = new Thickness(1),
                BorderBrush = new SolidColorBrush(Color.FromArgb(144, Ember.R, Ember.G, Ember.B)),
                Background = new SolidColorBrush(Color.FromArgb(238, 38, 16, 30)),
                Child = row, Opacity = 0
            }, slot.X, slot.Y);
            // The pivot is the toast centre, matching the card setup.
            var xf = SetTransform3D(toast, toastWidth / 2, toastHeight / 2);
            toasts.Add((toast, xf, dot, tipText, e.fix, slot));
            // This reuses the seeded random, so the left or right tilt of each toast is also the
            // same every run.
            var side = random.Next(2) == 0 ? -1 : 1;
            _ = Play(
                Fade(toast, 0, 1, 220),
                Anim3D(xf, "TranslateZ", Deep(760), 0, 900, fly),
                Anim3D(xf, "RotationX", 55, 0, 900, fly),
                Anim3D(xf, "RotationY", side * 28, 0, 900, fly));
            // The screen shakes on toasts 0, 3, 6 and 9. Neither the shake nor the fly-in is
            // awaited, so consecutive fly-ins overlap.
            if (i % 3 == 0)
            {
                ShakeAsync(4);
            }

            await Delay(230);
        }

        if (Skipped)
        {
            return;
        }

        await Delay(2200);
        ShakeAsync(9);
        FlashAsync(Ember, 0.16, 500);
        await Delay(700);
        if (Skipped)
        {
            return;
        }

        // 修复光从左往右扫过，扫到哪条通知，哪条就翻面修好
        var beamStart = left - 160 - 20;
        var beamEnd = W + 20;
        var grad = new LinearGradientBrush { StartPoint = new Point(0, .5), EndPoint = new Point(1, .5) };
        grad.GradientStops.Add(new GradientStop { Color = Color.FromArgb(0, Mint.R, Mint.G, Mint.B), Offset = 0 });
        grad.GradientStops.Add(new GradientStop { Color = Color.FromArgb(112, Mint.R, Mint.G, Mint.B), Offset = 0.75 });
        grad.GradientStops.Add(new GradientStop { Color = Color.FromArgb(224, Mint.R, Mint.G, Mint.B), Offset = 0.97 });
        grad.GradientStops.Add(new GradientStop { Color = Color.FromArgb(0, Mint.R, Mint.G, Mint.B), Offset = 1 });
        var beamTr = new CompositeTransform();
        AddFx(new Rectangle { Width = 160, Height = bottom + 30, Fill = grad, RenderTransform = beamTr }, 0, 0);
        _ = Play(
            Anim(beamTr, "TranslateX", beamStart, beamEnd, 2000),
            FadeTo(red, 0, 2000));
        var fixes = new List<Task>();
        foreach (var t in toasts)
        {
            // This is the time at which the beam's right edge reaches the toast centre. For
            // example, left 700, W 1400 and width 294 give beamStart 520, a span of 900 and a
            // centre of 847, so the delay is (847 − 680) / 900 × 2000 ≈ 371 ms. Negative delays
            // are clamped to 0.
            double delay = (t.slot.X + toastWidth * 0.5 - (beamStart + 160)) / (beamEnd - beamStart) * 2000;
            fixes.Add(FixToastLaterAsync(t.t, t.xf, t.dot, t.status, t.fix, Math.Max(0, delay)));
        }
        // Each fix task ends early on skip, so this wait ends promptly when the tutorial is
        // skipped.
        await Task.WhenAll(fixes);
        if (Skipped)
        {
            return;
        }

        // The closing flash, burst and nova are not awaited, so DarkestAsync returns while they
        // still play.
        FlashAsync(Mint, 0.18, 700);
        Burst(RightCenter, Mint, 4);
        Nova(RightCenter, 44, new[] { Mint, Moon, Cyan }, 60, 260, 0);
    }

    /// <summary>
    /// It waits until the beam arrives, then recolours the dot, status text, border and background
    /// from ember to mint, with the status showing the fix string. It spins the toast once, pauses
    /// 700 ms and tilts it back while sinking Deep(320). The fade stops at 0.3, so fixed toasts
    /// stay faintly visible.
    /// </summary>
    private async Task FixToastLaterAsync(Border toast, CompositeTransform3D xf, Ellipse dot, TextBlock status, string fix, double delay)
    {
        await Delay(delay);
        if (Skipped)
        {
            return;
        }

        dot.Fill = new SolidColorBrush(Mint);
        status.Text = $"已修复 · {fix}";
        status.Foreground = new SolidColorBrush(Mint);
        toast.BorderBrush = new SolidColorBrush(Color.FromArgb(144, Mint.R, Mint.G, Mint.B));
        toast.Background = new SolidColorBrush(Color.FromArgb(238, 16, 36, 30));
        // 翻面转一圈，停一会再向后沉下去
        var back = new BackEase { Amplitude = 0.6, EasingMode = EasingMode.EaseOut };
        await Play(Anim3D(xf, "RotationY", 0, 360, 700, back));
        await Delay(700);
        var sink = new CubicEase { EasingMode = EasingMode.EaseIn };
        await Play(
            Anim3D(xf, "RotationX", 0, -65, 1000, sink),
            Anim3D(xf, "TranslateZ", 0, Deep(320), 1000, sink),
            FadeTo(toast, 0.3, 1000));
    }
}
