/*
 * Builds the visual pieces of the intro tutorial on the `_stage` canvas: icon-and-text tiles,
 * dashed selection marquees, small label chips and a one-shot expanding frame pulse. Tiles and
 * chips are added invisible (opacity 0), so they appear only once other code animates them. Each
 * marquee starts a dash animation that loops forever; it is recorded in `_loops` and on the
 * marquee's `Tag` so it can be found again. The frame pulse is self-contained: it animates and
 * then removes itself from the stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;

namespace RalmeMex.Pages
{
    public sealed partial class IntroTutorialOverlay : UserControl
    {
        /// <summary>
        /// Places the tile at `r`'s position and size. The icon background uses the tint at alpha
        /// 51 (about 20%) and the border uses it at alpha 102 (about 40%). The centred
        /// `CompositeTransform` allows callers to scale the tile around its middle.
        /// </summary>
        private Border CreateTile(Windows.Foundation.Rect r, Windows.UI.Color tint, string glyph, string title, string sub)
        {
            var icon = new Microsoft.UI.Xaml.Controls.Border {
                Width = 44, Height = 44, CornerRadius = new CornerRadius(12),
                Background = new SolidColorBrush(Windows.UI.Color.FromArgb(51, tint.R, tint.G, tint.B)),
            };
            icon.Child = new FontIcon { Glyph = glyph, FontSize = 20, Foreground = new SolidColorBrush(tint) };

            var texts = new StackPanel { Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
            texts.Children.Add(new TextBlock { Text = title, FontSize = 16, FontWeight = Microsoft.UI.Text.FontWeights.SemiBold,
                Foreground = new SolidColorBrush(Moon) });
            texts.Children.Add(new TextBlock { Text = sub, FontSize = 12,
                Foreground = new SolidColorBrush(Windows.UI.Color.FromArgb(179, 245, 242, 255)) });

            var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 14, VerticalAlignment = VerticalAlignment.Center };
            row.Children.Add(icon);
            row.Children.Add(texts);

            var tile = new Border {
                Width = r.Width, Height = r.Height, CornerRadius = new CornerRadius(16),
                Padding = new Thickness(18, 0, 14, 0),
                Background = new SolidColorBrush(Windows.UI.Color.FromArgb(38, 255, 255, 255)),
                BorderBrush = new SolidColorBrush(Windows.UI.Color.FromArgb(102, tint.R, tint.G, tint.B)),
                BorderThickness = new Thickness(1),
                Child = row,
                Opacity = 0,
                RenderTransform = new CompositeTransform(),
                RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5),
            };
            Canvas.SetLeft(tile, r.X);
            Canvas.SetTop(tile, r.Y);
            _stage.Children.Add(tile);
            return tile;
        }

        /// <summary>
        /// The marquee starts at zero size at `start`. When `end` lies left of or above `start`,
        /// the scale on that axis is -1, so a growing Width or Height extends toward `end`. For
        /// example, with start (200,100) and end (150,180), ScaleX is -1 and ScaleY is 1, so the
        /// width grows to the left.
        /// </summary>
        private Rectangle CreateMarquee(Windows.Foundation.Point start, Windows.Foundation.Point end, Windows.UI.Color tint)
        {
            var m = new Rectangle { Width = 0, Height = 0, RadiusX = 6, RadiusY = 6,
                Stroke = new SolidColorBrush(tint), StrokeThickness = 1.6,
                StrokeDashArray = new DoubleCollection { 4, 3 },
                Fill = new SolidColorBrush(Windows.UI.Color.FromArgb(36, tint.R, tint.G, tint.B)),
                RenderTransform = new ScaleTransform { ScaleX = end.X < start.X ? -1 : 1, ScaleY = end.Y < start.Y ? -1 : 1 }
            };
            Canvas.SetLeft(m, start.X);
            Canvas.SetTop(m, start.Y);
            _stage.Children.Add(m);
            // The dash pattern repeats every 4+3=7 units. Moving the offset from 0 to -14 shifts
            // it by exactly two periods, so each 900 ms cycle joins the next without a visible
            // jump.
            var loop = new Storyboard { RepeatBehavior = RepeatBehavior.Forever };
            loop.Children.Add(Anim(m, "StrokeDashOffset", 0, -14, 900, null, 0, true));
            _loops.Add(loop);
            m.Tag = loop;
            loop.Begin();
            return m;
        }

        private Border CreateChip(string text, Windows.Foundation.Point at)
        {
            var chip = new Border {
                CornerRadius = new CornerRadius(8), Padding = new Thickness(10, 4, 10, 5),
                Background = new SolidColorBrush(Cyan),
                Child = new TextBlock { Text = text, FontSize = 12, FontWeight = Microsoft.UI.Text.FontWeights.SemiBold,
                    Foreground = new SolidColorBrush(Windows.UI.Color.FromArgb(255, 11, 26, 42)) },
                Opacity = 0,
            };
            Canvas.SetLeft(chip, at.X);
            // Places the chip 30 above the point but never higher than y=52; for example, at.Y=40
            // gives 52 instead of 10.
            Canvas.SetTop(chip, Math.Max(52, at.Y - 30));
            _stage.Children.Add(chip);
            return chip;
        }

        /// <summary>
        /// Draws a dashed frame centred on `center`, waits `delay` if it is positive, then grows it
        /// from 0.2 to 1.25 scale while it fades in and out. The 200 ms fade-in, 100 ms hold and
        /// 700 ms fade-out add up to the 1000 ms growth.
        /// </summary>
        private async Task ExpandFrameAsync(Windows.Foundation.Point center, double halfW, double halfH, Windows.UI.Color tint, double delay)
        {
            var rect = new Rectangle { Width = halfW * 2, Height = halfH * 2, RadiusX = 14, RadiusY = 14, Stroke = new SolidColorBrush(tint), StrokeThickness = 1.4,
                StrokeDashArray = new DoubleCollection { 5, 4 }, RenderTransform = new CompositeTransform(), RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5), Opacity = 0 };
            Canvas.SetLeft(rect, center.X - halfW);
            Canvas.SetTop(rect, center.Y - halfH);
            _stage.Children.Add(rect);
            var xf = (CompositeTransform)rect.RenderTransform;
            var ease = new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut };
            if (delay > 0) await Delay(delay);
            // The scale animation is started but not awaited yet, so the fades run at the same
            // time as the growth.
            var grow = Play(Anim(xf, "ScaleX", 0.2, 1.25, 1000, ease), Anim(xf, "ScaleY", 0.2, 1.25, 1000, ease));
            await Play(Fade(rect, 0, 0.9, 200));
            await Delay(100);
            await Play(Fade(rect, 0.9, 0, 700));
            // Waiting for the growth before removing the frame ensures the returned task completes
            // only after the whole pulse has finished.
            await grow;
            _stage.Children.Remove(rect);
        }
    }
}
