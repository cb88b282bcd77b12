/*
 * Builds one chapter's tutorial card and its timed entrance, and tears the card down again when
 * the chapter changes. BuildChapterText places a 3D-tilted Grid in _journey holding a tag line,
 * accent bar, gradient title, body, detail rows and wrapped chips. It returns the storyboards
 * without starting them, along with each chip and its landing delay. ChipBurstLaterAsync takes one
 * such chip and delay to add a glow when the chip settles. ClearChapterAsync plays the exit,
 * removes the card, stops this chapter's effect loops and removes every element recorded in _fx.
 */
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

public sealed partial class IntroTutorialOverlay
{
    // ── 章节文字浮层（教程卡片） ──────────────────────────

    private (Grid, CompositeTransform3D, List<Storyboard>, List<(Border, double)>) BuildChapterText(int index, int count, Chapter ch)
    {
        // The bottom margin keeps the card 46 px above the track line. For example, H=900 and
        // _trackY=700 give textBottom 246, so textH = max(200, 900-40-246) = 614.
        double textBottom = H - _trackY + 46;
        double textH = Math.Max(200, H - 40 - textBottom);
        var host = new Grid { Width = TextWidth, HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(TextLeft, 40, 0, textBottom) };
        var hxf = SetTransform3D(host, 0, textH / 2, 0);                // 倾轴以自身正中
        var stack = new StackPanel { Spacing = 12, VerticalAlignment = VerticalAlignment.Center };
        host.Children.Add(stack);

        // The zero-based index is shown one-based and padded to two digits, so index 2 of 7 reads
        // "03 / 07".
        var tag = new TextBlock { Text = $"{index + 1:00} / {count:00}     {ch.When}", FontSize = 12, CharacterSpacing = 200,
            FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(ch.Tint),
            Opacity = 0, RenderTransform = new CompositeTransform() };
        // The bar starts at ScaleX 0 with its origin on the left edge, so the ScaleX animation
        // grows it rightward.
        var bar = new Rectangle { Width = 46, Height = 3, RadiusX = 1.5, RadiusY = 1.5, Fill = new SolidColorBrush(ch.Tint),
            HorizontalAlignment = HorizontalAlignment.Left,
            RenderTransform = new CompositeTransform { ScaleX = 0 }, RenderTransformOrigin = new Point(0, 0.5) };
        // Narrow windows (W below 1100) get a 32 px title instead of 40 px.
        var titleText = new TextBlock { Text = ch.Title, FontSize = W < 1100 ? 32 : 40, FontWeight = FontWeights.SemiBold, TextWrapping = TextWrapping.Wrap,
            Foreground = VerticalGradient(Moon, ch.Tint), Opacity = 0,
            RenderTransform = new CompositeTransform() };
        var body = new TextBlock { Text = ch.Body, FontSize = 15, LineHeight = 26, TextWrapping = TextWrapping.Wrap,
            Foreground = new SolidColorBrush(Color.FromArgb(216, 245, 242, 255)), Opacity = 0,
            RenderTransform = new CompositeTransform() };
        stack.Children.Add(tag);
        stack.Children.Add(bar);
        stack.Children.Add(titleText);
        stack.Children.Add(body);

        // 细节条目：名目 + 说明，逐条浮现
        var detailStack = new StackPanel { Spacing = 9 };
        // The rows are kept separately so each one can get its own staggered rise-in delay.
        var detailUnits = new List<UIElement>();
        foreach (var (name, value) in ch.Details)
        {
            var row = new Grid { ColumnSpacing = 10, Opacity = 0, RenderTransform = new CompositeTransform() };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(82) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.Children.Add(new TextBlock { Text = name, FontSize = 12, FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(ch.Tint), Margin = new Thickness(0, 1, 0, 0) });
            var value_tb = new TextBlock { Text = value, FontSize = 13, LineHeight = 20, TextWrapping = TextWrapping.Wrap,
                Foreground = new SolidColorBrush(Color.FromArgb(200, 245, 242, 255)) };
            Grid.SetColumn(value_tb, 1);
            row.Children.Add(value_tb);
            detailStack.Children.Add(row);
            detailUnits.Add(row);
        }
        // 细节块：左侧一道色线
        stack.Children.Add(new Border
        {
            BorderThickness = new Thickness(2, 0, 0, 0),
            BorderBrush = new SolidColorBrush(Color.FromArgb(112, ch.Tint.R, ch.Tint.G, ch.Tint.B)),
            Padding = new Thickness(14, 3, 0, 3),
            Margin = new Thickness(0, 4, 0, 0),
            Child = detailStack
        });

        // 被提到的游戏词：末尾换行落位，透明起步
        var tagStack = new StackPanel { Spacing = 8, Margin = new Thickness(0, 6, 0, 0) };
        StackPanel? tagRow = null;
        double rowW = 0;
        // Chips wait until the last detail row has finished. With 3 details, the last row starts
        // at 1300+2*750=2800 ms and ends at 3500 ms, and chips begin at 1300+3*750+200=3750 ms.
        double chipStart = 1300 + detailUnits.Count * 750 + 200;       // 最后一条细节的行过去再落位
        double chipStep = ch.Fx == JourneyFx.Rapid ? 190 : 130;
        var chipSlots = new List<(Border chip, double delay)>();
        for (int ti = 0; ti < ch.Chips.Length; ti++)
        {
            var chip = MakeChip(ch.Chips[ti], ch.Tint);
            double cw = EstimateChipWidth(ch.Chips[ti]);
            // A new row opens for the first chip or when the estimated width would pass TextWidth.
            // A chip wider than TextWidth still gets a row to itself. rowW adds the 8 px spacing
            // after each chip.
            if (tagRow == null || rowW + cw > TextWidth)
            {
                tagRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
                tagStack.Children.Add(tagRow);
                rowW = 0;
            }
            tagRow.Children.Add(chip);
            rowW += cw + 8;
            chipSlots.Add((chip, chipStart + ti * chipStep));
        }
        stack.Children.Add(tagStack);
        // The card goes into the tree immediately, invisible, while the storyboards below are only
        // built and left for the caller to begin.
        _journey.Children.Add(host);

        var ease = new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut };
        // The card fades in over 500 ms while swinging from a 32° Y rotation and Deep(280) depth
        // to flat over 1300 ms.
        var anims = new List<Storyboard>
        {
            Fade(host, 0, 1, 500),
            Anim3D(hxf, "RotationY", 32, 0, 1300, ease),
            Anim3D(hxf, "TranslateZ", Deep(280), 0, 1300, ease)
        };
        // Staggered start times: the tag at 0 ms, the bar at 200, the title at 260, the body at
        // 600 and detail row i at 1300+i*750.
        anims.AddRange(RiseIn(tag, 0, 12, 700));
        var bxf = (CompositeTransform)bar.RenderTransform!;
        anims.Add(Anim(bxf, "ScaleX", 0, 1, 700, new ExponentialEase { Exponent = 4, EasingMode = EasingMode.EaseOut }, 200));
        anims.AddRange(RiseIn(titleText, 260, 26, 900));
        anims.AddRange(RiseIn(body, 600, 16, 800));
        for (int i = 0; i < detailUnits.Count; i++)
            anims.AddRange(RiseIn(detailUnits[i], 1300 + i * 750, 12, 700));
        var pop = new BackEase { Amplitude = 0.6, EasingMode = EasingMode.EaseOut };  // 落定带一点回弹
        // Each chip fades in over 240 ms and scales from 0.6 to 1 around its centre, the BackEase
        // overshooting briefly, all starting at its slot delay.
        foreach (var slot in chipSlots)
        {
            var xfc = (CompositeTransform)slot.chip.RenderTransform!;
            anims.Add(Fade(slot.chip, 0, 1, 240, delay: slot.delay));
            anims.Add(Anim(xfc, "ScaleX", 0.6, 1, 460, pop, slot.delay));
            anims.Add(Anim(xfc, "ScaleY", 0.6, 1, 460, pop, slot.delay));
        }
        return (host, hxf, anims, chipSlots);
    }

    private static Border MakeChip(string text, Color tint)
    {
        return new Border
        {
            Padding = new Thickness(10, 4, 10, 5),
            CornerRadius = new CornerRadius(12),
            BorderThickness = new Thickness(1),
            BorderBrush = new SolidColorBrush(Color.FromArgb(112, tint.R, tint.G, tint.B)),
            Background = new SolidColorBrush(Color.FromArgb(30, tint.R, tint.G, tint.B)),
            Opacity = 0,
            RenderTransform = new CompositeTransform(),
            RenderTransformOrigin = new Point(0.5, 0.5),
            Child = new TextBlock { Text = text, FontSize = 12, Foreground = new SolidColorBrush(Moon) }
        };
    }

    /// <summary>
    /// The chips are not measured yet, so their widths are guessed. The 22 px covers padding and
    /// border, and characters above 0x2E7F count as wide. For example, "Boss" gives 22+4*7.4=51.6.
    /// </summary>
    private static double EstimateChipWidth(string text)
    {
        double w = 22;                                    // 左右内边距
        foreach (char ch in text)
            w += ch > 0x2E7F ? 12.5 : 7.4;                // 宽字符按汉字宽估
        return w;
    }

    /// <summary>细词落定那一刻的气脉点：一圈淡光，没有冲击光环</summary>
    private async Task ChipBurstLaterAsync(Border chip, double delay, Color tint)
    {
        // The extra 60 ms lets the chip's pop begin before the glow appears. Nothing is drawn once
        // the intro is skipped.
        await Delay(delay + 60);
        if (Skipped) return;
        // Any failure locating the chip or spawning the glow is swallowed, so the burst is purely
        // decorative.
        try
        {
            var at = CenterOf(chip);
            Burst(at, tint, 1);
            Nova(at, 8, [tint, Moon], 14, 46, 0);
        }
        catch { }
    }

    private async Task ClearChapterAsync(Grid host, CompositeTransform3D hostXf)
    {
        var exitEase = new CubicEase { EasingMode = EasingMode.EaseIn };
        // The exit mirrors the entrance: fading out, turning to -22° and sinking to Deep(220) over
        // 620 ms with an accelerating ease.
        var exits = new List<Storyboard>
        {
            FadeTo(host, 0, 620, 0),
            Anim3D(hostXf, "RotationY", 0, -22, 620, exitEase),
            Anim3D(hostXf, "TranslateZ", 0, Deep(220), 620, exitEase)
        };
        // The chapter's effects fade over 560 ms, finishing just before the card.
        foreach (var u in _fx) exits.Add(FadeTo(u, 0, 560, 0));     // 这一幕的气团随之淡走
        // Removal waits until every exit storyboard has finished.
        await Play([.. exits]);
        _journey?.Children.Remove(host);
        StopFxLoops();
        // Each effect is removed from whichever panel holds it, _stage or _fx3d, before the list
        // is emptied.
        foreach (var u in _fx)
            if (VisualTreeHelper.GetParent(u) is Panel pnl) pnl.Children.Remove(u);
        _fx.Clear();
    }
}
