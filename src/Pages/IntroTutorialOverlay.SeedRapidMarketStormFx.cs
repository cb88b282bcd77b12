/*
 * Four intro-overlay scenes play in sequence. Each one builds short-lived elements with AddFx or
 * AddFx3D, placed from RightCenter and RightWidth, and animates them with storyboards from the
 * shared helpers (Fade, Anim3D, Keys, Burst, Nova, Shockwave). Awaited Play calls order the
 * stages. Plays and bursts started with a discard run alongside them. Checks of Skipped between
 * stages stop later stages from being created once the intro is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Media3D;
using Windows.UI;

namespace RalmeMex.Pages;

public sealed partial class IntroTutorialOverlay
{
	/// <summary>
	/// Fades in a baseline rail with a label, draws a cubic Bezier branch rising from the rail to
	/// the upper right, then bursts at its tip and raises a title there.
	/// </summary>
	async System.Threading.Tasks.Task ForkAsync(Color tint)
	{
		var c = RightCenter;
		// Half-width is clamped to 120..210. RightWidth 500 gives 230, which clamps to 210.
		// RightWidth 200 gives 80, which is raised to 120.
		double hw = Math.Max(120, Math.Min(210, RightWidth / 2 - 20));
		var rootRail = AddFx<Microsoft.UI.Xaml.Shapes.Rectangle>(new Microsoft.UI.Xaml.Shapes.Rectangle { Width = hw * 2, Height = 1.6, Fill = new Microsoft.UI.Xaml.Media.SolidColorBrush(Color.FromArgb(0x66, 0xF5, 0xF2, 0xFF)), Opacity = 0 }, c.X - hw, c.Y + 40);
		var rootLabel = AddFx<TextBlock>(new TextBlock { Text = "上游 · RalmeMex", FontSize = 12, Foreground = new Microsoft.UI.Xaml.Media.SolidColorBrush(Color.FromArgb(0x99, 0xF5, 0xF2, 0xFF)), Opacity = 0 }, c.X - hw, c.Y + 50);
		var r = new Windows.Foundation.Point(c.X - hw * 0.35, c.Y + 40);
		var d = new Windows.Foundation.Point(c.X + hw * 0.95, c.Y - 70);
		var p1 = new Windows.Foundation.Point(r.X + hw * 0.45, r.Y);
		var p2 = new Windows.Foundation.Point(d.X - hw * 0.55, d.Y);
		var fig = new Microsoft.UI.Xaml.Media.PathFigure { StartPoint = r, IsClosed = false, IsFilled = false };
		fig.Segments.Add(new Microsoft.UI.Xaml.Media.BezierSegment { Point1 = p1, Point2 = p2, Point3 = d });
		var geo = new Microsoft.UI.Xaml.Media.PathGeometry { Figures = { fig } };
		double len = 0; var last = r;
		// Estimates the curve length by summing 40 straight chords between points sampled from the
		// cubic Bezier formula.
		for (int i = 1; i <= 40; i++) { double t = i / 40.0, q = 1 - t; var pt = new Windows.Foundation.Point(q*q*q*r.X + 3*q*q*t*p1.X + 3*q*t*t*p2.X + t*t*t*d.X, q*q*q*r.Y + 3*q*q*t*p1.Y + 3*q*t*t*p2.Y + t*t*t*d.Y); len += Math.Sqrt((pt.X-last.X)*(pt.X-last.X) + (pt.Y-last.Y)*(pt.Y-last.Y)); last = pt; }
		// XAML dash lengths count in multiples of StrokeThickness, so dividing by 2.6 turns pixels
		// into dash units. The extra 4 keeps the gap longer than the path. Starting the offset at
		// one dash shows only the gap; animating it to 0 draws the line in. A length of 260 gives
		// a dash of 104 units, about 270 px.
		double dash = len / 2.6 + 4;
		var paint = new Microsoft.UI.Xaml.Media.LinearGradientBrush { StartPoint = new Windows.Foundation.Point(0, 1), EndPoint = new Windows.Foundation.Point(1, 0) };
		paint.GradientStops.Add(new Microsoft.UI.Xaml.Media.GradientStop { Color = tint, Offset = 0 });
		paint.GradientStops.Add(new Microsoft.UI.Xaml.Media.GradientStop { Color = Cyan, Offset = 1 });
		// Placed at 0,0 because the geometry already uses overlay coordinates.
		var branch = AddFx<Microsoft.UI.Xaml.Shapes.Path>(new Microsoft.UI.Xaml.Shapes.Path { Data = geo, Stroke = paint, StrokeThickness = 2.6, StrokeStartLineCap = Microsoft.UI.Xaml.Media.PenLineCap.Round, StrokeEndLineCap = Microsoft.UI.Xaml.Media.PenLineCap.Round, StrokeDashArray = new Microsoft.UI.Xaml.Media.DoubleCollection { dash, dash }, StrokeDashOffset = dash }, 0, 0);
		var ourLabel = AddFx<TextBlock>(new TextBlock { Text = "Columbia", FontSize = 15, FontWeight = Microsoft.UI.Text.FontWeights.SemiBold, Foreground = new Microsoft.UI.Xaml.Media.SolidColorBrush(Moon), Opacity = 0, RenderTransform = new Microsoft.UI.Xaml.Media.CompositeTransform() }, d.X - 40, d.Y - 34);
		// The rail appears first. The root burst, the 1600 ms draw of the branch and the tip
		// effects then follow strictly in order.
		await Play(Fade(rootRail, 0, 1, 700), Fade(rootLabel, 0, 1, 700, null, 300));
		Burst(r, tint, 2);
		await Play(Anim(branch, "StrokeDashOffset", dash, 0, 1600, new CubicEase { EasingMode = EasingMode.EaseInOut }, 0, true));
		Burst(d, Cyan, 3); Nova(d, 24, new[] { Moon, Cyan, tint }, 20, 100, 0);
		await Play(RiseIn(ourLabel, 0, 10, 600));
	}
	/// <summary>
	/// Flips a large number from 1 up to `to`, one step every 300 ms, then spins it once. If `to`
	/// is 0 or less, the loop is skipped and only the final nova and spin run.
	/// </summary>
	async System.Threading.Tasks.Task CounterAsync(int to, string caption, Color tint)
	{
		var c = RightCenter;
		var number = AddFx3D<TextBlock>(new TextBlock { Text = "0", FontSize = 130, FontWeight = Microsoft.UI.Text.FontWeights.Bold, Foreground = VerticalGradient(Moon, tint), TextAlignment = TextAlignment.Center, Width = 260, Opacity = 0 }, c.X - 130, c.Y - 100);
		CompositeTransform3D nxf = SetTransform3D(number, 130, 90, 0);
		var cap = AddFx<TextBlock>(new TextBlock { Text = caption, FontSize = 14, CharacterSpacing = 200, TextAlignment = TextAlignment.Center, Width = 260, Foreground = new Microsoft.UI.Xaml.Media.SolidColorBrush(Color.FromArgb(0xC0, 0xF5, 0xF2, 0xFF)), Opacity = 0 }, c.X - 130, c.Y + 70);
		await Play(Fade(number, 0, 1, 400), Fade(cap, 0, 1, 500, null, 250));
		var flip = new BackEase { Amplitude = 0.5, EasingMode = EasingMode.EaseOut };
		// Checking Skipped on each pass ends the count early. The final nova and spin still run
		// afterwards.
		for (int k = 1; k <= to && !Skipped; k++)
		{
			number.Text = k.ToString();
			// The flip is not awaited, so Delay(300) sets the pace. Each 380 ms flip overlaps the
			// next tick by 80 ms.
			_ = Play(Anim3D(nxf, "RotationX", -85, 0, 380, flip, 0));
			// The shockwave grows 16 per step: k=1 gives 136, k=5 gives 200.
			Shockwave(c, tint, 120 + k * 16, 800, 0);
			await Delay(300);
		}
		Nova(c, 34, new[] { tint, Moon }, 60, 190, 0);
		await Play(Anim3D(nxf, "RotationY", 0, 360, 1200, new ExponentialEase { EasingMode = EasingMode.EaseOut, Exponent = 4 }, 0));
	}
	/// <summary>
	/// Fans four glass cards in from depth with staggered starts, bursts on each card as it lands,
	/// then shows a subtitle.
	/// </summary>
	async System.Threading.Tasks.Task MarketAsync()
	{
		var c = RightCenter;
		var cards = new[] { ("\uE8F1", "加载器", "缺了自动补装", Lavender), ("\uEA86", "插件", "帧率 · 相机 · 界面", Cyan), ("\uE790", "MOD", "按角色挑，一键安装", Pink), ("\uE896", "增量更新", "69 MB → 2.3 MB", Mint) };
		// The spacing between card centres is clamped to 90..118. RightWidth 500 gives 120, which
		// clamps to 118.
		double gap = Math.Max(90, Math.Min(118, (RightWidth - 140) / 3));
		var boards = new List<Storyboard>();
		ExponentialEase ease = new() { EasingMode = EasingMode.EaseOut, Exponent = 5 };
		for (int i = 0; i < cards.Length; i++)
		{
			// Centres the lanes on zero; four cards give -1.5, -0.5, 0.5 and 1.5. Subtracting 70
			// centres each 140-wide card on its lane. Outer cards sit 21 px lower, inner ones 7
			// px.
			double lane = i - (cards.Length - 1) / 2.0;
			double left = c.X + lane * gap - 70, top = c.Y - 50 + Math.Abs(lane) * 14;
			var card = AddFx3D<Microsoft.UI.Xaml.Controls.Border>(GlassCard(cards[i].Item1, cards[i].Item2, cards[i].Item3, cards[i].Item4, 140, 100, 15), left, top);
			CompositeTransform3D cxf = SetTransform3D(card, 70, 50, 0);
			// Cards start 260 ms apart. Each burst fires 900 ms after its card starts, at the
			// card's centre.
			double delay = i * 260;
			boards.Add(Fade(card, 0, 1, 300, null, delay));
			boards.Add(Anim3D(cxf, "TranslateZ", Deep(900), 0, 1300, ease, delay));
			boards.Add(Anim3D(cxf, "RotationX", 70, 0, 1300, ease, delay));
			// Outer cards swing in further and settle tilted the opposite way. Lane -1.5 starts at
			// -90 degrees and ends at 18.
			boards.Add(Anim3D(cxf, "RotationY", lane * 60, -lane * 12, 1300, ease, delay));
			boards.Add(Anim3D(cxf, "RotationZ", 0, lane * 4, 1300, ease, delay));
			_ = BurstLaterAsync(new Windows.Foundation.Point(left + 70, top + 50), cards[i].Item4, delay + 900);
		}
		await Play(boards.ToArray());
		// After a skip the cards stay, but the subtitle is not added.
		if (Skipped) return;
		var sub = AddFx<TextBlock>(new TextBlock { Text = "加载器、插件、MOD，统一安装与卸载", FontSize = 13, CharacterSpacing = 100, Width = RightWidth, TextAlignment = TextAlignment.Center, Foreground = new Microsoft.UI.Xaml.Media.SolidColorBrush(Color.FromArgb(0xC0, 0xF5, 0xF2, 0xFF)), Opacity = 0, RenderTransform = new Microsoft.UI.Xaml.Media.CompositeTransform() }, c.X - RightWidth / 2, c.Y + 50 + 40);
		await Play(RiseIn(sub, 0, 10, 600));
	}
	/// <summary>
	/// Waits, then draws particles only if the intro was not skipped during the wait.
	/// </summary>
	async System.Threading.Tasks.Task BurstLaterAsync(Windows.Foundation.Point at, Color tint, double delay)
	{
		await Delay(delay);
		if (Skipped) return;
		Burst(at, tint, 2);
		Nova(at, 12, new[] { tint, Moon }, 20, 70, 0);
	}
	/// <summary>
	/// Glitches a red-glowing triple-layer "404" with a caption, shakes and scatters it, then
	/// brings in a replacement title over a dimmed glow.
	/// </summary>
	async System.Threading.Tasks.Task GlitchAsync()
	{
		var c = RightCenter;
		var red = Glow(c, 680, Ember, 72);
		// The glow comes from Glow rather than AddFx, so it is added to _fx here.
		_fx.Add(red);
		_ = Play(Fade(red, 0, 1, 600));
		var caption = AddFx<TextBlock>(new TextBlock { Text = "github.com · 账号已停用", FontSize = 13, CharacterSpacing = 120, Width = 320, TextAlignment = TextAlignment.Center, Foreground = new Microsoft.UI.Xaml.Media.SolidColorBrush(Color.FromArgb(0xCC, Ember.R, Ember.G, Ember.B)), Opacity = 0 }, c.X - 160, c.Y - 112);
		var layers = new List<(TextBlock tb, CompositeTransform3D xf)>();
		foreach (var col in new[] { Cyan, Ember, Moon })
		{
			var tb = AddFx3D<TextBlock>(new TextBlock { Text = "404", FontSize = 132, FontWeight = Microsoft.UI.Text.FontWeights.Black, Width = 360, TextAlignment = TextAlignment.Center, Foreground = new Microsoft.UI.Xaml.Media.SolidColorBrush(col), Opacity = 0 }, c.X - 180, c.Y - 92);
			layers.Add((tb, SetTransform3D(tb, 180, 90, 0)));
		}
		// Layers 0 and 1 jitter sideways in roughly opposite directions while layer 2 flickers,
		// which splits the colours. Every track ends at 1900 with offsets back at 0, so the layers
		// line up again when the board finishes.
		var boards = new List<Storyboard>
		{
			Fade(caption, 0, 1, 400),
			Fade(layers[0].tb, 0, 0.7, 160), Fade(layers[1].tb, 0, 0.8, 160),
			Keys(layers[2].tb, "Opacity", 0, (0, 0), (60, 1), (180, 0.55), (240, 1), (520, 1), (560, 0.4), (620, 1), (1900, 1)),
			DependentKeys(layers[0].xf, "TranslateX", 0, (0, 0), (80, -7), (160, 3), (240, -10), (320, 5), (420, -4), (520, 9), (640, -6), (760, 2), (900, -8), (1060, 4), (1300, -3), (1600, 6), (1900, 0)),
			DependentKeys(layers[1].xf, "TranslateX", 0, (0, 0), (80, 8), (160, -4), (240, 11), (320, -6), (420, 5), (520, -9), (640, 7), (760, -3), (900, 8), (1060, -5), (1300, 4), (1600, -7), (1900, 0)),
		};
		foreach (var (tb, xf) in layers)
		{
			// All three layers get the same rotation keys, so they tilt as one block.
			boards.Add(DependentKeys(xf, "RotationY", 0, (0, 0), (300, -22), (620, 16), (900, -10), (1250, 24), (1600, -8), (1900, 0)));
			boards.Add(DependentKeys(xf, "RotationX", 0, (0, 0), (260, 10), (560, -8), (880, 6), (1200, -12), (1550, 4), (1900, 0)));
		}
		await Play(boards.ToArray());
		// After a skip the 404 stays as it is, and no exit or replacement follows.
		if (Skipped) return;
		_ = ShakeAsync(11);
		Shockwave(c, Ember, 320, 1200, 0);
		Nova(c, 60, new[] { Ember, Moon, Cyan }, 60, 280, 0);
		var glitchExit = new List<Storyboard>();
		ExponentialEase drift = new() { EasingMode = EasingMode.EaseIn, Exponent = 3 };
		for (int i = 0; i < layers.Count; i++)
		{
			glitchExit.Add(FadeTo(layers[i].tb, 0, 420, 0));
			// Each layer flies toward the viewer by 320, 380 or 440. Layer i rolls (i-1)*25
			// degrees: -25, 0 and 25.
			glitchExit.Add(Anim3D(layers[i].xf, "TranslateZ", 0, Near(320 + i * 60), 460, drift, 0));
			glitchExit.Add(Anim3D(layers[i].xf, "RotationZ", 0, (i - 1) * 25, 460, drift, 0));
		}
		glitchExit.Add(Fade(caption, 1, 0, 300));
		await Play(glitchExit.ToArray());
		var gitee = AddFx3D<TextBlock>(new TextBlock { Text = "Gitee", FontSize = 68, FontWeight = Microsoft.UI.Text.FontWeights.Bold, Width = 360, TextAlignment = TextAlignment.Center, Foreground = VerticalGradient(Moon, Mint), Opacity = 0 }, c.X - 180, c.Y - 54);
		CompositeTransform3D gxf = SetTransform3D(gitee, 180, 44, 0);
		var sub = AddFx<TextBlock>(new TextBlock { Text = "当天搬家 · 清单全部验签", FontSize = 13, CharacterSpacing = 120, Width = 360, TextAlignment = TextAlignment.Center, Foreground = new Microsoft.UI.Xaml.Media.SolidColorBrush(Color.FromArgb(0xC0, Mint.R, Mint.G, Mint.B)), Opacity = 0, RenderTransform = new Microsoft.UI.Xaml.Media.CompositeTransform() }, c.X - 180, c.Y + 38);
		// The red glow is dimmed to 0.2 rather than faded out, so it stays as a backdrop.
		_ = Play(FadeTo(red, 0.2, 1000, 0));
		Burst(c, Mint, 3);
		ExponentialEase enter = new() { EasingMode = EasingMode.EaseOut, Exponent = 4 };
		// RiseIn returns several storyboards, hence Concat. The subtitle begins 500 ms in, after
		// the title's fade.
		await Play(new[] { Fade(gitee, 0, 1, 500),
				Anim3D(gxf, "TranslateZ", Deep(700), 0, 1200, enter, 0),
				Anim3D(gxf, "RotationY", -80, 0, 1200, enter, 0) }
			.Concat(RiseIn(sub, 500, 12, 600)).ToArray());
	}
}
