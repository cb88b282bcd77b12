using Microsoft.UI;
using Microsoft.UI.Composition;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using System;
using System.Collections.Generic;
using System.Numerics;
using WinRT.Interop;
using Windows.Foundation;
using Windows.UI;
using ColorHelper = Microsoft.UI.ColorHelper;
using Grid = Microsoft.UI.Xaml.Controls.Grid;
using Path = Microsoft.UI.Xaml.Shapes.Path;
using SolidColorBrush = Microsoft.UI.Xaml.Media.SolidColorBrush;
using VisualTreeHelper = Microsoft.UI.Xaml.Media.VisualTreeHelper;

namespace RalmeMex.Pages;

/// <summary>
/// First-run guided tour: an overlay that highlights feature cards and
/// explains them step by step.
/// </summary>
public sealed partial class IntroTutorialOverlay : UserControl
{
    /// <summary>
    /// One guided step: its title, body and features, plus an optional
    /// resolver (<see cref="Open"/>) for the element the step should
    /// cocoon/point at, resolved against the main app page (see
    /// <see cref="Locate"/>).
    /// </summary>
    public sealed record Scene(
        string Title,
        string Body,
        IReadOnlyList<Feature> Features,
        Func<FrameworkElement, FrameworkElement?>? Open = null,
        string? Lead = null);

    /// <summary>
    /// One stop of a tour: the element to cocoon/point at, the navigation
    /// that brings it on screen, its text and optional follow-up scenes.
    /// </summary>
    public sealed record TourStop(
        FrameworkElement Target,
        Action Navigate,
        string Title,
        string Body,
        IReadOnlyList<Feature>? Features = null,
        IReadOnlyList<Scene>? More = null);

    /// <summary>Element resolvers used by the tour steps.</summary>
    public static class Locate
    {
        /// <summary>Named element on the main app page (<c>x:Name</c>).</summary>
        public static Func<FrameworkElement, FrameworkElement?> Named(string name)
            => root => root.FindName(name) as FrameworkElement;

        /// <summary>
        /// The <b>outermost</b> card chrome wrapping a named element — the tab
        /// or queue card the element lives in.
        /// </summary>
        public static Func<FrameworkElement, FrameworkElement?> CardOf(string name)
            => root =>
        {
            if (root.FindName(name) is not FrameworkElement fe) return null;
            return OuterCard(fe, root);
        };

        /// <summary>
        /// The feature card that holds a given line of text. Resolves the
        /// card the same way <see cref="CardOf"/> does.
        /// </summary>
        public static Func<FrameworkElement, FrameworkElement?> CardWithText(string text)
            => root =>
        {
            if (FindText(root, text) is not { } tb) return null;
            return OuterCard(tb, root);
        };

        /// <summary>
        /// The whole section holding a given line. Unlike
        /// <see cref="CardWithText"/>, which resolves the text's card chrome,
        /// this rises a single step to the element holding that text.
        /// </summary>
        public static Func<FrameworkElement, FrameworkElement?> SectionWithText(string text)
            => root =>
        {
            // Null when the parent is not a FrameworkElement.
            return FindText(root, text) is { } tb
                ? VisualTreeHelper.GetParent(tb) as FrameworkElement
                : null;
        };

        /// <summary>
        /// The first realised element of a named <c>ItemsRepeater</c>,
        /// <c>ItemsControl</c> or <c>Panel</c>.
        /// </summary>
        public static Func<FrameworkElement, FrameworkElement?> FirstItem(
            string name)
            => root =>
        {
            switch (root.FindName(name))
            {
                case ItemsRepeater ir:
                    // Null while item 0 is not realised, e.g. before layout or when scrolled out
                    // of view.
                    return ir.TryGetElement(0) as FrameworkElement;
                case ItemsControl ic:
                    // Null until the container for item 0 has been generated.
                    return ic.ContainerFromIndex(0) as FrameworkElement;
                case Panel p:
                    return p.Children.Count > 0
                        ? p.Children[0] as FrameworkElement
                        : null;
                // Also reached when the name is not found or names some other element type.
                default:
                    return null;
            }
        };

        /// <summary>
        /// The first descendant of type <typeparamref name="T"/> under a named
        /// container — e.g. the first achievement card inside the achievement
        /// ItemsRepeater.
        /// </summary>
        public static Func<FrameworkElement, FrameworkElement?> FirstOf<T>(
            string containerName) where T : FrameworkElement
            => root =>
        {
            var container = root.FindName(containerName) as DependencyObject;
            return container == null
                ? null
                : FindFirst<T>(container);
        };

        private static T? FindFirst<T>(DependencyObject host)
            where T : FrameworkElement
        {
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(host);
            // Stops after 4000 dequeued nodes and returns null, even if a match lies deeper in a
            // very large tree.
            for (int safety = 0; queue.Count > 0 && safety < 4000; safety++)
            {
                var d = queue.Dequeue();
                // The host is skipped so that a container that is itself a T is not returned;
                // breadth-first order yields the shallowest match.
                if (d is T found && !ReferenceEquals(d, host)) return found;
                int n = VisualTreeHelper.GetChildrenCount(d);
                for (int i = 0; i < n; i++) queue.Enqueue(VisualTreeHelper.GetChild(d, i));
            }
            return null;
        }

        private static TextBlock? FindText(DependencyObject root, string text)
        {
            var stack = new Stack<DependencyObject>();
            stack.Push(root);
            // Stops after 8000 popped nodes and returns null.
            for (int safety = 0; stack.Count > 0 && safety < 8000; safety++)
            {
                var d = stack.Pop();
                // Only an exact, case-sensitive match on the whole Text counts; partial lines or
                // Run-based text are not found.
                if (d is TextBlock tb && string.Equals(tb.Text, text, StringComparison.Ordinal))
                    return tb;
                int n = VisualTreeHelper.GetChildrenCount(d);
                // Children are pushed in reverse so the first child is popped first, which keeps
                // the search in visual-tree order.
                for (int i = n - 1; i >= 0; i--) stack.Push(VisualTreeHelper.GetChild(d, i));
            }
            return null;
        }

        /// <summary>
        /// Walks from <paramref name="element"/> up toward <paramref name="root"/>
        /// and returns the <b>outermost</b> card chrome on the way — a Border /
        /// Grid / StackPanel carrying a visible fill with a corner radius of at
        /// least 6.
        /// </summary>
        private static FrameworkElement OuterCard(FrameworkElement element, FrameworkElement root)
        {
            // Among the ancestors prefer the outermost card that covers at
            // most 60% of the root, so a frame spanning nearly the whole page
            // is skipped. If nothing qualifies, fall back to the first card up.
            double cap = Math.Max(1, root.ActualWidth * root.ActualHeight) * 0.6;
            FrameworkElement? first = null, fit = null;
            // The walk stops before root, so root itself is never chosen. With a 1000×800 root the
            // cap is 480,000, so a 900×700 frame (630,000) is passed over while a 600×400 card
            // (240,000) above the text still qualifies.
            for (DependencyObject? d = element; d != null && !ReferenceEquals(d, root); d = VisualTreeHelper.GetParent(d))
            {
                if (d is not FrameworkElement fe || !IsCard(fe)) continue;
                first ??= fe;
                if (fe.ActualWidth * fe.ActualHeight <= cap) fit = fe;  // keeps overwriting up the chain → outermost fit
            }
            // With no card ancestor at all, the element itself is highlighted, so this never
            // returns null.
            return fit ?? first ?? element;
        }

        /// <summary>
        /// Only the top-left corner radius is checked, so a card rounded on its other corners alone
        /// is not recognised.
        /// </summary>
        private static bool IsCard(FrameworkElement fe) => fe switch
        {
            Border b => HasFill(b.Background) && b.CornerRadius.TopLeft >= 6,
            Grid g => HasFill(g.Background) && g.CornerRadius.TopLeft >= 6,
            StackPanel sp => HasFill(sp.Background) && sp.CornerRadius.TopLeft >= 6,
            _ => false,
        };

        private static bool HasFill(Brush? brush)
            => brush switch
        {
            null => false,
            SolidColorBrush s => s.Color.A > 0 && s.Opacity > 0,
            _ => true,
        };
    }

    /// <summary>
    /// Tiny synthetic cursor for the tour — a small arrow, with a soft drop
    /// shadow when fully opaque. <see cref="Jump"/> moves it through its
    /// render transform.
    /// </summary>
    private sealed class FakeCursor
    {
        public Grid Root { get; }
        public CompositeTransform Xf { get; } = new();
        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>Opacity chosen at construction.</summary>
        public double Alpha { get; }

        public FakeCursor(Color fill, Color edge, double scale, double alpha = 1.0)
        {
            Alpha = alpha;
            // Not hit-testable, so clicks pass through the cursor to the page beneath.
            Root = new Grid { IsHitTestVisible = false, RenderTransform = Xf };
            // The size is applied by the inner ScaleTransform around the arrow tip at (0,0), so
            // the tip stays on the point given to Jump.
            Xf.ScaleX = Xf.ScaleY = 1.0;
            var xf = new ScaleTransform { ScaleX = scale, ScaleY = scale };
            var body = new Grid { RenderTransform = xf };
            // A translucent cursor gets neither the shadow nor an outline, only the plain fill.
            if (alpha >= 1)
            {
                // Added before the arrow so it is drawn underneath it, offset down and to the
                // right.
                body.Children.Add(new Path
                {
                    Data = Arrow(),
                    Fill = new SolidColorBrush(Color.FromArgb(85, 0, 0, 0)),
                    RenderTransform = new TranslateTransform { X = 1.2, Y = 1.8 },
                });
            }
            body.Children.Add(new Path
            {
                Data = Arrow(),
                Fill = new SolidColorBrush(fill),
                Stroke = new SolidColorBrush(edge),
                StrokeThickness = alpha >= 1 ? 1.3 : 0.0, StrokeLineJoin = PenLineJoin.Round,
            });
            Root.Children.Add(body);
        }

        public void Jump(Point p)
        {
            // X and Y mirror the translation so the current position can be read back without
            // querying the transform.
            X = p.X;
            Y = p.Y;
            Xf.TranslateX = p.X;
            Xf.TranslateY = p.Y;
        }

        private static Geometry Arrow()
        {
            // The figure starts at the arrow tip and closes back to it, so (0,0) is the pointing
            // spot.
            var pf = new PathFigure { StartPoint = new Point(0, 0), IsClosed = true, IsFilled = true };
            foreach (var pt in new[]
            {
                new Point(0, 17.5), new Point(4.3, 13.6), new Point(7.2, 20.2),
                new Point(10, 19), new Point(7.2, 12.5), new Point(12.9, 12.5),
            })
            {
                pf.Segments.Add(new LineSegment { Point = pt });
            }
            var g = new PathGeometry();
            g.Figures.Add(pf);
            return g;
        }
    }

    /// <summary>A themed "chapter" of the launch journey.</summary>
    private sealed partial record Chapter(
        string Node, string Label, string When, string Title, string Body,
        (string Icon, string Key)[] Details, string[] Chips, Color Tint, JourneyFx Fx);
}
