/*
 * Runs the animated tour that the intro overlay plays over the real app. For each stop, the
 * spotlight and a cursor with trailing followers glide to a target, a simulated click triggers
 * navigation, and the overlay waits for the page to settle. It then shows a card, frames the
 * features it names, and walks through any follow-up scenes, pressing an opener through UI
 * Automation when a scene needs one. Effect helpers add their elements to the shared `_stage`
 * canvas, and most hand them to PlayThenRemove along with their storyboards. `Skipped` is checked
 * after the awaits, so a skip stops the sequence at the next checkpoint.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;

namespace RalmeMex.Pages;

public sealed partial class IntroTutorialOverlay : UserControl
{
    /// <summary>
    /// Grows a ring from 3% to full size with a strong ease-out, while opacity falls from 0.95 to
    /// 0.70 at 35% of `ms` and to 0 at `ms`. Stroke width is radius/90 with a floor of 2, so radius
    /// 360 gives 4 and radius 90 gives 2.
    /// </summary>
    private void Shockwave(Windows.Foundation.Point c, Windows.UI.Color tint, double radius, double ms, double delay = 0)
    {
        var t = new CompositeTransform();
        var ring = new Ellipse
        {
            Width = radius * 2, Height = radius * 2,
            Stroke = new SolidColorBrush(tint),
            StrokeThickness = Math.Max(2, radius / 90.0),
            Fill = RadialBrush(tint, 28),
            RenderTransform = t, RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5), Opacity = 0,
        };
        // Offsetting by the radius centres the ring on `c`, and the 0.5 transform origin keeps it
        // centred while it scales.
        Canvas.SetLeft(ring, c.X - radius);
        Canvas.SetTop(ring, c.Y - radius);
        _stage.Children.Add(ring);
        var ease = new ExponentialEase { Exponent = 4.0, EasingMode = EasingMode.EaseOut };
        PlayThenRemove(ring,
            Anim(t, nameof(CompositeTransform.ScaleX), 0.03, 1, ms, ease, delay),
            Anim(t, nameof(CompositeTransform.ScaleY), 0.03, 1, ms, ease, delay),
            Keys(ring, nameof(UIElement.Opacity), delay,
                (0, 0.95), (ms * 0.35, 0.70), (ms, 0)));
    }

    /// <summary>
    /// Fires `count` dots outward from `c` at evenly spaced angles. When `count` is zero the loop
    /// never runs, so the division by `count` is never reached.
    /// </summary>
    private void Nova(Windows.Foundation.Point c, int count, Windows.UI.Color[] tints,
                      double minDistance, double maxDistance, double delay = 0)
    {
        // The seed depends only on `count` and `c.X`, so repeated bursts match. For example, 24
        // dots at x=500 always use seed 24*31+500 = 1244.
        var r = new Random(count * 31 + (int)c.X);
        var ease = new ExponentialEase { Exponent = 5.0, EasingMode = EasingMode.EaseOut };
        for (int i = 0; i < count; i++)
        {
            // The base angle for dot i is i/count of a full turn, plus up to 0.4 rad of jitter.
            // For example, i=6 of 24 lands near π/2.
            double a = 2 * Math.PI * i / count + r.NextDouble() * 0.4;
            double dist = minDistance + r.NextDouble() * (maxDistance - minDistance);
            // Dot diameter ranges from 2 to 6.5 px and lifetime from 800 to 1500 ms.
            double star = 2.0 + r.NextDouble() * 4.5;
            double life = 800 + r.NextDouble() * 700;
            var tint = tints[i % tints.Length];
            var t = new CompositeTransform();
            var dot = new Ellipse { Width = star, Height = star, Fill = new SolidColorBrush(tint), RenderTransform = t, Opacity = 0 };
            Canvas.SetLeft(dot, c.X - star / 2);
            Canvas.SetTop(dot, c.Y - star / 2);
            _stage.Children.Add(dot);
            // Each dot translates to (cos a, sin a)·dist and stays near full opacity until 60% of
            // its life.
            PlayThenRemove(dot,
                Anim(t, nameof(CompositeTransform.TranslateX), 0, Math.Cos(a) * dist, life, ease, delay),
                Anim(t, nameof(CompositeTransform.TranslateY), 0, Math.Sin(a) * dist, life, ease, delay),
                Keys(dot, nameof(UIElement.Opacity), delay,
                    (0, 1), (life * 0.6, 0.85), (life, 0)));
        }
    }

    /// <summary>
    /// Builds one decaying jitter path and plays it on three layers at once. Every 42 ms the
    /// amplitude is multiplied by 0.7 until it drops below 0.6. For amplitude 10 that gives eight
    /// steps (10, 7, 4.9 … 0.82), then a return to zero at 378 ms. An amplitude of 0.6 or less
    /// gives only the zero keyframes at 0 and 42 ms.
    /// </summary>
    private async System.Threading.Tasks.Task ShakeAsync(double amplitude)
    {
        var xpath = new List<(double ms, double v)> { (0, 0) };
        var ypath = new List<(double ms, double v)> { (0, 0) };
        double t = 0, amp = amplitude;
        for (int i = 0; amp > 0.6; i++)
        {
            t += 42;
            xpath.Add((t, i % 2 == 0 ? amp : -amp));
            // X flips sign every step, while Y flips every two steps (i/2 is integer division) at
            // 55% strength, so the shake wobbles diagonally instead of along one line.
            ypath.Add((t, (i / 2) % 2 == 0 ? amp * 0.55 : -amp * 0.55));
            amp *= 0.7;
        }
        t += 42;
        xpath.Add((t, 0));
        ypath.Add((t, 0));
        var storyboards = new List<Storyboard>();
        // The stage, cursor layer and hero transforms get identical paths so they shake as one.
        foreach (var xf in new[] { _stageXf, _cursorLayerXf, _heroXf })
        {
            storyboards.Add(Keys(xf, nameof(CompositeTransform.TranslateX), 0, xpath.ToArray()));
            storyboards.Add(Keys(xf, nameof(CompositeTransform.TranslateY), 0, ypath.ToArray()));
        }
        await Play(storyboards.ToArray());
    }

    /// <summary>
    /// Adds an invisible radial-filled ellipse centred on `c` and returns it. The caller has to
    /// animate it in; nothing here schedules its removal.
    /// </summary>
    private Ellipse Glow(Windows.Foundation.Point c, double size, Windows.UI.Color tint, byte alpha)
    {
        var e = new Ellipse
        {
            Width = size, Height = size,
            Fill = RadialBrush(tint, alpha),
            RenderTransform = new CompositeTransform(),
            RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5), Opacity = 0
        };
        Canvas.SetLeft(e, c.X - size / 2);
        Canvas.SetTop(e, c.Y - size / 2);
        _stage.Children.Add(e);
        return e;
    }

    /// <summary>
    /// Plays one stop. The first call sets up the overlay; each later call first closes the
    /// previous card and scene together.
    /// </summary>
    private async System.Threading.Tasks.Task PlayStopAsync(int index)
    {
        var stop = _stops[index];
        // The spotlight starts 40 px beyond every edge and the cursor starts just below and right
        // of centre. The page zoom starts without an await so it runs alongside the fades and is
        // awaited after them.
        if (!_tourStarted)
        {
            _tourStarted = true;
            SetSpot(new Windows.Foundation.Rect(-40, -40, W + 80, H + 80));
            _spotLayer.Opacity = 1;
            JumpTo(_main, new Windows.Foundation.Point(W / 2 + 40, H / 2 + 60));
            foreach (var f in _trail)
                JumpTo(f, new Windows.Foundation.Point(W / 2 + 40, H / 2 + 60));
            var zoom = ZoomPageAsync();
            await Play(Fade(_backdrop, 1, 0, 700, new CubicEase { EasingMode = EasingMode.EaseInOut }),
                       Fade(_ambient, 1, 0.35, 700),
                       Fade(_main.Root, 0, 1, 400, null, 300));
            // Trail fades are started without waiting, each ending at its own `Alpha`.
            foreach (var f in _trail)
                _ = Play(Fade(f.Root, 0, f.Alpha, 400, null, 300));
            await zoom;
        }
        else
        {
            await System.Threading.Tasks.Task.WhenAll(HideCardAsync(), DismissSceneAsync());
        }
        if (Skipped) return;
        // Failures to scroll are ignored. The 60 ms pause lets the scroll start before the
        // target's bounds are measured.
        try { stop.Target.StartBringIntoView(); } catch { }
        await Delay(60);
        var r = Inflate(BoundsOf(stop.Target), 4, 2);
        // The cursor aims slightly right of and below the target's centre (52%, 55%).
        var dest = new Windows.Foundation.Point(r.X + r.Width * 0.52, r.Y + r.Height * 0.55);
        var spotTask = MoveSpotAsync(r, 620);
        var cursorTask = MoveWithTrailAsync(dest, 760);
        await System.Threading.Tasks.Task.WhenAll(spotTask, cursorTask);
        if (Skipped) return;
        await Delay(80);
        // The click effect starts first and navigation fires 120 ms into it. A failed navigation
        // is only logged, and the tour carries on.
        var click = ClickAsync(_main, Lavender);
        await Delay(120);
        try
        {
            if (!Skipped) stop.Navigate();
        }
        catch (Exception ex)
        {
            RalmeMex.Models.Service.LogService.Debug("新手引导切页失败（忽略）：" + ex.Message);
        }
        await click;
        if (Skipped) return;
        // The page frame is inset more when not zoomed (18/14 px against 6). If that leaves less
        // than 80 px in either direction, a fixed rectangle inside W×H is used instead.
        var page = Inflate(BoundsOf(_contentArea), _zoomed ? -6 : -18, _zoomed ? -6 : -14);
        if (page.Width < 80 || page.Height < 80)
            page = new Windows.Foundation.Rect(90, 70, W - 120, H - 100);
        // The spotlight grows to the page while WaitPageAsync runs, and both are awaited.
        var grow = MoveSpotAsync(page, 760);
        var pageRoot = await WaitPageAsync();
        await grow;
        if (Skipped) return;
        bool last = index == _stops.Count - 1;
        // Each pass of the loop shows one card: first the stop's own text, then one per accepted
        // scene. A null `More` simply means no scenes.
        IReadOnlyList<Scene> more = stop.More ?? Array.Empty<Scene>();
        int sceneAt = 0;
        string title = stop.Title, body = stop.Body;
        IReadOnlyList<Feature> features = stop.Features;
        bool firstScene = true;
        while (!Skipped)
        {
            var found = ResolveFeatures(features, pageRoot, page);
            var panes = new List<Windows.Foundation.Rect>();
            foreach (var f in found) panes.Add(f.Rect);
            var next = await ShowCardAsync(index, title, body, panes);
            // Frame what the card just named.
            if (found.Count > 0) await FrameFeaturesAsync(found, page);
            else if (firstScene) await PlayTourStepAsync(page, stop);
            // PlayTourStepAsync plays only on the first card and only when no feature was found;
            // later cards with nothing found show no framing.
            firstScene = false;
            if (Skipped) return;
            // A scene that needs something opened first only comes next when its opener is
            // on show and enabled; otherwise it is passed over.
            Scene upcoming = null;
            FrameworkElement opener = null;
            // Consumes scenes from `sceneAt` until one is accepted. A scene without `Open` is
            // taken at once. A scene with an opener is taken only if the opener is found, shown
            // and not a disabled Control, and the opener is kept for pressing; setting `upcoming`
            // ends the loop through its condition.
            while (sceneAt < more.Count && upcoming == null)
            {
                var scene = more[sceneAt++];
                if (scene.Open == null) { upcoming = scene; break; }
                opener = pageRoot == null ? null : TryLocate(scene.Open, pageRoot);
                if (opener != null && IsShown(opener, pageRoot) &&
                    !(opener is Control op && !op.IsEnabled))
                {
                    upcoming = scene;
                    continue;
                }
                opener = null;
            }
            // The button shows the upcoming scene's `Lead`. Without one it falls back to one of
            // two fixed captions, chosen by whether this is the last stop.
            string advance = upcoming?.Lead ??
                (last ? "完成导览" : "下一步");
            EnableCardButton(next, advance);
            var nb = CenterOf(next);
            // The cursor drifts beside the card's button without being awaited, so the wait for
            // the click begins at once.
            _ = MoveWithTrailAsync(new Windows.Foundation.Point(nb.X + 46, nb.Y + 22), 700);
            await WaitClickAsync(next);
            // Once the click arrives with no scene left, or the tour was skipped, the stop is
            // finished.
            if (upcoming == null || Skipped) break;
            // Everything closes together, and only then does the next scene arrive – so the old
            // card never overlaps what it is about.
            await System.Threading.Tasks.Task.WhenAll(HideCardAsync(), DismissSceneAsync());
            if (Skipped) return;
            // Move to the opener and press it there, so its dialog comes forward the way it
            // opens when someone uses it.
            if (opener != null)
            {
                var ob = BoundsOf(opener);
                await MoveWithTrailAsync(new Windows.Foundation.Point(ob.X + ob.Width * 0.5, ob.Y + ob.Height * 0.55), 640);
                await Delay(60);
                click = ClickAsync(_main, Lavender);
                await Delay(110);
                InvokeElement(opener);
                await click;
                // A fresh page root is taken after pressing, because the opener may have changed
                // what is shown. The page rectangle stays the same for every scene.
                pageRoot = await WaitPageAsync();
                if (Skipped) return;
            }
            features = upcoming.Features;
            title = upcoming.Title;
            body = upcoming.Body;
            upcoming = null;
            opener = null;
        }
    }

    /// <summary>
    /// Turns any exception from a locator into null, so a broken locator reads the same as an
    /// absent element.
    /// </summary>
    private static FrameworkElement TryLocate(Func<FrameworkElement, FrameworkElement> locate, FrameworkElement root)
    {
        try { return locate(root); }
        catch { return null; }
    }

    // Presses the element through UI Automation, so the press works without a real cursor
    // arriving at it.
    private static void InvokeElement(FrameworkElement element)
    {
        try
        {
            // An existing automation peer is reused, otherwise one is created. Only elements whose
            // peer supports Invoke get pressed; others are passed over without a log entry.
            AutomationPeer peer = FrameworkElementAutomationPeer.FromElement(element)
                ?? FrameworkElementAutomationPeer.CreatePeerForElement(element);
            if (peer?.GetPattern(PatternInterface.Invoke) is IInvokeProvider invoke) invoke.Invoke();
        }
        catch (Exception ex)
        {
            RalmeMex.Models.Service.LogService.Debug("新手引导点按钮失败（忽略）：" + ex.Message);
        }
    }

    /// <summary>
    /// After 240 ms the content area is relaid out about every 40 ms for 2.8 s, whatever it
    /// contains. Null is returned only if a skip happens during the first delay; a skip inside the
    /// loop still returns the content area.
    /// </summary>
    private async System.Threading.Tasks.Task<FrameworkElement> WaitPageAsync()
    {
        await Delay(240);
        if (Skipped) return null;
        var root = _contentArea;
        var deadline = DateTime.UtcNow.AddMilliseconds(2800);
        while (!Skipped && DateTime.UtcNow < deadline)
        {
            Relayout();
            await Delay(40);
        }
        return root;
    }

    /// <summary>One layout pass over the content area, so what loaded late stands where it will stay.</summary>
    private void Relayout()
    {
        // Exceptions from the layout pass are swallowed.
        try { _contentArea.UpdateLayout(); } catch { }
    }

    // The points a stop calls out, located on the page being shown right now. Ones that
    // are absent - a disabled setting, a collapsed block - or that landed somewhere off
    // screen are dropped rather than framed: pointing at a gap is worse than pointing at
    // the page as a whole.
    private List<(Feature Feature, Windows.Foundation.Rect Rect)> ResolveFeatures(
        IReadOnlyList<Feature> features, FrameworkElement root, Windows.Foundation.Rect page)
    {
        // Keeps at most four panes. Each pane is the element's bounds padded by 6 and clipped to
        // the page padded by 6. A pane is dropped if nothing is left after clipping, if it is
        // smaller than 28×18, or if it keeps under 35% of the element's area; a 200×100 element
        // needs at least 7000 px² left.
        var found = new List<(Feature Feature, Windows.Foundation.Rect Rect)>();
        if (root == null || features == null) return found;
        var visible = Inflate(page, 6, 6);
        foreach (var f in features)
        {
            if (found.Count >= 4) break;
            FrameworkElement el = null;
            try { el = f.Locate(root); }
            catch (Exception ex) { RalmeMex.Models.Service.LogService.Debug("新手引导找不到「" + f.Title + "」：" + ex.Message); }
            if (el == null || !IsShown(el, root)) continue;
            var r = BoundsOf(el);
            var clipped = ClipRect(Inflate(r, 6, 6), visible);
            if (clipped is not Windows.Foundation.Rect c || c.Width < 28 || c.Height < 18 ||
                c.Width * c.Height < r.Width * r.Height * 0.35) continue;
            // A container and the list it wraps often locate to nearly the same place.
            // Panes overlapping by most of their area collapse to whichever comes first.
            bool redundant = false;
            foreach (var p in found)
            {
                if (ClipRect(p.Rect, c) is not Windows.Foundation.Rect o) continue;
                // The overlap is compared with the larger of the two areas. An existing 300×200
                // pane and a new 290×190 pane inside it overlap by 55100 px², which is more than
                // 48000, so the new one is dropped.
                if (o.Width * o.Height > 0.8 * Math.Max(p.Rect.Width * p.Rect.Height, c.Width * c.Height))
                { redundant = true; break; }
            }
            if (!redundant) found.Add((f, c));
        }
        return found;
    }

    private async System.Threading.Tasks.Task FrameFeaturesAsync(
        List<(Feature Feature, Windows.Foundation.Rect Rect)> found, Windows.Foundation.Rect page)
    {
        // Colours cycle through four tints, and each feature starts 260 ms after the one before.
        var tints = new[] { Cyan, Pink, Mint, Lavender };
        var spread = new List<System.Threading.Tasks.Task>();
        // Every feature is framed from the same place: out along the ray through the page
        // centre, the same distance for all of them.
        var centre = new Windows.Foundation.Point(page.X + page.Width / 2d, page.Y + page.Height / 2d);
        // Spawn points sit 0.55 of the window diagonal beyond each feature. At 1200×900 the
        // diagonal is 1500, so the pull-out is 825 px.
        double pullOut = Math.Sqrt(W * W + H * H) * 0.55;
        for (int i = 0; i < found.Count; i++)
        {
            var r = found[i].Rect;
            var featureCenter = new Windows.Foundation.Point(r.X + r.Width / 2d, r.Y + r.Height / 2d);
            double dx = featureCenter.X - centre.X, dy = featureCenter.Y - centre.Y;
            double len = Math.Sqrt(dx * dx + dy * dy);
            if (len < 1) { dx = -0.7; dy = 0.7; len = 1; } // centred on it: any way out will do
            var spawn = new Windows.Foundation.Point(featureCenter.X + dx / len * pullOut, featureCenter.Y + dy / len * pullOut);
            // Badge numbers start at 1 in the order the features were found.
            spread.Add(FrameOneAsync(i + 1, found[i].Feature, r, tints[i % tints.Length], spawn, i * 260));
        }
        await System.Threading.Tasks.Task.WhenAll(spread);
    }

    private System.Threading.Tasks.Task FrameOneAsync(int number, Feature feature, Windows.Foundation.Rect r,
        Windows.UI.Color tint, Windows.Foundation.Point spawn, double delay)
        => PlayJourneyStepAsync(tint, spawn, r, number, feature, delay);

    /// <summary>
    /// The grid is 22 px larger than `r` and placed 11 px up and left, so the inner border, with
    /// its 11 px margin, lines up with `r`. Handles sit on three corners, leaving the top-left
    /// corner for the number badge.
    /// </summary>
    private Grid CreateSelection(Windows.Foundation.Rect r, Windows.UI.Color tint, int number)
    {
        var g = new Grid
        {
            Width = r.Width + 22,
            Height = r.Height + 22,
            Opacity = 0,
            IsHitTestVisible = false,
            RenderTransform = new CompositeTransform(),
            RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5),
        };

        g.Children.Add(new Border
        {
            Margin = new Thickness(11),
            CornerRadius = new CornerRadius(8),
            BorderThickness = new Thickness(1.6),
            BorderBrush = new SolidColorBrush(tint),
            Background = new SolidColorBrush(Windows.UI.Color.FromArgb(20, tint.R, tint.G, tint.B)),
        });

        foreach (var (h, v) in new[] {
            (HorizontalAlignment.Right, VerticalAlignment.Top),
            (HorizontalAlignment.Left, VerticalAlignment.Bottom),
            (HorizontalAlignment.Right, VerticalAlignment.Bottom) })
        {
            g.Children.Add(new Rectangle { Width = 8, Height = 8, RadiusX = 1.5, RadiusY = 1.5, Fill = new SolidColorBrush(Moon),
                Stroke = new SolidColorBrush(tint), StrokeThickness = 1.4,
                HorizontalAlignment = h, VerticalAlignment = v, Margin = new Thickness(7) });
        }

        // The badges share the top-left corner: where one already sits nearby, this one
        // slides aside along the same row.
        double slide = 0;
        bool packed = true;
        // Each pass checks the recorded badge spots; a spot within 28 px on both axes pushes this
        // badge 30 px right and restarts the scan. Two earlier badges at the same corner end with
        // slide 60. The loop also stops once slide+22 reaches the width, and the badge is placed
        // there even if it still overlaps.
        while (packed && slide + 22 < r.Width)
        {
            packed = false;
            foreach (var spot in _badgeSpots)
            {
                if (Math.Abs(spot.X - (r.X - 11 + slide)) < 28 &&
                    Math.Abs(spot.Y - (r.Y - 11)) < 28)
                {
                    packed = true;
                    slide += 30;
                    break;
                }
            }
        }
        // The spot stays in `_badgeSpots`, so badges added later keep moving aside from this one.
        _badgeSpots.Add(new Windows.Foundation.Point(r.X - 11 + slide, r.Y - 11));
        var badge = NumberBadge(number, tint, 22);
        badge.Margin = new Thickness(slide, 0, 0, 0);
        g.Children.Add(badge);

        Canvas.SetLeft(g, r.X - 11);
        Canvas.SetTop(g, r.Y - 11);
        _stage.Children.Add(g);
        return g;
    }
}
