/*
 * Four intro scenes of a tutorial overlay are defined here, each an async method that builds
 * shapes, text and glows at positions around RightCenter or the track, then collects Storyboards
 * into a list and awaits Play on them. Timing within a scene comes from per-animation begin
 * offsets, not from sequential awaits. Effects such as flashes, shockwaves and bursts are started
 * without awaiting, so they overlap the awaited storyboards. Storyboards passed to StartFxLoop
 * keep running after the method returns. NameAsync and ShieldAsync check Skipped after their first
 * phase, and TodayAsync checks it inside its node loop.
 */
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

public sealed partial class IntroTutorialOverlay
{
    /// <summary>哥伦比娅诞生：尘埃汇聚 → 闪光冲击 → 标志旋入、光环成形 → 名字翻转浮现。</summary>
    private async Task NameAsync()
    {
        var c = RightCenter;
        // A fixed seed gives the same particle spread on every run.
        var rnd = new Random(1107);
        // Ease-in makes each particle speed up as it nears the centre.
        var drift = new ExponentialEase { Exponent = 3, EasingMode = EasingMode.EaseIn };

        // 尘埃汇聚：由远而近向中心收拢
        var katabasis = new List<Storyboard>();
        var dust = new List<UIElement>();
        for (var i = 0; i < 60; i++)
        {
            var angle = rnd.NextDouble() * Math.PI * 2;
            // The start distance is 0.35 to 0.65 times Math.Sqrt(W * W + H * H), so particles
            // start well away from the centre.
            var radius = Math.Sqrt(W * W + H * H) * (0.35 + rnd.NextDouble() * 0.3);
            var size = 2 + rnd.NextDouble() * 3.5;
            var tf = new CompositeTransform();
            var particle = new Ellipse
            {
                Width = size, Height = size,
                Fill = new SolidColorBrush(i % 3 == 0 ? Cyan : i % 3 == 1 ? Lavender : Moon), RenderTransform = tf, Opacity = 0
            };
            // The particle is placed at the centre, and the translation animates from the random
            // offset back to 0, so it ends exactly on c.
            Canvas.SetLeft(particle, c.X - size / 2);
            Canvas.SetTop(particle, c.Y - size / 2);
            _stage.Children.Add(particle);
            dust.Add(particle);

            // Starts are spread over 0–700 ms. With 1300 ms flights, the last particle lands by
            // 2000 ms.
            var begin = rnd.NextDouble() * 700;
            katabasis.Add(Anim(tf, "TranslateX", Math.Cos(angle) * radius, 0, 1300, drift, begin));
            katabasis.Add(Anim(tf, "TranslateY", Math.Sin(angle) * radius, 0, 1300, drift, begin));
            // Opacity fades in over 240 ms, holds, and drops to 0 in the last 60 ms, so each
            // particle vanishes as it arrives.
            katabasis.Add(Keys(particle, "Opacity", begin,
                (0, 0), (240, 1), (1240, 1), (1300, 0)));
        }

        var halo = Glow(c, 150, Lavender, 204);
        _fx.Add(halo);
        // The halo peaks at 1800 ms and is gone at 2000 ms, the latest possible particle arrival
        // (700 + 1300).
        katabasis.Add(Keys(halo, "Opacity", 0, (0, 0), (1800, 1), (2000, 0)));
        await Play(katabasis.ToArray());
        // Only the dust is removed here. The halo was added to _fx and is left as it is.
        RemoveAll(dust);
        if (Skipped)
        {
            return;
        }

        // 闪光、震屏与双层冲击波，星屑向四周迸散
        FlashAsync(Moon, 0.5, 900);
        ShakeAsync(9);
        Shockwave(c, Lavender, 340, 1400);
        Shockwave(c, Cyan, 240, 1200, 140);
        Nova(c, 64, [Moon, Lavender, Cyan, Pink], 70, 280);

        // 标志：旋转两圈并由深处拉近，光环随后放大成形
        var logoHost = new Grid { Width = 220, Height = 150, Opacity = 0 };
        var logo = AddFx3D(logoHost, c.X - 110, c.Y - 110);
        // The pivot (110, 75) is half of the host's 220 × 150 size, so the logo turns about its
        // centre.
        var spinner = SetTransform3D(logo, 110, 75);

        // 标志光环及其循环动画
        var aura = BuildLogoAura(out var fxLoops);
        logoHost.Children.Add(aura);
        logoHost.Children.Add(new Image
        {
            Width = 100, Height = 100, Stretch = Stretch.Uniform, Source = LoadLogo()
        });

        var title = AddFx3D(new TextBlock
        {
            Text = "哥伦比娅启动器",
            FontSize = 30, FontWeight = FontWeights.SemiBold,
            CharacterSpacing = 160, Width = 360, TextAlignment = TextAlignment.Center,
            Foreground = VerticalGradient(Moon, Lavender), Opacity = 0
        }, c.X - 180, c.Y + 48);
        // 180 is half the title's 360 width, so the flip hinges on its horizontal middle.
        var titleFlip = SetTransform3D(title, 180, 20);
        var subtitle = AddFx(new TextBlock
        {
            Text = "COLUMBIA  LAUNCHER",
            FontSize = 11, CharacterSpacing = 420, Width = 360, TextAlignment = TextAlignment.Center,
            Foreground = new SolidColorBrush(Lavender), Opacity = 0, RenderTransform = new CompositeTransform()
        }, c.X - 180, c.Y + 96);

        // The cast requires aura's RenderTransform to be a CompositeTransform, otherwise an
        // InvalidCastException is thrown.
        var auraXf = (CompositeTransform)aura.RenderTransform;
        var born = new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut };
        var clockwork = new List<Storyboard>
        {
            Fade(logoHost, 0, 1, 500),
            // 旋入：两圈由快到慢
            Anim3D(spinner, "RotationY", 0, 720, 2200, born),
            Anim3D(spinner, "TranslateZ", Deep(800), 0, 2200, born),
            Fade(aura, 0, 1, 1200, delay: 600),
            // 光环由 0.4 倍放大到原尺寸
            Anim(auraXf, "ScaleX", 0.4, 1, 1500, new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut }, 600),
            Anim(auraXf, "ScaleY", 0.4, 1, 1500, new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut }, 600),
            Fade(title, 0, 1, 500, delay: 1300)
        };

        // 标题翻面浮现：3D RotationX -90 → 0
        clockwork.Add(Anim3D(titleFlip, "RotationX", -90, 0, 900, new BackEase { Amplitude = 0.5 }, 1300));
        // The subtitle begins at 1700 ms, after the title flip started at 1300 ms.
        clockwork.AddRange(RiseIn(subtitle, 1700, 12, 700));

        // The aura loops start before the reveal so the aura is already moving while it scales
        // from 0.4 to 1.
        foreach (var loop in fxLoops)
        {
            StartFxLoop(loop);
        }

        await Play(clockwork.ToArray());
    }

    /// <summary>撤回：时间线回拉，被撤回的 1.0.81.9 划掉并翻走，1.0.82.2 翻面成形。</summary>
    private async Task RewindAsync()
    {
        var c = RightCenter;
        // The current offset is captured so the keys go from → from + 0.8 × _nodeGap → from,
        // ending where the track was. This Play is not awaited.
        var from = _trackX;

        // 底座：时间线向后拉一段再回到原位
        Play(Keys(_trackXf, "TranslateX", 0,
            (0, from), (700, from + _nodeGap * 0.8), (1500, from)));

        Streaks(30, _trackY - 40, 48, false, 1400, [Moon, Lavender, Cyan]);
        FlashAsync(Lavender, 0.14, 500);

        // 被撤回的版本号
        var withdrawn = AddFx3D(new TextBlock
        {
            Text = "1.0.81.9",
            FontSize = 36, FontWeight = FontWeights.SemiBold, Width = 300, TextAlignment = TextAlignment.Center,
            Foreground = new SolidColorBrush(Color.FromArgb(0xE0, Ember.R, Ember.G, Ember.B)), Opacity = 0,
            RenderTransform = new CompositeTransform()
        }, c.X - 150, c.Y - 100);
        // The pivot x of 150 is half the 300 width.
        var withdrawnFlip = SetTransform3D(withdrawn, 150, 24);

        // 划线
        var strike = AddFx(new Rectangle
        {
            Width = 180, Height = 2.6, Fill = new SolidColorBrush(Ember),
            RenderTransform = new CompositeTransform { ScaleX = 0 }, RenderTransformOrigin = new Point(0, 0.5)
        }, c.X - 90, c.Y - 72);

        // 说明行：图标 + 文字
        var note = AddFx(new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = 8, Opacity = 0,
            RenderTransform = new CompositeTransform()
        }, c.X - 150, c.Y - 30);
        note.Children.Add(new FontIcon { Glyph = "\uE7A7", FontSize = 16, Foreground = new SolidColorBrush(Lavender) });
        note.Children.Add(new TextBlock
        {
            Text = "一个文件一个文件地撤回",
            FontSize = 13, CharacterSpacing = 100,
            Foreground = new SolidColorBrush(Color.FromArgb(0xD0, 0xF5, 0xF2, 0xFF))
        });

        // 恢复后的版本号
        var restored = AddFx3D(new TextBlock
        {
            Text = "1.0.82.2",
            FontSize = 36, FontWeight = FontWeights.SemiBold, Width = 300, TextAlignment = TextAlignment.Center,
            Foreground = VerticalGradient(Moon, Mint), Opacity = 0
        }, c.X - 150, c.Y + 14);
        var restoredFlip = SetTransform3D(restored, 150, 24);

        // Forcing layout makes ActualWidth reflect the icon and text, so the next line can centre
        // the row on c.X.
        note.UpdateLayout();
        Canvas.SetLeft(note, c.X - note.ActualWidth / 2);

        var steps = new List<Storyboard>();
        // Sequence: the old version rises at 300 ms and is struck through from 1300 to 1820 ms. At
        // 2100 ms it tips back 75° while the strike fades to 0.3. The note rises at 1900 ms, and
        // the new version flips in at 2500 ms.
        steps.AddRange(RiseIn(withdrawn, 300, 14, 700));
        steps.Add(Anim(strike.RenderTransform, "ScaleX", 0, 1, 520, new CubicEase { EasingMode = EasingMode.EaseOut }, 1300));
        steps.Add(Anim3D(withdrawnFlip, "RotationX", 0, 75, 700, new CubicEase { EasingMode = EasingMode.EaseIn }, 2100));
        steps.Add(Fade(strike, 1, 0.3, 700, null, 2100));
        steps.AddRange(RiseIn(note, 1900, 10, 700));
        steps.Add(Fade(restored, 0, 1, 500, null, 2500));
        steps.Add(Anim3D(restoredFlip, "RotationX", -90, 0, 1000, new BackEase { Amplitude = 0.5 }, 2500));
        await Play(steps.ToArray());

        // c.Y + 38 is the restored text's top (c.Y + 14) plus its pivot y of 24, so the burst
        // lands on the new version.
        Burst(new Point(c.X, c.Y + 38), Mint, 3);
        Shockwave(new Point(c.X, c.Y + 38), Mint, 180, 900);
    }

    /// <summary>守护：光晕与盾形图标旋入成形，随后冲击波与扩散框，光晕持续呼吸、图标持续旋转。</summary>
    private async Task ShieldAsync()
    {
        var c = RightCenter;

        // 光晕淡入，图标由深处旋转拉近
        var ward = Glow(c, 380, Mint, 102);
        _fx.Add(ward);
        var wardXf = (CompositeTransform)ward.RenderTransform;
        // The 120 × 120 icon is offset by 60 on both axes, and the pivot is (60, 60), so it spins
        // about c.
        var shield = new FontIcon { Glyph = "\uEA18", FontSize = 100, Foreground = VerticalGradient(Moon, Mint), Opacity = 0, Width = 120, Height = 120 };
        var shieldHost = AddFx3D(shield, c.X - 60, c.Y - 60);
        var shieldSpin = SetTransform3D(shieldHost, 60, 60);

        var open = new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut };
        // RotationY from -540 to 0 is one and a half turns, decelerating with the same ease-out as
        // the depth pull.
        await Play(
            Fade(ward, 0, 1, 800),
            Fade(shieldHost, 0, 1, 400),
            Anim3D(shieldSpin, "TranslateZ", Deep(700), 0, 1400, open),
            Anim3D(shieldSpin, "RotationY", -540, 0, 1400, open));
        if (Skipped)
        {
            return;
        }

        // 冲击波与依次错开的扩散框
        Shockwave(c, Mint, 300, 1300);
        Shockwave(c, Cyan, 220, 1100, 180);
        var waves = new List<Task>();
        // Each step adds 44 and 38 to the two size values (90/80 up to 222/194), alternates Mint
        // and Cyan, and delays by 260 ms more.
        for (var i = 0; i < 4; i++)
        {
            waves.Add(ExpandFrameAsync(c, 90 + i * 44, 80 + i * 38, i % 2 == 1 ? Cyan : Mint, i * 260));
        }

        // 光晕柔和脉动
        var idle = new Storyboard { RepeatBehavior = RepeatBehavior.Forever, AutoReverse = true };
        idle.Children.Add(Anim(wardXf, "ScaleX", 0.92, 1.12, 1800, new SineEase { EasingMode = EasingMode.EaseInOut }));
        idle.Children.Add(Anim(wardXf, "ScaleY", 0.92, 1.12, 1800, new SineEase { EasingMode = EasingMode.EaseInOut }));
        StartFxLoop(idle);
        StartFxLoop(Loop(Anim3D(shieldSpin, "RotationY", 0, 360, 4200)));
        // Only the frame tasks are awaited, and both loops keep running afterwards.
        await Task.WhenAll(waves);
    }

    /// <summary>今天：时间线节点依次落地，右侧升起光柱，当前节点持续脉动。</summary>
    private async Task TodayAsync(int index, Color tint)
    {
        // ① 底座赛道：此前的节点依次迸发
        Color[] landings = [Lavender, Cyan, Pink, Mint, Moon];
        // The loop stops early once Skipped is set.
        for (var i = 0; i < index && !Skipped; i++)
        {
            // Earlier nodes sit left of centre. With index 3, i = 0 gives W/2 − 3 × _nodeGap and i
            // = 2 gives W/2 − _nodeGap.
            var x = W / 2 - (index - i) * _nodeGap;
            // Nodes at x ≤ -30 get no effect, but the loop still waits 150 ms for them.
            if (x > -30)
            {
                var pos = new Point(x, _trackY);
                Burst(pos, landings[i % landings.Length], rings: 2);
                Nova(pos, 10, [landings[i % landings.Length], Moon], 16, 60);
            }

            await Delay(150);
        }

        // ② 身份区右侧升起一排光柱
        var horizonLeft = TextLeft + TextWidth + 40;
        // The columns fill the span from 40 px right of the text block to 40 px before the right
        // edge.
        var horizonWidth = W - 40 - horizonLeft;
        var rnd = new Random(1204);
        var peaks = new List<Storyboard>();
        for (var i = 0; i < 9; i++)
        {
            var color = landings[i % landings.Length];
            // The nine columns are centred at (i + 0.5)/9 of the span, with ±10 px jitter.
            var x = horizonLeft + horizonWidth * (i + 0.5) / 9 + (rnd.NextDouble() - 0.5) * 20;
            // Heights range from 0.45 to 0.9 of (_trackY − 40).
            var height = (_trackY - 40) * (0.45 + rnd.NextDouble() * 0.45);
            var brush = new LinearGradientBrush { StartPoint = new Point(0.5, 1), EndPoint = new Point(0.5, 0) };
            brush.GradientStops.Add(new GradientStop { Color = Color.FromArgb(0xB0, color.R, color.G, color.B), Offset = 0 });
            brush.GradientStops.Add(new GradientStop { Color = Color.FromArgb(0, color.R, color.G, color.B), Offset = 1 });
            var scale = new CompositeTransform { ScaleY = 0 };
            var peak = new Rectangle { Width = 3 + rnd.NextDouble() * 3, Height = height, RadiusX = 2, RadiusY = 2, Fill = brush, RenderTransform = scale, RenderTransformOrigin = new Point(0.5, 1) };
            // The top is set at _trackY − 30 − height, so each column's base sits 30 px above the
            // track. With origin (0.5, 1), ScaleY from 0 grows it upward.
            var peakHost = AddFx(peak, x, _trackY - 30 - height);
            var begin = i * 160 + rnd.NextDouble() * 80;
            peaks.Add(Anim(scale, "ScaleY", 0, 1, 1200, new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut }, begin));
            // Opacity settles at 0.55 rather than 0, so the columns stay visible.
            peaks.Add(Keys(peakHost, "Opacity", begin, (0, 0), (240, 1), (1800, 0.55)));
        }

        FlashAsync(tint, 0.2, 700);
        Shockwave(new Point(W / 2, _trackY), tint, 280, 1400);
        TunnelAsync(new Point(W / 2, _trackY), 5, 1400, [tint, Moon]);

        // 当前节点的光晕：持续呼吸
        var aura = Glow(new Point(W / 2, _trackY), 90, tint, 204);
        _fx.Add(aura);
        var auraXf = (CompositeTransform)aura.RenderTransform;
        var pulse = new Storyboard { RepeatBehavior = RepeatBehavior.Forever };
        // Every key track returns to its first value at 1200 ms, so each repeat starts without a
        // jump.
        pulse.Children.Add(Keys(aura, "Opacity", 0, (0, 0.9), (900, 0.2), (1200, 0.9)));
        pulse.Children.Add(Keys(auraXf, "ScaleX", 0, (0, 0.8), (900, 1.6), (1200, 0.8)));
        pulse.Children.Add(Keys(auraXf, "ScaleY", 0, (0, 0.8), (900, 1.6), (1200, 0.8)));
        StartFxLoop(pulse);

        // Only the columns are awaited, and the node pulse keeps running.
        await Play(peaks.ToArray());
    }
}
