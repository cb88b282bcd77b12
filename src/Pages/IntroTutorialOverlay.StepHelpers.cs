/*
 * Plays the overlay's animated fake-cursor sequences. A journey step fades in a tinted cursor,
 * drags a marquee across a rectangle, and turns it into a numbered selection with a card row, then
 * clicks and returns. A tour step drags a cyan marquee with a title chip across a page area. Both
 * add temporary elements to the stage and cursor layer and remove them once their fades finish.
 * WaitForPageAsync polls the content area until a laid-out page appears.
 */
using System;
using System.Threading.Tasks;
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
    sealed partial record Chapter { }

    enum JourneyFx
    {
        Seed,
        Rapid,
        Market,
        Storm,
        Snapshot,
        Darkest,
        Name,
        Rewind,
        Shield,
        Today
    }

    async Task FadeOutMarqueeAsync(Rectangle marquee, double delay)
    {
        // The stored storyboard, kept in Tag, is stopped and the rectangle removed only after the
        // fade completes, so it doesn't vanish mid-fade.
        await Play(Fade(marquee, 1, 0, 480, null, delay));
        (marquee.Tag as Storyboard)?.Stop();
        _stage.Children.Remove(marquee);
    }

    async Task PlayJourneyStepAsync(Color tint, Point spawn, Rect r, int number, Feature feature, double delay = 0)
    {
        // Skipped is rechecked after each awaited phase so a skip ends the step early.
        if (delay > 0) await Delay(delay);
        if (Skipped) return;

        FakeCursor cursor = new(Moon, tint, 1.1, 1);
        cursor.Jump(spawn);
        cursor.Root.Opacity = 0;
        _cursorLayer.Children.Add(cursor.Root);
        Point a = new(r.Left, r.Top), b = new(r.Right, r.Bottom);
        await Task.WhenAll(Play(Fade(cursor.Root, 0, 1, 220)), MoveAsync(cursor, a, 640));
        if (Skipped) return;

        Rectangle marquee = CreateMarquee(a, b, tint);
        // Example: a 300×400 rectangle has diagonal 500, giving 420 + 225 = 645 ms of drag, within
        // the 520–900 clamp.
        double diagonal = Math.Sqrt(r.Width * r.Width + r.Height * r.Height);
        await DragAsync(cursor, marquee, a, b, Math.Clamp(420 + diagonal * 0.45, 520, 900));
        if (Skipped) return;

        Grid selection = CreateSelection(r, tint, number);
        // The selection stays tracked in _sceneItems; only the marquee is discarded when the step
        // ends.
        _sceneItems.Add(selection);
        AddCardRow(number, tint, feature);
        var scale = (CompositeTransform)selection.RenderTransform;
        BackEase overshoot = new() { Amplitude = 0.5, EasingMode = EasingMode.EaseOut };
        // The marquee fade-out, the selection fade-in and the overshooting 1.04→1 scale run
        // alongside the click, and the step waits for all of them.
        Task selected = Play(Fade(marquee, 1, 0, 320),
            Fade(selection, 0, 1, 240),
            Anim(scale, "ScaleX", 1.04, 1, 420, overshoot),
            Anim(scale, "ScaleY", 1.04, 1, 420, overshoot));
        Task clicked = ClickAsync(cursor, tint);
        await Task.WhenAll(selected, clicked);
        (marquee.Tag as Storyboard)?.Stop();
        _stage.Children.Remove(marquee);

        CubicEase returnEase = new() { EasingMode = EasingMode.EaseIn };
        // The cursor eases back from its current position to the spawn point after 80 ms and
        // starts fading at 200 ms.
        await Play(
            Anim(cursor.Xf, "TranslateX", cursor.X, spawn.X, 560, returnEase, 80),
            Anim(cursor.Xf, "TranslateY", cursor.Y, spawn.Y, 560, returnEase, 80),
            Fade(cursor.Root, 1, 0, 360, null, 200));
        _cursorLayer.Children.Remove(cursor.Root);
    }

    async Task<FrameworkElement?> WaitForPageAsync()
    {
        FrameworkElement? page = null;
        // Polls up to 40 times, 50 ms apart, stopping early on skip or once a loaded,
        // nonzero-width element is found; otherwise the last read, possibly null, is returned.
        for (int i = 0; i < 40 && !Skipped; i++)
        {
            page = (_contentArea as ContentControl)?.Content as FrameworkElement;
            if (page != null
                && page.IsLoaded
                && page.ActualWidth > 0)
                break;
            await Task.Delay(50);
        }
        await Delay(520);
        // Failures from UpdateLayout are swallowed so the page is still returned.
        try { page?.UpdateLayout(); } catch { }
        return page;
    }

    async Task PlayTourStepAsync(Rect page, TourStop stop)
    {
        FakeCursor cursor = new(Moon, Cyan, 1.1, 1);
        Point start = new(page.Left, page.Top);
        Point end = new(page.Right, page.Bottom);
        // The cursor starts 70 px left of and 50 px above the page corner, invisible, then fades
        // in and moves to the corner.
        cursor.Jump(new Point(start.X - 70, start.Y - 50));
        cursor.Root.Opacity = 0;
        _cursorLayer.Children.Add(cursor.Root);
        await Play(Fade(cursor.Root, 0, 1, 200));
        await MoveAsync(cursor, start, 380);
        Rectangle marquee = CreateMarquee(start, end, Cyan);
        Border chip = CreateChip(stop.Title, start);
        // The chip starts fading in 250 ms into the 820 ms drag.
        await Task.WhenAll(
            DragAsync(cursor, marquee, start, end, 820),
            Play(Fade(chip, 0, 1, 300, null, 250)));
        await Play(Fade(marquee, 1, 0, 520, null, 160),
            Fade(chip, 1, 0, 420, null, 260),
            Fade(cursor.Root, 1, 0, 380, null, 120));
        (marquee.Tag as Storyboard)?.Stop();
        _stage.Children.Remove(marquee);
        _stage.Children.Remove(chip);
        _cursorLayer.Children.Remove(cursor.Root);
    }
}
