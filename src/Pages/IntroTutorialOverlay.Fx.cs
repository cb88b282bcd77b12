/*
 * Tracks per-chapter effects so a chapter change can remove them all at once. Loops are registered
 * both in _fxLoops and in the shared _loops, so StopFxLoops can stop only this chapter's loops.
 * AddFx and AddFx3D place elements on _stage or _fx3d and record them in _fx for ClearChapterAsync
 * to fade and remove. Streaks spawns self-removing light bars directly on _stage, outside _fx.
 * SeedDropAsync drops a glow onto the track, then fires a flash, shockwave and burst.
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
    // 每一幕的循环特效单独登记，换幕时一并停下
    private void StopFxLoops()
    {
        // Stop failures are ignored so every loop is still dropped from _loops.
        foreach (var loop in _fxLoops)
        {
            try { loop.Stop(); } catch { }
            _loops.Remove(loop);
        }
        _fxLoops.Clear();
    }

    private void StartFxLoop(Storyboard loop)
    {
        // Below normal speed, the loop is neither registered nor started.
        if (_speed < 1) return;
        _fxLoops.Add(loop);
        _loops.Add(loop);
        loop.Begin();
    }

    /// <summary>这一幕的气团：摆好位置并登记，换幕时随之撤走</summary>
    private T AddFx<T>(T element, double left, double top) where T : UIElement
    {
        Canvas.SetLeft(element, left);
        Canvas.SetTop(element, top);
        _stage.Children.Add(element);
        _fx.Add(element);
        return element;
    }

    /// <summary>进同一只三维盒子，随盒子一起倾转，不单飘一层</summary>
    private T AddFx3D<T>(T element, double left, double top) where T : UIElement
    {
        Canvas.SetLeft(element, left);
        Canvas.SetTop(element, top);
        _fx3d.Children.Add(element);
        _fx.Add(element);
        return element;
    }

    /// <summary>一段一段横向游过去的淡色光</summary>
    private void Streaks(double top, double bottom, int count, bool leftward, double ms, Color[] tints)
    {
        // The seed comes from count and top, so the same call repeats the same layout; count 10
        // with top 200 gives seed 330.
        var r = new Random(count * 13 + (int)top);
        for (int i = 0; i < count; i++)
        {
            var tint = tints[i % tints.Length];
            double len = 60 + r.NextDouble() * 220;
            // The opaque end (alpha 192) leads the direction of travel, and the tail fades to
            // clear.
            var grad = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0.5), EndPoint = new Point(1, 0.5),
                GradientStops =
                {
                    new GradientStop { Color = Color.FromArgb((byte)(leftward ? 192 : 0), tint.R, tint.G, tint.B), Offset = 0 },
                    new GradientStop { Color = Color.FromArgb((byte)(leftward ? 0 : 192), tint.R, tint.G, tint.B), Offset = 1 }
                }
            };
            var xf = new CompositeTransform();
            var bar = new Rectangle
            {
                Width = len, Height = 1 + r.NextDouble() * 1.6,
                Fill = grad, RenderTransform = xf, Opacity = 0
            };
            // Math.Max keeps a band of at least 1 px when bottom does not exceed top.
            double y = top + r.NextDouble() * Math.Max(1, bottom - top);
            // With Canvas left fixed at 0, TranslateX alone moves the bar from 20 px beyond one
            // edge to 20 px beyond the other.
            double fromX = leftward ? W + 20 : -len - 20, toX = leftward ? -len - 20 : W + 20;
            Canvas.SetLeft(bar, 0);
            Canvas.SetTop(bar, y);
            _stage.Children.Add(bar);
            // Starts fall in the first 45% of ms and durations span 45–85% of it, so a streak can
            // run up to 1.3×ms. With ms=2000, starts fall within 900 ms and durations range
            // 900–1700 ms.
            double sAt = r.NextDouble() * ms * 0.45, sDur = ms * (0.45 + r.NextDouble() * 0.4);
            // Opacity ramps to 0.9 over the first 15% of the pass, holds, and fades during the
            // last 15%.
            PlayThenRemove(bar,
                Anim(xf, "TranslateX", fromX, toX, sDur, delay: sAt),
                Keys(bar, "Opacity", sAt,
                    (0, 0), (sDur * 0.15, 0.90), (sDur * 0.85, 0.90), (sDur, 0)));
        }
    }

    /// <summary>
    /// The card starts at Opacity 0 and needs a fade to appear. The subtitle is trimmed with an
    /// ellipsis.
    /// </summary>
    private static Border GlassCard(string glyph, string title, string sub, Color tint,
        double width, double height, double titleSize = 15)
    {
        var b = new Border
        {
            Width = width, Height = height, Padding = new Thickness(14, 12, 14, 12),
            CornerRadius = new CornerRadius(14), BorderThickness = new Thickness(1),
            BorderBrush = new SolidColorBrush(Color.FromArgb(144, tint.R, tint.G, tint.B)),
            Background = new SolidColorBrush(Color.FromArgb(238, 26, 21, 52)),
            Opacity = 0
        };
        var sp = new StackPanel { Spacing = 6 };
        sp.Children.Add(new FontIcon { Glyph = glyph, FontSize = 20, Foreground = new SolidColorBrush(tint), HorizontalAlignment = HorizontalAlignment.Left });
        sp.Children.Add(new TextBlock { Text = title, FontSize = titleSize, FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(Moon) });
        sp.Children.Add(new TextBlock { Text = sub, FontSize = 11.5, TextTrimming = TextTrimming.CharacterEllipsis, Foreground = new SolidColorBrush(Color.FromArgb(184, 245, 242, 255)) });
        b.Child = sp;
        return b;
    }

    /// <summary>一滴光自上方垂落到轨道线上，落点处闪光、冲击环与迸散</summary>
    private async Task SeedDropAsync(Color tint)
    {
        var land = new Point(W / 2, _trackY);
        // The glow starts 60 px above the top edge, so a TranslateY of land.Y+60 ends exactly on
        // the track line.
        var drop = Glow(new Point(land.X, -60), 64, tint, 240);
        var xf = (CompositeTransform)drop.RenderTransform!;
        await Play(Fade(drop, 0, 1, 260), Anim(xf, "TranslateY", 0, land.Y + 60, 1200, new ExponentialEase { Exponent = 3, EasingMode = EasingMode.EaseIn }));
        // The falling glow is removed once it lands, and the impact effects replace it.
        _stage.Children.Remove(drop);
        // The flash is not awaited, so the shockwave and burst start at the same moment.
        FlashAsync(tint, 0.24, 640);
        Shockwave(land, tint, 380, 1500);
        Nova(land, 40, [Moon, tint, Cyan], 50, 250, 0);
    }
}
