/*
 * Plays the journey part of the intro overlay. The prologue types two lines, reveals a title over
 * a pulsing glow, runs a ring tunnel together with a warp, and then fades in the floor and the
 * track nodes. Each chapter then slides the track to its node, ignites that node, flips the large
 * date and runs its own effect alongside the text cards. Overlay fields such as _trackX,
 * _progress, _nodes and _bigDateShown carry state from one chapter to the next, so each chapter
 * animates from where the previous one stopped. Skipped is checked after each awaited stage, and
 * when it is set the remaining stages are left unplayed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
using Windows.Foundation;
using Windows.UI;

namespace RalmeMex.Pages;

public sealed partial class IntroTutorialOverlay : UserControl
{
    /// <summary>
    /// Runs in stages, removing each stage's elements from _journey or _stage before starting the
    /// next, so nothing from an earlier stage stays on screen.
    /// </summary>
    private async Task JourneyPrologueAsync()
    {
        // The glow is centred horizontally and sits a little above the middle, at 44% of the
        // height.
        Point center = new(W / 2, H * 0.44);

        Play(FadeTo(_ambient, 0.30, 1200));

        TextBlock line1 = PrologueLine(24, Moon);
        TextBlock line2 = PrologueLine(24, Moon);
        StackPanel lines = new()
        {
            Spacing = 12,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 0, 0, 80),
        };
        lines.Children.Add(line1);
        lines.Children.Add(line2);
        _journey.Children.Add(lines);

        await Delay(700);
        await TypeAsync(line1, "每一个版本号背后，", 120);
        await Delay(420);
        await TypeAsync(line2, "都有一个没合眼的夜晚。", 120);
        await HoldAsync(2200);
        await Play(Fade(lines, 1, 0, 700));
        _journey.Children.Remove(lines);
        // This check runs only after the fade has finished and the lines have been removed, so a
        // skip never leaves the prologue text behind.
        if (Skipped) return;

        // The headline size follows the width, clamped to 30–44; for example, W = 1000 gives 1000
        // × 0.034 = 34.
        TextBlock headline = new()
        {
            Text = "45 天，75 个版本。",
            FontSize = Math.Clamp(W * 0.034, 30, 44),
            FontWeight = FontWeights.SemiBold,
            Foreground = VerticalGradient(Moon, Lavender),
            HorizontalAlignment = HorizontalAlignment.Center,
            Opacity = 0,
            RenderTransform = new CompositeTransform(),
        };
        TextBlock tagline = new()
        {
            Text = "这是哥伦比娅启动器走过的路。",
            FontSize = 17,
            CharacterSpacing = 160,
            Foreground = new SolidColorBrush(Color.FromArgb(200, 245, 242, 255)),
            HorizontalAlignment = HorizontalAlignment.Center,
            Opacity = 0,
            RenderTransform = new CompositeTransform(),
        };
        StackPanel block = new()
        {
            Spacing = 14,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 0, 0, 80),
        };
        block.Children.Add(headline);
        block.Children.Add(tagline);
        _journey.Children.Add(block);
        // Forcing layout fills in ActualWidth and ActualHeight so the 3D pivot is the block's
        // centre; without it both are 0 and the block would pivot on its corner.
        block.UpdateLayout();
        CompositeTransform3D blockXf = SetTransform3D(block, block.ActualWidth / 2, block.ActualHeight / 2);

        Ellipse heart = Glow(center, 340, Lavender, 136);
        // The cast throws InvalidCastException unless the glow's RenderTransform is a
        // CompositeTransform.
        CompositeTransform heartXf = (CompositeTransform)heart.RenderTransform;

        ExponentialEase punch = new() { Exponent = 4, EasingMode = EasingMode.EaseOut };
        // The block flies forward from depth while tilting back to flat, both over 1.4 s with a
        // sharp ease-out, so most of the motion happens early.
        List<Storyboard> final =
        [
            Anim3D(blockXf, "TranslateZ", Deep(420), 0, 1400, punch),
            Anim3D(blockXf, "RotationX", 24, 0, 1400, punch),
        ];
        final.AddRange(RiseIn(headline, 0, 22, 900));
        final.AddRange(RiseIn(tagline, 380, 16, 900));
        // Opacity and both scales share key times and start 400 ms in, giving a double beat that
        // peaks at 140 ms and 640 ms and settles at 0.25 opacity and scale 1 by 1300 ms.
        final.Add(Keys(heart, "Opacity", 400,
            (0, 0), (140, 0.9), (480, 0.35), (640, 1.0), (1300, 0.25)));
        final.Add(Keys(heartXf, "ScaleX", 400,
            (0, 0.8), (140, 1.15), (480, 0.95), (640, 1.3), (1300, 1.0)));
        final.Add(Keys(heartXf, "ScaleY", 400,
            (0, 0.8), (140, 1.15), (480, 0.95), (640, 1.3), (1300, 1.0)));
        await Play(final.ToArray());
        await HoldAsync(2600);

        // The heart fades from 0.25, its last keyframe value, so it does not jump before fading
        // out.
        await Play(
            Fade(block, 1, 0, 600),
            Anim3D(blockXf, "TranslateZ", 0, Near(300), 600, new CubicEase { EasingMode = EasingMode.EaseIn }),
            Fade(heart, 0.25, 0, 600));
        _journey.Children.Remove(block);
        _stage.Children.Remove(heart);
        if (Skipped) return;

        // The tunnel is started without awaiting, so it runs alongside the warp; awaiting it
        // afterwards makes sure both finish before the floor appears.
        Task tunnel = TunnelAsync(new Point(W / 2, _horizon), 16, 1900,
            [Lavender, Cyan, Pink, Moon]);
        await WarpAsync(new Point(W / 2, _horizon), 1600);
        await tunnel;
        if (Skipped) return;

        CompositeTransform baseXf = (CompositeTransform)_baseLine.RenderTransform;
        List<Storyboard> floor =
        [
            Fade(_floor, 0, 1, 1400),
            Anim(baseXf, "ScaleX", 0, 1, 1500, new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut }, 300),
        ];
        // Nodes appear 110 ms apart; for example, node 3's host starts at 830 ms and its text 60
        // ms later. The values 0.55 and 0.35 are the values IgniteNode later fades up from.
        for (int i = 0; i < _nodes.Count; i++)
        {
            floor.Add(Fade(_nodes[i].Item1, 0, 0.55, 420, null, 500 + i * 110));
            floor.Add(Fade(_nodes[i].Item3, 0, 0.35, 420, null, 560 + i * 110));
        }
        // The flash is not awaited and runs over the floor reveal.
        FlashAsync(Lavender, 0.22, 700);
        await Play(floor.ToArray());
    }

    /// <summary>
    /// Lines start empty; TypeAsync fills them in.
    /// </summary>
    private static TextBlock PrologueLine(double size, Color color) => new()
    {
        FontSize = size,
        CharacterSpacing = 140,
        Foreground = new SolidColorBrush(color),
        HorizontalAlignment = HorizontalAlignment.Center,
    };

    /// <summary>
    /// Shows a longer prefix every msPerChar; a skip ends the loop early, and the final assignment
    /// still leaves the full text shown. An empty string runs no steps.
    /// </summary>
    private async Task TypeAsync(TextBlock target, string text, double msPerChar)
    {
        for (int i = 1; i <= text.Length && !Skipped; i++)
        {
            target.Text = text[..i];
            await Delay(msPerChar);
        }
        target.Text = text;
    }

    private async Task TunnelAsync(Point c, int count, double ms, params Color[] tints)
    {
        // Rings are sized to 1.25 times the screen diagonal, so at scale 1.10 they pass beyond
        // every corner; for example, 1600×900 gives about 2294.7.
        double far = Math.Sqrt(W * W + H * H) * 1.25;
        List<Task> runs = [];
        ExponentialEase ease = new() { Exponent = 3, EasingMode = EasingMode.EaseIn };

        for (int k = 0; k < count; k++)
        {
            // Colours cycle through tints in order, so tints needs at least one entry.
            Color tint = tints[k % tints.Length];
            CompositeTransform xf = new() { ScaleX = 0.02, ScaleY = 0.02 };
            Ellipse ring = new()
            {
                Width = far,
                Height = far,
                Stroke = new SolidColorBrush(tint),
                StrokeThickness = 3,
                Fill = RadialBrush(tint, 16),
                RenderTransform = xf,
                RenderTransformOrigin = new Point(0.5, 0.5),
                Opacity = 0,
            };
            // Offsetting by half the size, with the transform origin at the ring's middle, keeps
            // each ring centred on c while it scales.
            Canvas.SetLeft(ring, c.X - far / 2);
            Canvas.SetTop(ring, c.Y - far / 2);
            _stage.Children.Add(ring);

            // Each ring starts 7% of ms after the previous one; with 16 rings and 1900 ms that is
            // 133 ms apart, so the last starts at 1995 ms.
            double start = k * ms * 0.07;
            runs.Add(PlayThenRemove(ring,
                Anim(xf, "ScaleX", 0.02, 1.10, ms, ease, start),
                Anim(xf, "ScaleY", 0.02, 1.10, ms, ease, start),
                Keys(ring, "Opacity", start,
                    (0, 0), (ms * 0.25, 0.85), (ms * 0.8, 0.6), (ms, 0))));
        }

        await Task.WhenAll(runs);
    }

    private async Task PlayChapterAsync(int index, int count, Chapter ch)
    {
        // The Storm flash and shake fire before the track moves and are not awaited.
        if (ch.Fx == JourneyFx.Storm)
        {
            FlashAsync(Ember, 0.40, 800);
            ShakeAsync(14);
        }

        await AdvanceTrackAsync(index, count, ch);
        if (Skipped) return;

        if (ch.Fx == JourneyFx.Seed) await SeedDropAsync(ch.Tint);
        IgniteNode(index, ch.Tint);
        // The date flip is not awaited and overlaps the text cards.
        FlipBigDateAsync(ch.Node);

        var (host, hostXf, boardStoryboards, chips) = BuildChapterText(index, count, ch);
        // Timing starts with the cards so the hold below subtracts time already spent on the cards
        // and the effect.
        Stopwatch watch = Stopwatch.StartNew();
        Task cardsRun = Play(boardStoryboards.ToArray());

        if (ch.Fx == JourneyFx.Rapid)
            foreach (var (border, shift) in chips) ChipBurstLaterAsync(border, shift, ch.Tint);

        // Fx values not listed here yield an already completed task, so only the cards are
        // awaited.
        Task fxRun = ch.Fx switch
        {
            JourneyFx.Seed => ForkAsync(ch.Tint),
            JourneyFx.Rapid => CounterAsync(7, "个版本 · 同一天", ch.Tint),
            JourneyFx.Market => MarketAsync(),
            JourneyFx.Storm => GlitchAsync(),
            JourneyFx.Snapshot => SnapshotAsync(),
            JourneyFx.Darkest => DarkestAsync(),
            JourneyFx.Name => NameAsync(),
            JourneyFx.Rewind => RewindAsync(),
            JourneyFx.Shield => ShieldAsync(),
            JourneyFx.Today => TodayAsync(index, ch.Tint),
            _ => Task.CompletedTask,
        };

        await Task.WhenAll(cardsRun, fxRun);
        if (Skipped) return;

        int charCount = ch.Body.Length;
        foreach ((string _, string detail) in ch.Details) charCount += detail.Length;
        // Reading time is 4000 ms plus 70 ms per character of body and detail text, with at least
        // 2200 ms left to hold; for example, 60 characters gives 8200 ms, and after 3000 ms
        // elapsed the hold is 5200.
        double totalMs = 4000 + charCount * 70;
        await HoldAsync(Math.Max(2200, totalMs - watch.ElapsedMilliseconds));

        await ClearChapterAsync(host, hostXf);
        await Delay(260);
    }

    private async Task AdvanceTrackAsync(int index, int count, Chapter ch)
    {
        // Shifting the track left by index gaps centres node index; progress is index/(count−1),
        // so index 2 of 5 gives 0.5, and a single chapter goes straight to 1.
        double nx = W / 2 - index * _nodeGap;
        double np = count > 1 ? (double)index / (count - 1) : 1;
        double ms = index == 0 ? 400 : 1300;
        CubicEase ease = new() { EasingMode = EasingMode.EaseInOut };

        List<Storyboard> moves =
        [
            Anim(_trackXf, "TranslateX", _trackX, nx, ms, ease),
            Anim(_progressXf, "ScaleX", _progress, np, ms, ease),
        ];
        // The previous node dims to partial opacities and streaks cross the track band.
        if (index > 0)
        {
            (_, Ellipse previousHalo, TextBlock previousText, TextBlock previousLabel) = _nodes[index - 1];
            moves.Add(Fade(previousText, 1, 0.55, 600));
            moves.Add(Fade(previousLabel, 0.9, 0.45, 600));
            moves.Add(Fade(previousHalo, 0.9, 0.22, 600));
            Streaks(_trackY - 40, _trackY + 40, 18, true, 1000, [Moon, ch.Tint]);
        }
        // The targets are stored so the next chapter animates from this position.
        _trackX = nx;
        _progress = np;
        await Play(moves.ToArray());
    }

    /// <summary>
    /// Not awaited. The node pops from scale 2 to 1 with a BackEase overshoot, and its effects
    /// centre on (W/2, _trackY), where AdvanceTrackAsync has just placed it.
    /// </summary>
    private void IgniteNode(int index, Color tint)
    {
        (Grid host, Ellipse halo, TextBlock text, TextBlock label) = _nodes[index];
        Point c = new(W / 2, _trackY);
        CompositeTransform xf = (CompositeTransform)host.RenderTransform;
        BackEase back = new() { Amplitude = 0.9, EasingMode = EasingMode.EaseOut };

        Play(
            Fade(host, 0.55, 1, 200),
            Anim(xf, "ScaleX", 2, 1, 700, back),
            Anim(xf, "ScaleY", 2, 1, 700, back),
            Keys(halo, "Opacity", 0, (0, 0), (140, 1), (800, 0.9)),
            Fade(text, 0.35, 1, 300),
            Fade(label, 0, 0.9, 400, null, 150));

        Burst(c, tint, 3);
        Shockwave(c, tint, 190, 1100);
        Nova(c, 22, [tint, Moon], 26, 120);
    }

    private async Task FlipBigDateAsync(string text)
    {
        if (_bigDate is null || _bigDateXf is null) return;

        // After the first call, the date rotates to edge-on at 90°, swaps its text while unseen,
        // then swings back in from −90°.
        if (_bigDateShown)
        {
            await Play(Anim3D(_bigDateXf, "RotationX",
                0, 90, 320, new CubicEase { EasingMode = EasingMode.EaseIn }));
            _bigDate.Text = text;
            await Play(Anim3D(_bigDateXf, "RotationX",
                -90, 0, 620, new BackEase { Amplitude = 0.4, EasingMode = EasingMode.EaseOut }));
            return;
        }

        // The first call fades in only to 0.08 opacity and swings down from −90°.
        _bigDateShown = true;
        _bigDate.Text = text;
        await Play(
            Fade(_bigDate, 0, 0.08, 900),
            Anim3D(_bigDateXf, "RotationX", -90, 0, 900, new BackEase { Amplitude = 0.4, EasingMode = EasingMode.EaseOut }));
    }
}
