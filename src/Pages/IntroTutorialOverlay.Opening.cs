/*
 * Plays the intro overlay's opening show in six stages. First a warp burst from the centre. Then
 * four colour-coded fake cursors fly in and drag selection boxes out of which four entry cards
 * appear. A swarm of eight more cursors draws its own boxes around them before every cursor clicks
 * a card at once. Finally the cards and cursors are pulled into a glowing core that bursts into
 * the welcome card. Elements go onto the _stage, _cursorLayer and _flashLayer canvases, and each
 * stage removes what it added, either when its animations finish or when the shared Skipped flag
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.UI;

namespace RalmeMex.Pages;

/// <summary>
/// 初版开场引导：星穹空间折跃。
/// 设计目标：强烈的视觉冲击 + 高级感 + 交互演示（假鼠标代为点击），可点跳过。
/// </summary>
public sealed partial class IntroTutorialOverlay : UserControl
{
    /// <summary>
    /// Stages run strictly in order, each awaited before the next. After most stages the method
    /// tests Skipped and removes every cursor, card and swarm element created so far, so an early
    /// return leaves nothing on the layers.
    /// </summary>
    private async Task PlayOpeningAsync()
    {
        var cx = W / 2;
        // The visual centre sits 10 px above the middle of the W×H area. Every tile rect, the
        // cluster rect and the final gather point derive from cx and cy.
        var cy = H / 2 - 10;
        var center = new Point(cx, cy);

        // 1) 折跃：从中心炸开一圈彩虹星丝
        await WarpAsync(center, 1300);
        if (Skipped) return;

        // 2) 四只鼠标从四角飞入，停在各自卡片的起点
        var tiles = new (Rect Rect, Point Start, Point End, Point Origin, Color Tint, string Glyph, string Name, string Detail)[]
        {
            (new Rect(cx - 11 - 232, cy - 11 - 92, 232, 92), default, default, new Point(-60, -60), Cyan, "\uE768", "一键启动", "确认状态，直接进入提瓦特"),
            (new Rect(cx + 11, cy - 11 - 92, 232, 92), default, default, new Point(W + 60, -60), Lavender, "\uE896", "更新 · 回退", "增量更新与版本回退"),
            (new Rect(cx - 11 - 232, cy + 11, 232, 92), default, default, new Point(-60, H + 60), Pink, "\uEA86", "插件 · MOD", "帧率、相机与换装 MOD"),
            (new Rect(cx + 11, cy + 11, 232, 92), default, default, new Point(W + 60, H + 60), Mint, "\uE9D9", "自检 · 修复", "逐项排查，一键修好"),
        };
        // Each tile's drag runs from its outer corner to its inner corner. For tile 0 (top-left)
        // Start is (Left, Top) and End is (Right, Bottom); for tile 3 (bottom-right) Start is
        // (Right, Bottom) and End is (Left, Top).
        for (var i = 0; i < tiles.Length; i++)
        {
            var rect = tiles[i].Rect;
            var onLeft = i % 2 == 0;
            var onTop = i < 2;
            tiles[i].Start = new Point(onLeft ? rect.Left : rect.Right, onTop ? rect.Top : rect.Bottom);
            tiles[i].End = new Point(onLeft ? rect.Right : rect.Left, onTop ? rect.Bottom : rect.Top);
        }

        var cursors = new FakeCursor[tiles.Length];
        for (var i = 0; i < tiles.Length; i++)
        {
            cursors[i] = new FakeCursor(Moon, tiles[i].Tint, 1.15, 1);
            // Each cursor begins hidden, 60 px beyond the corner named by its Origin, then fades
            // in while it flies to the tile's Start.
            cursors[i].Jump(tiles[i].Origin);
            cursors[i].Root.Opacity = 0;
            _cursorLayer.Children.Add(cursors[i].Root);
        }

        var beat = new List<Task>();
        for (var i = 0; i < tiles.Length; i++)
        {
            // Cursors enter 110 ms apart: cursor 3 starts its fade and arc at 330 ms.
            var stagger = i * 110;
            beat.Add(Play(Fade(cursors[i].Root, 0, 1, 260, delay: stagger)));
            beat.Add(MoveAsync(cursors[i], tiles[i].Start, 820, stagger, arc: true));
        }
        await Task.WhenAll(beat);
        if (Skipped)
        {
            RemoveAll(cursors);
            return;
        }

        // 3) 鼠标拖出选框，四张入口卡片在框内浮现
        var marquees = new Rectangle[tiles.Length];
        var drags = new List<Task>();
        for (var i = 0; i < tiles.Length; i++)
        {
            marquees[i] = CreateMarquee(tiles[i].Start, tiles[i].End, tiles[i].Tint);
            drags.Add(DragAsync(cursors[i], marquees[i], tiles[i].Start, tiles[i].End, 620, i * 60));
        }
        await Task.WhenAll(drags);

        var cards = new Border[tiles.Length];
        var materialize = new List<Storyboard>();
        for (var i = 0; i < tiles.Length; i++)
        {
            cards[i] = CreateTile(tiles[i].Rect, tiles[i].Tint, tiles[i].Glyph, tiles[i].Name, tiles[i].Detail);
            // The materialize scale and the later pulse and gather animations all drive this same
            // CompositeTransform of the card.
            var tf = (CompositeTransform)cards[i].RenderTransform;
            materialize.Add(Fade(cards[i], 0, 1, 380, new CubicEase { EasingMode = EasingMode.EaseOut }, i * 50));
            materialize.Add(Anim(tf, "ScaleX", 0.94, 1, 520, new BackEase { EasingMode = EasingMode.EaseOut, Amplitude = 0.45 }, i * 50));
            materialize.Add(Anim(tf, "ScaleY", 0.94, 1, 520, new BackEase { EasingMode = EasingMode.EaseOut, Amplitude = 0.45 }, i * 50));
            // The marquee starts fading 120 ms after its card so the box is briefly visible around
            // the appearing card.
            materialize.Add(Fade(marquees[i], 1, 0, 420, delay: 120 + i * 50));

            var rect = tiles[i].Rect;
            Nova(new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2), 10, new[] { tiles[i].Tint, Moon }, 70, 150, i * 50);
        }
        await Play(materialize.ToArray());
        // Marquees are removed once the storyboards finish, whether or not the show was skipped.
        RemoveAll(marquees);
        if (Skipped)
        {
            RemoveAll(cursors);
            RemoveAll(cards);
            return;
        }

        // 4) 鼠标潮涌入，所有鼠标落到卡片上一齐点击
        var cluster = new Rect(cx - 232 - 11, cy - 92 - 11, 486, 206);
        var swarm = await SwarmAsync(center, cluster);
        if (Skipped)
        {
            RemoveAll(cursors);
            RemoveAll(swarm);
            RemoveAll(cards);
            return;
        }

        // A fixed seed makes the swarm's landing spots the same on every run.
        var rnd = new Random(4);
        var reassemble = new List<Task>();
        for (var i = 0; i < tiles.Length; i++)
        {
            var r = tiles[i].Rect;
            // The four lead cursors land at 62%/58% of their tile, to the right of the swarm
            // cursors, which land between 18% and 48% of the width.
            reassemble.Add(MoveAsync(cursors[i], new Point(r.X + r.Width * 0.62, r.Y + r.Height * 0.58), 420, 0, arc: false));
        }
        for (var i = 0; i < swarm.Count; i++)
        {
            var r = tiles[i % tiles.Length].Rect;
            var goal = new Point(r.X + r.Width * (0.18 + rnd.NextDouble() * 0.3), r.Y + r.Height * (0.25 + rnd.NextDouble() * 0.5));
            reassemble.Add(MoveAsync(swarm[i], goal, 520, i * 22, arc: true));
        }
        await Task.WhenAll(reassemble);
        await Delay(90);

        var clicks = new List<Task>();
        for (var i = 0; i < tiles.Length; i++)
        {
            var r = tiles[i].Rect;
            clicks.Add(ClickAsync(cursors[i], tiles[i].Tint, quiet: true));
            clicks.Add(PulseAsync((CompositeTransform)cards[i].RenderTransform));
            Shockwave(new Point(r.X + r.Width / 2, r.Y + r.Height / 2), tiles[i].Tint, 300, 1000, i * 40);
        }
        for (var i = 0; i < swarm.Count; i++)
        {
            clicks.Add(ClickAsync(swarm[i], tiles[i % tiles.Length].Tint));
        }
        clicks.Add(FlashAsync(Lavender, 0.18, 480));
        clicks.Add(ShakeAsync(7));
        await Task.WhenAll(clicks);
        await Delay(380);
        if (Skipped)
        {
            RemoveAll(cursors);
            RemoveAll(swarm);
            RemoveAll(cards);
            return;
        }

        // 5) 卡片与鼠标潮追光核收拢，光核爆发（第二次折跃）
        var gather = new List<Storyboard>();
        // An exponent-3 ease-in starts slowly and accelerates, so cards and cursors appear sucked
        // into the centre.
        var suck = new ExponentialEase { EasingMode = EasingMode.EaseIn, Exponent = 3 };
        for (var i = 0; i < tiles.Length; i++)
        {
            var r = tiles[i].Rect;
            var tf = (CompositeTransform)cards[i].RenderTransform;
            // The offset moves the card centre onto (cx, cy). For tile 0 the centre is (cx−127,
            // cy−57), so dx = 127 and dy = 57.
            var dx = cx - (r.X + r.Width / 2);
            var dy = cy - (r.Y + r.Height / 2);
            gather.Add(Anim(tf, "TranslateX", 0, dx, 620, suck, i * 30));
            gather.Add(Anim(tf, "TranslateY", 0, dy, 620, suck, i * 30));
            gather.Add(Anim(tf, "ScaleX", 1, 0.12, 620, suck, i * 30));
            gather.Add(Anim(tf, "ScaleY", 1, 0.12, 620, suck, i * 30));
            // Left-column tiles (even i) spin −40° and right-column tiles +40° as they shrink to
            // 12%.
            gather.Add(Anim(tf, "Rotation", 0, i % 2 == 0 ? -40 : 40, 620, suck, i * 30));
            gather.Add(Fade(cards[i], 1, 0, 300, delay: 360 + i * 30));
        }
        var everyone = new List<FakeCursor>(cursors);
        everyone.AddRange(swarm);
        for (var i = 0; i < everyone.Count; i++)
        {
            var fc = everyone[i];
            gather.Add(Anim(fc.Xf, "TranslateX", fc.X, cx, 600, suck, i * 15));
            gather.Add(Anim(fc.Xf, "TranslateY", fc.Y, cy, 600, suck, i * 15));
            gather.Add(Fade(fc.Root, 1, 0, 260, delay: 380 + i * 15));
            fc.X = cx;
            fc.Y = cy;
        }
        var core = Glow(center, 120, Moon, 204);
        gather.Add(Fade(core, 0, 1, 620, suck));
        await Play(gather.ToArray());
        // everyone holds both the four lead cursors and the swarm, so one call clears them all.
        RemoveAll(everyone);
        RemoveAll(cards);
        if (Skipped)
        {
            _stage.Children.Remove(core);
            return;
        }
        // From here the effects are started without awaiting. The core removes itself after its
        // 700 ms fade, and the flash removes itself when its keyframes end.
        PlayThenRemove(core, Fade(core, 1, 0, 700));
        FlashAsync(Moon, 0.62, 760);
        // Three staggered rings (0, 140, 280 ms) reach 0.6, 0.5 and 0.4 of the diagonal.
        Shockwave(center, Moon, Math.Sqrt(W * W + H * H) * 0.6, 1300);
        Shockwave(center, Lavender, Math.Sqrt(W * W + H * H) * 0.5, 1500, 140);
        Shockwave(center, Cyan, Math.Sqrt(W * W + H * H) * 0.4, 1600, 280);
        Nova(center, 64, new[] { Moon, Lavender, Cyan, Pink, Mint }, 180, 520);
        _ = ShakeAsync(13);
        Burst(center, Lavender, 3);

        // 6) 欢迎卡在中心生长出来，继续教“做什么”
        await ShowHeroAsync(
            "WELCOME,  TRAVELER",
            "Columbia Launcher",
            "哥伦比娅启动器",
            "启动、更新、MOD 与修复，一处安放。\n接下来花两分钟，带你认识这里的每一扇门。",
            "开始探索",
            true);
    }

    // ---------------------------------------------------------------- 空间折跃

    private async Task WarpAsync(Point c, double ms)
    {
        // A fixed seed gives the same 84-streak pattern each time. reach is 0.62 of the diagonal
        // and sets how far the streaks fly.
        var rnd = new Random(77);
        var reach = Math.Sqrt(W * W + H * H) * 0.62;
        var streakColors = new[] { Moon, Lavender, Cyan, Moon, Pink };
        var boards = new List<Storyboard>();
        var streaks = new List<UIElement>();
        var in3 = new ExponentialEase { EasingMode = EasingMode.EaseIn, Exponent = 3 };
        for (var i = 0; i < 84; i++)
        {
            var deg = rnd.NextDouble() * 360;
            var rad = deg * Math.PI / 180;
            var color = streakColors[i % streakColors.Length];
            // The gradient runs from transparent at the left end to nearly opaque at the right, so
            // each streak has a bright head and a fading tail.
            var grad = new LinearGradientBrush { StartPoint = new Point(0, .5), EndPoint = new Point(1, .5) };
            grad.GradientStops.Add(new GradientStop { Color = Color.FromArgb(0, color.R, color.G, color.B), Offset = 0 });
            grad.GradientStops.Add(new GradientStop { Color = Color.FromArgb(240, color.R, color.G, color.B), Offset = 1 });
            var xf = new CompositeTransform { Rotation = deg };
            var streak = new Rectangle
            {
                Width = 40 + rnd.NextDouble() * 150,
                Height = 1.2 + rnd.NextDouble() * 1.8,
                RadiusX = 1,
                RadiusY = 1,
                Fill = grad,
                Opacity = 0,
                RenderTransform = xf,
                RenderTransformOrigin = new Point(0, .5),
            };
            Canvas.SetLeft(streak, c.X);
            Canvas.SetTop(streak, c.Y - streak.Height / 2);
            _stage.Children.Add(streak);
            streaks.Add(streak);

            // Each streak travels along its angle from 8–118 px out to between 0.7 and 1.2 times
            // reach, stretching from 0.1 to 2.2 times its width.
            var near = 8 + rnd.NextDouble() * 110;
            var far = reach * (0.7 + rnd.NextDouble() * 0.5);
            // Start times spread over the first half of ms, and durations are 40–65% of ms. With
            // ms = 1300 a streak can begin at 650 ms and last 845 ms, ending by 1495 ms, so the
            // storyboards can run past ms.
            var delay = rnd.NextDouble() * ms * 0.5;
            var dur = ms * (0.4 + rnd.NextDouble() * 0.25);
            boards.Add(Anim(xf, "TranslateX", Math.Cos(rad) * near, Math.Cos(rad) * far, dur, in3, delay));
            boards.Add(Anim(xf, "TranslateY", Math.Sin(rad) * near, Math.Sin(rad) * far, dur, in3, delay));
            boards.Add(Anim(xf, "ScaleX", 0.1, 2.2, dur, in3, delay));
            // Opacity rises over the first 30% of the duration, holds until 80%, then drops to 0
            // at the end.
            boards.Add(Keys(streak, "Opacity", delay, (0, 0), (dur * 0.3, 1), (dur * 0.8, 1), (dur, 0)));
        }

        var core = Glow(c, 90, Lavender, 170);
        // The core glow peaks at 85% of ms and is back to 0 at ms, while scaling from 0.3 to 2.6.
        boards.Add(Keys(core, "Opacity", 0, (0, 0), (ms * 0.6, 0.9), (ms * 0.85, 1), (ms, 0)));
        var cxf = (CompositeTransform)core.RenderTransform;
        boards.Add(Anim(cxf, "ScaleX", 0.3, 2.6, ms, in3));
        boards.Add(Anim(cxf, "ScaleY", 0.3, 2.6, ms, in3));
        // _ambient fades in here and is not faded back out or removed by this file.
        boards.Add(Fade(_ambient, 0, 1, ms));

        var all = Play(boards.ToArray());
        // The flash and shockwave fire at 82% of ms (about 1066 ms for 1300), near the core's
        // peak. The method still waits for every streak storyboard before removing streaks and
        // core.
        await Delay(ms * 0.82);
        FlashAsync(Moon, 0.42, 620);
        Shockwave(c, Lavender, Math.Sqrt(W * W + H * H) * 0.45, 1100);
        await all;
        RemoveAll(streaks);
        _stage.Children.Remove(core);
    }

    // ---------------------------------------------------------------- 鼠标潮

    private async Task<List<FakeCursor>> SwarmAsync(Point center, Rect cluster)
    {
        var tints = new[] { Cyan, Lavender, Pink, Mint };
        var swarm = new List<FakeCursor>();
        var jobs = new List<Task>();
        var reach = Math.Sqrt(W * W + H * H) * 0.6;
        for (var i = 0; i < 8; i++)
        {
            // Eight evenly spaced angles, offset by 22.5° so none points straight along an axis.
            // Each cursor starts 0.6 of the diagonal from the centre.
            var angle = Math.PI * 2 * i / 8 + Math.PI / 8;
            var c = new FakeCursor(Moon, tints[i % tints.Length], 0.95, 1);
            c.Jump(new Point(center.X + Math.Cos(angle) * reach, center.Y + Math.Sin(angle) * reach));
            c.Root.Opacity = 0;
            _cursorLayer.Children.Add(c.Root);
            swarm.Add(c);
            // Each cursor gets its own seed (900, 937, …) and starts 70 ms after the previous one.
            jobs.Add(SwarmOneAsync(c, center, cluster, angle, tints[i % tints.Length], 900 + i * 37, i * 70));
        }
        await Task.WhenAll(jobs);
        return swarm;
    }

    private async Task SwarmOneAsync(FakeCursor c, Point center, Rect cluster, double angle, Color tint, int seed, double delay)
    {
        var rnd = new Random(seed);
        await Delay(delay);
        _ = Play(Fade(c.Root, 0, 1, 200));
        // Each cursor draws up to two boxes. Skipped is checked before each round, so a skip stops
        // further boxes.
        for (var round = 0; round < 2 && !Skipped; round++)
        {
            var a = angle + (round == 0 ? -0.20 : 0.24);
            // The box centre starts inside the cluster, at 30% of its size from the centre, on an
            // angle nudged −0.20 rad in the first round and +0.24 rad in the second.
            var x = center.X + Math.Cos(a) * cluster.Width * 0.30;
            var y = center.Y + Math.Sin(a) * cluster.Height * 0.30;
            var w = 64 + rnd.NextDouble() * 84;
            var h = 36 + rnd.NextDouble() * 40;
            var forbidden = Inflate(cluster, 18, 18);
            // The box is pushed outward in 10 px steps while ClipRect reports an overlap with the
            // cluster grown by 18 px. After 80 steps (800 px) it stops trying.
            for (var safety = 0; safety < 80 && ClipRect(new Rect(x - w / 2, y - h / 2, w, h), forbidden) != null; safety++)
            {
                x += Math.Cos(a) * 10;
                y += Math.Sin(a) * 10;
            }
            var offset = rnd.NextDouble() * 50;
            // After a random 0–50 px extra push, the centre is clamped so the whole box stays at
            // least 24 px inside the W×H area.
            x = Math.Clamp(x + Math.Cos(a) * offset, w / 2 + 24, W - w / 2 - 24);
            y = Math.Clamp(y + Math.Sin(a) * offset, h / 2 + 24, H - h / 2 - 24);
            // A coin flip picks the drag direction: true drags from the top-right corner to the
            // bottom-left, false from the top-left to the bottom-right.
            var left = rnd.Next(2) == 0;
            var from = new Point(left ? x + w / 2 : x - w / 2, y - h / 2);
            var to = new Point(left ? x - w / 2 : x + w / 2, y + h / 2);
            await MoveAsync(c, from, round == 0 ? 560 : 300, 0, arc: true);
            var frame = CreateMarquee(from, to, tint);
            await DragAsync(c, frame, from, to, 360);
            // After the drag the frame gets a translucent tint fill. It is removed 140 ms later
            // without awaiting, so the next round starts at once.
            frame.Fill = new SolidColorBrush(Color.FromArgb(80, tint.R, tint.G, tint.B));
            _ = DisposeMarqueeAsync(frame, 140);
        }
    }

    private async Task DisposeMarqueeAsync(Rectangle m, double delay)
    {
        await Delay(delay);
        // The marquee is removed from whichever Canvas holds it. If its parent is not a Canvas,
        // nothing is removed.
        var p = m.Parent as Canvas;
        p?.Children.Remove(m);
    }

    // ---------------------------------------------------------------- 屏幕闪光

    private async Task FlashAsync(Color tint, double peak, double ms)
    {
        // The radial-fill rectangle overhangs the W×H area by 40 px on every side.
        var flash = new Rectangle { Width = W + 80, Height = H + 80, Fill = RadialBrush(tint, 255), Opacity = 0 };
        Canvas.SetLeft(flash, -40);
        Canvas.SetTop(flash, -40);
        _flashLayer.Children.Add(flash);
        // Opacity jumps to peak within 70 ms, then falls back to 0 at ms. The rectangle is removed
        // only after the storyboard completes.
        await Play(Keys(flash, "Opacity", 0, (0, 0), (70, peak), (ms, 0)));
        _flashLayer.Children.Remove(flash);
    }
}
