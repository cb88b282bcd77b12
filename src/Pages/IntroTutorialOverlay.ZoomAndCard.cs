/*
 * Builds the tutorial overlay's motion pieces, the page zoom and the explanation card. Orbit and
 * GlintLoopAsync are decorative animations. ZoomPageAsync shrinks the content area toward the
 * top-left and records the scale, offsets and panel box in fields. ShowCardAsync reads those
 * fields to dock the card in the freed right-hand strip, or falls back to a corner when no zoom
 * happened. UnzoomPageAsync reverses the zoom with the same stored values and then calls
 * RestoreContent. ShowCardAsync also creates the list that AddCardRow fills, and returns a locked
 * button for EnableCardButton to unlock; HideCardAsync fades the card out and removes it.
 */
#pragma warning disable WINRT5005, WINRT2008
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.UI;

namespace RalmeMex.Pages;

public sealed partial class IntroTutorialOverlay : UserControl
{
    #region 动效原语

    /// <summary>
    /// 焦外：一根环带绕自己的轴心慢转，顶上带一枚明月。
    /// </summary>
    private Grid Orbit(double diameter, Color tint, byte alpha, DoubleCollection dash,
        double tilt, double squash, double fromAngle, double toAngle, double ms, List<Storyboard> loops)
    {
        // 轴心（带一枚月的那件）绕自己的中心匀速转；倾角与压扁放在外层的 Rotation / ScaleY 上。
        var axisXf = new CompositeTransform();
        // The inner grid carries the spin while tilt and squash sit on the outer grid. The ring is
        // therefore flattened after rotating, so the moon travels an ellipse and the ellipse
        // itself never turns.
        var axis = new Grid
        {
            Width = diameter,
            Height = diameter,
            RenderTransform = axisXf,
            RenderTransformOrigin = new Point(0.5, 0.5),
        };
        // The ring has no explicit size, so it fills the axis grid; its alpha comes from the
        // parameter and replaces tint's own alpha.
        axis.Children.Add(new Ellipse
        {
            Stroke = new SolidColorBrush(Color.FromArgb(alpha, tint.R, tint.G, tint.B)),
            StrokeThickness = 1.4,
            StrokeDashArray = dash,
        });
        // The 9 px moon is top-centred with a -4.5 top margin, so its centre sits exactly on the
        // ring's top edge.
        axis.Children.Add(new Ellipse
        {
            Width = 9,
            Height = 9,
            Fill = new SolidColorBrush(Moon),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(0, -4.5, 0, 0),
        });
        // The rotation is wrapped in a forever-repeating storyboard and handed to the caller's
        // list; nothing here begins it, so the caller starts and stops it.
        loops.Add(Loop(Anim(axisXf, "Rotation", fromAngle, toAngle, ms, null)));

        var outer = new Grid
        {
            Width = diameter,
            Height = diameter,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            RenderTransform = new CompositeTransform { ScaleY = squash, Rotation = tilt },
            RenderTransformOrigin = new Point(0.5, 0.5),
        };
        outer.Children.Add(axis);
        return outer;
    }

    /// <summary>把几段动画并成一段无限重复的整段。</summary>
    private static Storyboard Loop(params Storyboard[] parts)
    {
        var main = new Storyboard { RepeatBehavior = RepeatBehavior.Forever };
        foreach (var part in parts)
        {
            // The children are copied first because removing from the live collection while
            // enumerating it would break the loop; the source parts end up empty.
            foreach (var t in new List<Timeline>(part.Children))
            {
                part.Children.Remove(t);
                // All moved timelines share one repeat, so parts of different lengths restart
                // together once the longest has finished.
                main.Children.Add(t);
            }
        }
        return main;
    }

    private async Task GlintLoopAsync(List<TextBlock> letters, Task stop)
    {
        // An initial 400 ms pause that ends early if stop completes.
        await Task.WhenAny(stop, Delay(400));
        // Stop and Skipped are checked only between rounds, so a wave already playing runs to its
        // end.
        while (!stop.IsCompleted && !Skipped)
        {
            var plays = new List<Storyboard>();
            for (var i = 0; i < letters.Count; i++)
            {
                // Every letter must already carry a CompositeTransform, or the cast throws.
                var xf = (CompositeTransform)letters[i].RenderTransform!;
                // Each letter's pulse is offset by 42 ms, giving a wave. With 10 letters the last
                // one starts at 378 ms and settles by 818 ms.
                var begin = i * 42d;
                plays.Add(Keys(xf, "ScaleX", begin, (0, 1), (150, 1.14), (440, 1)));
                plays.Add(Keys(xf, "ScaleY", begin, (0, 1), (150, 1.20), (440, 1)));
            }
            await Play(plays.ToArray());
            // Rounds are spaced 2600 ms apart unless stop completes first.
            await Task.WhenAny(stop, Delay(2600));
        }
    }
    #endregion

    #region 内容缩放：整页一起放大（缩放平移落在整页内容区）

    /// <summary>把整页内容区以左上角为基点缩小并移到左侧，右侧留出说明面板的位置；
    /// 窗口太小放不下就不缩放。</summary>
    private Task ZoomPageAsync()
    {
        var page = BoundsOf(_contentArea);
        // The panel is 27% of the width, kept between 300 and 360. With W = 1600 that gives 432,
        // clamped to 360.
        var panelW = Math.Clamp(W * 0.27, 300d, 360d);
        // 内容缩到舞台 86% 以内；右侧必须留出放得下说明面板的空间（否则蹭到窗口右边被吃掉）。
        var scale = Math.Min(0.86, (W - 28 - panelW - 30 - 20 - page.Left) / Math.Max(1, page.Width));
        // With W = 1600, page.Left = 0 and page.Width = 1600, scale = (1600 - 28 - 360 - 30 - 20)
        // / 1600 ≈ 0.726. If it falls below 0.55, or the page is under 200 px in either dimension,
        // nothing is transformed and the card uses a corner instead.
        if (scale < 0.55 || page.Width < 200 || page.Height < 200)
        {
            _zoomed = false; // 窗口太小放不下：不缩放，说明面板退回角落
            return Task.CompletedTask;
        }
        _zoomed = true;
        _zoomScale = scale;
        _zoomX = 20;
        // The origin is the top-left, so this offset centres the scaled page vertically;
        // horizontally it is always inset 20 px.
        _zoomY = page.Height * (1 - scale) / 2;
        _panelWidth = panelW;
        // Continuing the example: 20 + 1600 × 0.726 + 30 ≈ 1211.6, so a 360 px panel ends near W -
        // 28, matching the margin reserved in the scale formula.
        _panelLeft = page.Left + 20 + page.Width * scale + 30;
        // The panel aligns with the scaled page's top, held between 56 and the larger of 56 and
        // 22% of the height.
        _panelTop = Math.Clamp(page.Top + _zoomY, 56, Math.Max(56, H * 0.22));
        // The existing transform and origin are saved before being replaced, so RestoreContent can
        // put them back exactly.
        _pageOriginal = _contentArea.RenderTransform;
        _pageOriginalOrigin = _contentArea.RenderTransformOrigin;
        _pageXf = new CompositeTransform();
        _contentArea.RenderTransformOrigin = new Point(0, 0);
        _contentArea.RenderTransform = _pageXf;
        var ease = new CubicEase { EasingMode = EasingMode.EaseInOut };
        return Play(
            Anim(_pageXf, "ScaleX", 1, _zoomScale, 900, ease),
            Anim(_pageXf, "ScaleY", 1, _zoomScale, 900, ease),
            Anim(_pageXf, "TranslateX", 0, _zoomX, 900, ease),
            Anim(_pageXf, "TranslateY", 0, _zoomY, 900, ease));
    }

    /// <summary>从当前缩放状态平滑缩回原大小，然后复原内容区。</summary>
    private async Task UnzoomPageAsync()
    {
        // Returns if no zoom took place or it was already undone. It animates from the stored
        // values back to identity in 700 ms, against 900 ms on the way in.
        if (!_zoomed || _pageXf is null) return;
        var ease = new CubicEase { EasingMode = EasingMode.EaseInOut };
        await Play(
            Anim(_pageXf, "ScaleX", _zoomScale, 1, 700, ease),
            Anim(_pageXf, "ScaleY", _zoomScale, 1, 700, ease),
            Anim(_pageXf, "TranslateX", _zoomX, 0, 700, ease),
            Anim(_pageXf, "TranslateY", _zoomY, 0, 700, ease));
        // The original transform is swapped back only once the page is at identity, so there is no
        // visible jump.
        RestoreContent();
    }

    /// <summary>把内容区的 RenderTransform / Origin 彻底还原。</summary>
    public void RestoreContent()
    {
        // Guarding on _pageXf makes repeat calls harmless. Any exception from restoring is
        // swallowed, so the state fields are still cleared.
        if (_pageXf is null) return;
        try
        {
            _contentArea.RenderTransform = _pageOriginal;
            _contentArea.RenderTransformOrigin = _pageOriginalOrigin;
        }
        catch { }
        _pageXf = null;
        _zoomed = false;
    }
    #endregion

    #region 说明面板（直接做在主界面上）

    /// <summary>弹出说明卡片：缩放时贴在右侧保留区里，否则在几个角落里挑与要避开区域
    /// 重叠最少的那个。卡片含导览进度、标题、正文和功能列表，返回先锁着的下一步按钮。</summary>
    private async Task<Button> ShowCardAsync(int index, string titleText, string bodyText, IReadOnlyList<Rect> avoid)
    {
        // 小圆点导览（第几个指示）
        var dots = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        dots.VerticalAlignment = VerticalAlignment.Center;
        // One dot per stop; the current one is a 20 px lavender pill and the rest are faint 6 px
        // dots.
        for (var i = 0; i < _stops.Count; i++)
        {
            dots.Children.Add(new Border
            {
                Width = i == index ? 20 : 6,
                Height = 6,
                CornerRadius = new CornerRadius(3),
                Background = new SolidColorBrush(i == index ? Lavender : Color.FromArgb(85, 245, 242, 255)),
            });
        }

        var head = new Grid();
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        head.Children.Add(new TextBlock
        {
            Text = $"导览  {index + 1} / {_stops.Count}",
            FontSize = 12,
            CharacterSpacing = 160,
            FontWeight = FontWeights.SemiBold,
            Foreground = new SolidColorBrush(Lavender),
        });
        Grid.SetColumn(dots, 1);
        head.Children.Add(dots);

        var title = new TextBlock
        {
            Text = titleText,
            FontSize = 22,
            FontWeight = FontWeights.SemiBold,
            Foreground = VerticalGradient(Moon, Lavender),
            TextWrapping = TextWrapping.Wrap,
        };

        var body = new TextBlock
        {
            Text = bodyText,
            FontSize = 13,
            LineHeight = 21,
            TextWrapping = TextWrapping.Wrap,
            Foreground = new SolidColorBrush(Color.FromArgb(208, 245, 242, 255)),
        };

        // Each call replaces the list, so AddCardRow writes into the most recently built card.
        _cardList = new StackPanel { Spacing = 10 };

        var next = MakePrimaryButton("请稍候…");
        next.HorizontalAlignment = HorizontalAlignment.Right;
        next.IsEnabled = false; // 先锁着，由 EnableCardButton 解锁
        next.Opacity = 0.55;

        var inner = new StackPanel { Spacing = 12 };
        inner.Children.Add(head);
        inner.Children.Add(title);
        inner.Children.Add(body);
        inner.Children.Add(new Rectangle { Height = 1, Margin = new Thickness(0, 2, 0, 2), Fill = new SolidColorBrush(Color.FromArgb(38, 245, 242, 255)) });
        inner.Children.Add(_cardList);

        // The scroll area sits in the star row, so long text scrolls within MaxHeight while the
        // Auto row keeps the button visible.
        var cardLayout = new Grid { RowSpacing = 14 };
        cardLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        cardLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        cardLayout.Children.Add(new ScrollViewer
        {
            Content = inner,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
        });
        Grid.SetRow(next, 1);
        cardLayout.Children.Add(next);

        // The card starts transparent with its own CompositeTransform, which the entrance
        // animation and HideCardAsync both cast and animate. MaxHeight never drops below 240.
        _card = new Border
        {
            Width = _zoomed ? _panelWidth : 380,
            MaxHeight = Math.Max(240, _zoomed ? H - _panelTop - 24 : H - 140),
            Padding = new Thickness(24, 20, 24, 20),
            CornerRadius = new CornerRadius(18),
            BorderThickness = new Thickness(1),
            BorderBrush = new SolidColorBrush(Color.FromArgb(64, 255, 255, 255)),
            Background = new AcrylicBrush
            {
                TintColor = Color.FromArgb(255, 22, 18, 44),
                TintOpacity = 0.72,
                FallbackColor = Color.FromArgb(238, 22, 18, 44),
            },
            Child = cardLayout,
            Opacity = 0,
            RenderTransform = new CompositeTransform(),
        };
        // The card is added to the host before measuring, so UpdateLayout yields a real
        // ActualHeight.
        _cardHost.Children.Add(_card);

        if (_zoomed)
        {
            // 缩放视图的说明面板：贴在右侧说明面板的保留区里
            _card.HorizontalAlignment = HorizontalAlignment.Left;
            _card.VerticalAlignment = VerticalAlignment.Top;
            _card.Margin = new Thickness(_panelLeft, _panelTop, 0, 0);
        }
        else
        {
            // 没法缩放（窗口太小）：先放右下角量一遍高度，再从几个放置方向里挑最不挡的。
            _card.HorizontalAlignment = HorizontalAlignment.Right;
            _card.VerticalAlignment = VerticalAlignment.Bottom;
            _card.UpdateLayout();
            var cardW = 380d;
            // The estimate adds 58 px for each avoided rectangle and is capped at MaxHeight.
            var cardH = Math.Min(_card.MaxHeight, _card.ActualHeight + 58 * avoid.Count);
            // The candidate rectangles mirror the margins applied below: 90 px from the left, 70
            // from the top, and 40 from the right and bottom.
            var dirs = new[]
            {
                (HorizontalAlignment.Right, VerticalAlignment.Bottom, new Rect(W - 40 - cardW, H - 40 - cardH, cardW, cardH)),
                (HorizontalAlignment.Left, VerticalAlignment.Bottom, new Rect(90, H - 40 - cardH, cardW, cardH)),
                (HorizontalAlignment.Right, VerticalAlignment.Top, new Rect(W - 40 - cardW, 70, cardW, cardH)),
                (HorizontalAlignment.Left, VerticalAlignment.Top, new Rect(90, 70, cardW, cardH)),
            };
            var bestH = dirs[0].Item1;
            var bestV = dirs[0].Item2;
            var bestOverlap = double.MaxValue;
            foreach (var (h, v, rect) in dirs)
            {
                double overlap = 0;
                foreach (var target in avoid)
                {
                    // Each avoided area is grown by 12 px on every side, and its intersection with
                    // the candidate adds to the overlap area.
                    var i = ClipRect(Inflate(target, 12, 12), rect);
                    if (i is { } ir) overlap += ir.Width * ir.Height;
                }
                // A candidate must beat the best by more than 1 px², so ties keep the earlier one.
                // The priority is bottom-right, then bottom-left, top-right and top-left; with all
                // overlaps at 0, bottom-right stays.
                if (overlap < bestOverlap - 1) { bestOverlap = overlap; bestH = h; bestV = v; }
            }
            _card.HorizontalAlignment = bestH;
            _card.VerticalAlignment = bestV;
            _card.Margin = new Thickness(
                bestH == HorizontalAlignment.Left ? 90 : 0,
                bestV == VerticalAlignment.Top ? 70 : 0,
                bestH == HorizontalAlignment.Right ? 40 : 0,
                bestV == VerticalAlignment.Bottom ? 40 : 0);
        }
        // A second layout pass picks up the chosen alignment and margin before the animation
        // starts.
        _card.UpdateLayout();

        var cardXf = (CompositeTransform)_card.RenderTransform!;
        var riseEase = new ExponentialEase { Exponent = 5, EasingMode = EasingMode.EaseOut };
        // The card fades in over 360 ms while sliding in from 46 px right and 12 px down over 620
        // ms. The button is returned only after this finishes.
        await Play(
            Fade(_card, 0, 1, 360),
            Anim(cardXf, "TranslateX", 46, 0, 620, riseEase),
            Anim(cardXf, "TranslateY", 12, 0, 620, riseEase));
        return next;
    }

    /// <summary>往卡片的功能列表里追加一行（编号徽章 + 标题 + 提示），
    /// 按编号插到对应位置并淡入。</summary>
    private void AddCardRow(int number, Color tint, Feature feature)
    {
        // Does nothing until ShowCardAsync has built a list.
        if (_cardList is null) return;

        var textCol = new StackPanel { Spacing = 2 };
        textCol.VerticalAlignment = VerticalAlignment.Center;
        textCol.Children.Add(new TextBlock
        {
            Text = feature.Title,
            FontSize = 14,
            FontWeight = FontWeights.SemiBold,
            Foreground = new SolidColorBrush(Moon),
            TextWrapping = TextWrapping.Wrap,
        });
        textCol.Children.Add(new TextBlock
        {
            Text = feature.Hint,
            FontSize = 12,
            LineHeight = 18,
            TextWrapping = TextWrapping.Wrap,
            Foreground = new SolidColorBrush(Color.FromArgb(184, 245, 242, 255)),
        });

        var badge = NumberBadge(number, tint, 22);
        badge.Margin = new Thickness(0, 1, 0, 0);

        // Tag stores the number that later insertions compare against.
        var row = new Grid
        {
            ColumnSpacing = 12,
            Tag = number,
            Opacity = 0,
            RenderTransform = new CompositeTransform(),
        };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.Children.Add(badge);
        Grid.SetColumn(textCol, 1);
        row.Children.Add(textCol);

        // 插到编号比自己大的那件之前
        var insertAt = _cardList.Children.Count;
        // Keeps the rows sorted by number. With tags 1, 3, 4 present, adding 2 lands at index 1.
        // Equal numbers go after existing ones, and untagged children are ignored.
        for (var i = 0; i < _cardList.Children.Count; i++)
        {
            if (_cardList.Children[i] is FrameworkElement fe && fe.Tag is int existing && existing > number)
            {
                insertAt = i;
                break;
            }
        }
        _cardList.Children.Insert(insertAt, row);

        // 不 await——不为淡入阻塞调用方
        _ = Play(RiseIn(row, 0, 10, 460));
    }

    /// <summary>解锁下一步按钮：换上文字、淡到不透明并取得焦点。</summary>
    private void EnableCardButton(Button next, string text)
    {
        // Unlocks the button, fades it from the locked 0.55 to full opacity, and gives it keyboard
        // focus.
        next.Content = text;
        next.IsEnabled = true;
        _ = Play(Fade(next, 0.55, 1, 240));
        next.Focus(FocusState.Programmatic);
    }

    private async Task HideCardAsync()
    {
        if (_card is null) return;
        // _card is cleared before the await, so a card shown during this fade-out is not removed
        // here, and a second call returns at once.
        var card = _card;
        _card = null;
        var cardXf = (CompositeTransform)card.RenderTransform!;
        await Play(
            Fade(card, 1, 0, 240),
            Anim(cardXf, "TranslateX", 0, 24, 260, new CubicEase { EasingMode = EasingMode.EaseIn }));
        // The card is removed from the host only after its 240 ms fade and 260 ms slide finish.
        _cardHost.Children.Remove(card);
    }
    #endregion
}
