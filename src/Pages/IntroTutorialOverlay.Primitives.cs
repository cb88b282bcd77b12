using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.UI;

namespace RalmeMex.Pages;

/// <summary>
/// Full-screen animated tutorial overlay: fake cursors, click and drag effects, and the
/// animation primitives the walkthrough is built from.
/// </summary>
public sealed partial class IntroTutorialOverlay
{
    /// <summary>Glides a cursor to a point; an arc eases X and Y differently so the path curves.</summary>
    private Task MoveAsync(FakeCursor c, Point to, double ms, double delay = 0, bool arc = false)
    {
        double fx = c.X, fy = c.Y;
        c.X = to.X; c.Y = to.Y;   // resting at the destination already; only translations are animated
        CubicEase ease = new() { EasingMode = EasingMode.EaseInOut };
        // An arc glides on a sine so successive targets curve instead of cutting straight
        // across the board.
        EasingFunctionBase vease = arc ? new SineEase { EasingMode = EasingMode.EaseOut } : new CubicEase { EasingMode = EasingMode.EaseInOut };
        // X always uses cubic in-out. With arc off, Y matches it and the path is straight.
        return Play(Anim(c.Xf, "TranslateX", fx, to.X, ms, ease, delay), Anim(c.Xf, "TranslateY", fy, to.Y, ms, vease, delay));
    }

    /// <summary>Moves the pointer head and all its trail copies (45 ms behind per cascade step).</summary>
    private Task MoveWithTrailAsync(Point to, double ms)
    {
        List<Task> moves = [MoveAsync(_main, to, ms, 0, arc: true)];
        // Copy i starts (i + 1) * 45 ms after the head, so three copies start at 45, 90 and 135
        // ms. All land on the same point, which makes the trail collapse into the head.
        for (int i = 0; i < _trail.Length; i++)
            moves.Add(MoveAsync(_trail[i], to, ms, (i + 1) * 45, arc: true));
        // Completes only when the last copy arrives, which is ms plus the last copy's delay, both
        // scaled by _speed.
        return Task.WhenAll(moves);
    }

    /// <summary>Presses the pointer, drags it from <paramref name="from"/> to <paramref name="to"/> while a
    /// selection marquee grows with the movement, then releases.</summary>
    private async Task DragAsync(FakeCursor c, Rectangle marquee, Point from, Point to, double ms, double delay = 0)
    {
        if (delay > 0) await Delay(delay);
        await Play(Anim(c.Xf, "ScaleX", 1, 0.9, 110), Anim(c.Xf, "ScaleY", 1, 0.9, 110));
        CubicEase ease = new() { EasingMode = EasingMode.EaseInOut };
        // The drag always starts at from, whatever the cursor's last resting point. The marquee's
        // Canvas position isn't touched, so it grows right and down from where the caller placed
        // it, using absolute deltas.
        c.X = to.X; c.Y = to.Y;
        // The marquee stays dependent for its Width/Height animation, so it repaints with it.
        await Play(Anim(c.Xf, "TranslateX", from.X, to.X, ms, ease), Anim(c.Xf, "TranslateY", from.Y, to.Y, ms, ease),
            Anim(marquee, "Width", 0, Math.Abs(to.X - from.X), ms, ease, dependent: true),
            Anim(marquee, "Height", 0, Math.Abs(to.Y - from.Y), ms, ease, dependent: true));
        // The release runs slower than the 110 ms press (160 ms) and ends at 1.
        await Play(Anim(c.Xf, "ScaleX", 0.9, 1, 160), Anim(c.Xf, "ScaleY", 0.9, 1, 160));
    }

    /// <summary>A press-down then overshooting release on the pointer; always ends at 1.</summary>
    private async Task ClickAsync(FakeCursor c, Color tint, bool quiet = false)
    {
        // The burst fires at the bottom of the press, before the release begins.
        await Play(Anim(c.Xf, "ScaleX", 1, 0.8, 90), Anim(c.Xf, "ScaleY", 1, 0.8, 90));
        // A quiet click gets a single ring instead of two.
        Burst(new Point(c.X, c.Y), tint, quiet ? 1 : 2);
        // The overshoot pushes the scale past 1 before it settles exactly at 1.
        BackEase overshoot = new() { Amplitude = 0.7, EasingMode = EasingMode.EaseOut };
        await Play(Anim(c.Xf, "ScaleX", 0.8, 1, 260, overshoot), Anim(c.Xf, "ScaleY", 0.8, 1, 260, overshoot));
    }

    /// <summary>A soft press-and-bounce pulse on a transform.</summary>
    private async Task PulseAsync(CompositeTransform xf)
    {
        await Play(Anim(xf, "ScaleX", 1, 0.96, 90), Anim(xf, "ScaleY", 1, 0.96, 90));
        BackEase overshoot = new() { Amplitude = 0.6, EasingMode = EasingMode.EaseOut };
        await Play(Anim(xf, "ScaleX", 0.96, 1, 380, overshoot), Anim(xf, "ScaleY", 0.96, 1, 380, overshoot));
    }

    /// <summary>Snap the pointer to a point (used after switching boards so nothing flies
    /// from where the finished board had it).</summary>
    private void JumpTo(FakeCursor c, Point p)
    {
        // The storyboard that last moved the cursor still holds its end value, so the translation
        // is rewritten here. Otherwise the cursor would show at its previous spot.
        c.Jump(p);
        // Re-apply now so the fresh board's cursor appears already parked at its start point.
        _ = Play(Anim(c.Xf, "TranslateX", p.X, p.X, 1), Anim(c.Xf, "TranslateY", p.Y, p.Y, 1));
    }

    /// <summary>A click shockwave: a filled core plus expanding, fading rings at a point.</summary>
    private void Burst(Point at, Windows.UI.Color tint, int rings)
    {
        Ellipse core = new()
        {
            Width = 14, Height = 14,
            Fill = new SolidColorBrush(Windows.UI.Color.FromArgb(0xCC, tint.R, tint.G, tint.B)),
            RenderTransform = new CompositeTransform(),
            RenderTransformOrigin = new Point(0.5, 0.5),
        };
        // Offsetting by half the 14 px size centers the core on the point. The 0.5 origin keeps it
        // centered while it scales to 2.4.
        Canvas.SetLeft(core, at.X - 7); Canvas.SetTop(core, at.Y - 7);
        _stage.Children.Add(core);
        CompositeTransform coreXf = (CompositeTransform)core.RenderTransform;
        _ = PlayThenRemove(core,
            Anim(coreXf, "ScaleX", 0.4, 2.4, 380, new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut }),
            Anim(coreXf, "ScaleY", 0.4, 2.4, 380, new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut }),
            Fade(core, 0.9, 0, 380));
        for (int i = 0; i < rings; i++)
        {
            // Starting at opacity 0 keeps a delayed ring invisible until its fade begins at 0.95.
            Ellipse ring = new()
            {
                Width = 20, Height = 20,
                Stroke = new SolidColorBrush(tint),
                StrokeThickness = 2,
                RenderTransform = new CompositeTransform(),
                RenderTransformOrigin = new Point(0.5, 0.5),
                Opacity = 0,
            };
            Canvas.SetLeft(ring, at.X - 10); Canvas.SetTop(ring, at.Y - 10);
            _stage.Children.Add(ring);
            CompositeTransform xf = (CompositeTransform)ring.RenderTransform;
            // Rings are staggered by 120 ms and each travels further. Ring 0 reaches 3.6 (72 px
            // across) and ring 1 reaches 5.2 (104 px).
            double delayMs = i * 120;
            double scale = 3.6 + i * 1.6;
            ExponentialEase expand = new() { Exponent = 4, EasingMode = EasingMode.EaseOut };
            _ = PlayThenRemove(ring,
                Anim(xf, "ScaleX", 0.3, scale, 760, expand, delayMs),
                Anim(xf, "ScaleY", 0.3, scale, 760, expand, delayMs),
                Fade(ring, 0.95, 0, 760, delay: delayMs));
        }
    }

    /// <summary>
    /// Runs fire-and-forget from Burst, so removal happens whenever the longest part ends.
    /// </summary>
    private async Task PlayThenRemove(UIElement element, params Storyboard[] parts)
    {
        await Play(parts);
        _stage.Children.Remove(element);
    }

    // ------------------------------ animation primitives ------------------------------

    private static TimeSpan Ms(double ms) => TimeSpan.FromMilliseconds(ms);

    private Storyboard Anim(DependencyObject target, string property, double from, double to, double ms,
        EasingFunctionBase? ease = null, double delay = 0, bool dependent = false)
    {
        // Duration is clamped to at least 1 ms and both duration and delay scale with _speed. For
        // example, 300 ms at speed 0.5 plays in 150 ms.
        DoubleAnimation a = new()
        {
            From = from, To = to,
            Duration = new Duration(Ms(Math.Max(1, ms * _speed))),
            BeginTime = Ms(delay * _speed),
            EasingFunction = ease,
            EnableDependentAnimation = dependent,
        };
        Storyboard.SetTarget(a, target);
        Storyboard.SetTargetProperty(a, property);
        return new Storyboard { Children = { a } };
    }

    /// <summary>Keyframed values: (offset, value) pairs joined linearly.</summary>
    private Storyboard Keys(DependencyObject target, string property, double delay, params (double Offset, double Value)[] frames)
    {
        DoubleAnimationUsingKeyFrames a = new() { BeginTime = Ms(delay * _speed) };
        // Offsets are milliseconds from the animation's start, scaled by _speed. Negative offsets
        // clamp to 0.
        foreach ((double at, double value) in frames)
            a.KeyFrames.Add(new LinearDoubleKeyFrame { KeyTime = KeyTime.FromTimeSpan(Ms(Math.Max(0, at * _speed))), Value = value });
        Storyboard.SetTarget(a, target);
        Storyboard.SetTargetProperty(a, property);
        return new Storyboard { Children = { a } };
    }

    private Storyboard Fade(UIElement target, double from, double to, double ms,
        EasingFunctionBase? ease = null, double delay = 0) => Anim(target, "Opacity", from, to, ms, ease, delay);

    private Storyboard[] RiseIn(UIElement element, double delay, double distance, double ms = 560)
    {
        CompositeTransform rise = (CompositeTransform)element.RenderTransform;
        ExponentialEase ease = new() { Exponent = 5, EasingMode = EasingMode.EaseOut };
        // Opacity reaches 1 at 80% of the rise, so the default 560 ms fades in over 448 ms. The
        // element's RenderTransform must be a CompositeTransform or the cast throws.
        return [Fade(element, 0, 1, ms * 0.8, null, delay), Anim(rise, "TranslateY", distance, 0, ms, ease, delay)];
    }

    /// <summary>Plays storyboards in parallel and completes when all of them have ended.</summary>
    private static Task Play(params Storyboard[] parts)
    {
        // With no storyboards the task is already complete.
        if (parts.Length == 0) return Task.CompletedTask;
        Task[] waits = new Task[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            // Completed is attached before Begin so a storyboard that finishes at once is still
            // observed. Storyboards are never stopped, so their end values stay held.
            TaskCompletionSource<bool> tcs = new();
            Storyboard sb = parts[i];
            sb.Completed += (_, _) => tcs.TrySetResult(true);
            waits[i] = tcs.Task;
            sb.Begin();
        }
        return Task.WhenAll(waits);
    }

    /// <summary>
    /// Waits at least 1 ms even when ms or _speed is 0.
    /// </summary>
    private Task Delay(double ms) => Task.Delay(TimeSpan.FromMilliseconds(Math.Max(1, ms * _speed)));

    /// <summary>
    /// Waits until the user activates the provided element (mouse click or keyboard
    /// Enter/Space), or the tutorial is skipped.
    /// </summary>
    private async Task WaitClickAsync(Button button)
    {
        // The handler is removed on either outcome. After a skip, a later click completes nothing.
        TaskCompletionSource<bool> tcs = new();
        RoutedEventHandler handler = (_, _) => tcs.TrySetResult(true);
        button.Click += handler;
        await Task.WhenAny(tcs.Task, _skipped.Task);
        button.Click -= handler;
    }

    private Task WaitLoadedAsync()
    {
        // Returns immediately only when the overlay is loaded and already has a width.
        if (IsLoaded && ActualWidth > 0) return Task.CompletedTask;
        TaskCompletionSource<bool> tcs = new();
        RoutedEventHandler? handler = null;
        // The handler detaches itself on first use, so it runs once. That is why it is declared
        // before being assigned.
        handler = (_, _) => { Loaded -= handler!; tcs.TrySetResult(true); };
        Loaded += handler;
        return tcs.Task;
    }

    // ------------------------------ shared helpers ------------------------------

    /// <summary>Removes every cursor root (head + comet trail) from the overlay layer.</summary>
    private void RemoveAll(IEnumerable<FakeCursor> cursors)
    {
        // Cursors live on _cursorLayer, while board elements live on _stage.
        foreach (FakeCursor c in cursors) _cursorLayer.Children.Remove(c.Root);
    }


    /// <summary>Removes every non-null element added while building a board.</summary>
    private void RemoveAll(IEnumerable<UIElement> elements)
    {
        foreach (UIElement e in elements)
            if (e != null) _stage.Children.Remove(e);
    }

    /// <summary>
    /// Absolute rect of <paramref name="element"/> in overlay coordinates, with a small centered
    /// fallback when it can't be measured.
    /// </summary>
    private Rect BoundsOf(FrameworkElement element)
    {
        // Any failure to transform falls back to a 60×40 rect centered on the overlay.
        try
        {
            // Zero-size elements are measured as 1×1, so the result never has a zero width or
            // height.
            Rect b = element.TransformToVisual(this)
                .TransformBounds(new Rect(0, 0, Math.Max(1, element.ActualWidth), Math.Max(1, element.ActualHeight)));
            return new Rect(b.X, b.Y, Math.Max(1, b.Width), Math.Max(1, b.Height));
        }
        catch { return new Rect(W / 2 - 30, H / 2 - 20, 60, 40); }
    }

    /// <summary>
    /// Inherits BoundsOf's fallback, so an unmeasurable element yields the overlay's center.
    /// </summary>
    private Point CenterOf(FrameworkElement element)
    {
        Rect b = BoundsOf(element);
        return new Point(b.X + b.Width / 2, b.Y + b.Height / 2);
    }

    /// <summary>Expand a rect about its center (negative amounts shrink it).</summary>
    private static Rect Inflate(Rect r, double dx, double dy) =>
        new(r.X - dx, r.Y - dy, Math.Max(1, r.Width + dx * 2), Math.Max(1, r.Height + dy * 2));

    // ------------------------------ ambient decoration ------------------------------

    /// <summary>A two-stop vertical accent gradient.</summary>
    private static Brush VerticalGradient(Windows.UI.Color top, Windows.UI.Color bottom) =>
        new LinearGradientBrush
        {
            StartPoint = new Point(0, 0), EndPoint = new Point(0, 1),
            GradientStops = { new GradientStop { Color = top, Offset = 0.15 }, new GradientStop { Color = bottom, Offset = 1 } },
        };

    /// <summary>A transparent-edged radial glow of the given tint.</summary>
    private static Brush RadialBrush(Windows.UI.Color tint, byte alpha) =>
        new RadialGradientBrush
        {
            GradientStops =
            {
                new GradientStop { Color = Windows.UI.Color.FromArgb(alpha, tint.R, tint.G, tint.B), Offset = 0 },
                new GradientStop { Color = Windows.UI.Color.FromArgb(0, tint.R, tint.G, tint.B), Offset = 1 },
            },
        };

    // ------------------------------ the walkthrough ------------------------------

    private static ImageSource? LoadLogo()
    {
        try
        {
            string p = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", "Logo.png");
            // A missing logo file or any load error gives null, which callers must handle.
            return System.IO.File.Exists(p) ? new BitmapImage(new Uri(p)) : null;
        }
        catch { return null; }
    }

    private static Button MakePrimaryButton(string text)
    {
        LinearGradientBrush face = new()
        {
            StartPoint = new Point(0, 0), EndPoint = new Point(1, 1),
            GradientStops =
            {
                new GradientStop { Color = Windows.UI.Color.FromArgb(255, 201, 187, 255), Offset = 0 },
                new GradientStop { Color = Windows.UI.Color.FromArgb(255, 154, 200, 255), Offset = 1 },
            },
        };
        LinearGradientBrush faceOver = new()
        {
            StartPoint = new Point(0, 0), EndPoint = new Point(1, 1),
            GradientStops =
            {
                new GradientStop { Color = Windows.UI.Color.FromArgb(255, 216, 206, 255), Offset = 0 },
                new GradientStop { Color = Windows.UI.Color.FromArgb(255, 175, 213, 255), Offset = 1 },
            },
        };
        SolidColorBrush textBrush = new(Windows.UI.Color.FromArgb(255, 23, 18, 48));
        SolidColorBrush borderless = new(Colors.Transparent);
        Button button = new()
        {
            Content = text,
            MinWidth = 132,
            Height = 40,
            Padding = new Thickness(22, 0, 22, 0),
            CornerRadius = new CornerRadius(20),
            FontWeight = FontWeights.SemiBold,
            Background = face,
            Foreground = textBrush,
            BorderThickness = new Thickness(0),
        };
        // The button template takes its brushes from these resource keys in each visual state.
        // Background alone would be overridden on hover and press. Pressed and Disabled reuse the
        // normal face, so only hover changes the look.
        button.Resources["ButtonBackground"] = face;
        button.Resources["ButtonBackgroundPointerOver"] = faceOver;
        button.Resources["ButtonBackgroundPressed"] = face;
        button.Resources["ButtonBackgroundDisabled"] = face;
        button.Resources["ButtonForeground"] = textBrush;
        button.Resources["ButtonForegroundPointerOver"] = textBrush;
        button.Resources["ButtonForegroundPressed"] = textBrush;
        button.Resources["ButtonForegroundDisabled"] = textBrush;
        button.Resources["ButtonBorderBrush"] = borderless;
        button.Resources["ButtonBorderBrushPointerOver"] = borderless;
        button.Resources["ButtonBorderBrushPressed"] = borderless;
        button.Resources["ButtonBorderBrushDisabled"] = borderless;
        return button;
    }

    /// <summary>
    /// A centred hero card: the logo with its aura (when <paramref name="showLogo"/>), eyebrow, a
    /// glinting title, subtitle, body and one button. Returns once the button is pressed or the tour
    /// is skipped, and the card has faded out.
    /// </summary>
    private async Task ShowHeroAsync(string eyebrow, string title, string subtitle, string body, string buttonText, bool showLogo)
    {
        StackPanel panel = new() { Spacing = 12, MaxWidth = 620, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        List<Storyboard> loops = [];
        Grid? aura = null;
        if (showLogo)
        {
            Grid logo = new() { Width = 220, Height = 150, RenderTransform = new CompositeTransform() };
            aura = BuildLogoAura(out loops);
            logo.Children.Add(aura);
            logo.Children.Add(new Image { Width = 100, Height = 100, Stretch = Stretch.Uniform, Source = LoadLogo() });
            panel.Children.Add(logo);
        }

        panel.Children.Add(new TextBlock
        {
            Text = eyebrow, FontSize = 12, CharacterSpacing = 300, FontWeight = FontWeights.SemiBold,
            HorizontalAlignment = HorizontalAlignment.Center, Foreground = new SolidColorBrush(Lavender),
            RenderTransform = new CompositeTransform(),
        });
        // One TextBlock per letter, each with its own transform, so the glint can run along the title.
        List<TextBlock> letters = [];
        StackPanel titleRow = new() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, RenderTransform = new CompositeTransform() };
        foreach (char ch in title)
        {
            TextBlock letter = new()
            {
                Text = ch.ToString(), FontSize = 44, FontWeight = FontWeights.SemiBold,
                Foreground = VerticalGradient(Moon, Lavender),
                RenderTransform = new CompositeTransform(), RenderTransformOrigin = new Point(0.5, 0.6),
            };
            letters.Add(letter);
            titleRow.Children.Add(letter);
        }
        panel.Children.Add(titleRow);
        panel.Children.Add(new TextBlock
        {
            Text = subtitle, FontSize = 18, HorizontalAlignment = HorizontalAlignment.Center,
            Foreground = new SolidColorBrush(Moon), RenderTransform = new CompositeTransform(),
        });
        panel.Children.Add(new TextBlock
        {
            Text = body, FontSize = 14, LineHeight = 24, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center,
            HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 4, 0, 8),
            Foreground = new SolidColorBrush(Windows.UI.Color.FromArgb(208, 245, 242, 255)), RenderTransform = new CompositeTransform(),
        });
        Button button = MakePrimaryButton(buttonText);
        button.HorizontalAlignment = HorizontalAlignment.Center;
        button.RenderTransform = new CompositeTransform();
        panel.Children.Add(button);

        _heroHost.Children.Clear();
        _heroHost.Children.Add(panel);
        foreach (Storyboard loop in loops)
        {
            _loops.Add(loop);
            loop.Begin();
        }

        // The host may have been faded out by an earlier hero, so it is brought back first.
        List<Storyboard> enter = [Fade(_heroHost, 1, 1, 1)];
        for (int i = 0; i < panel.Children.Count; i++)
            enter.AddRange(RiseIn(panel.Children[i], i * 110, 18, 700));
        if (aura is not null) enter.Add(Fade(aura, 0, 1, 1000, null, 200));
        await Play(enter.ToArray());
        button.Focus(FocusState.Programmatic);

        Task pressed = WaitClickAsync(button);
        _ = GlintLoopAsync(letters, pressed);
        await pressed;

        await Play(Fade(_heroHost, 1, 0, 420, new CubicEase { EasingMode = EasingMode.EaseIn }));
        foreach (Storyboard loop in loops)
        {
            try { loop.Stop(); } catch { }
            _loops.Remove(loop);
        }
        _heroHost.Children.Clear();
    }

    /// <summary>
    /// The logo's halo: a soft glow crossed by two tilted orbits. It starts transparent with a
    /// CompositeTransform for the caller to animate; the orbit loops are handed back, not started.
    /// </summary>
    private Grid BuildLogoAura(out List<Storyboard> loops)
    {
        loops = [];
        Grid aura = new()
        {
            Width = 150, Height = 150, Opacity = 0,
            RenderTransform = new CompositeTransform(), RenderTransformOrigin = new Point(0.5, 0.5),
        };
        aura.Children.Add(new Ellipse { Width = 150, Height = 150, Fill = RadialBrush(Lavender, 120) });
        aura.Children.Add(Orbit(150, Lavender, 170, new DoubleCollection { 4, 3 }, -14, 0.42, 0, 360, 9000, loops));
        aura.Children.Add(Orbit(124, Cyan, 140, new DoubleCollection { 1, 4 }, 20, 0.5, 360, 0, 7000, loops));
        return aura;
    }
}
