/*
 * Builds the overlay's perspective "journey" layer: a 3D-projected grid inserted beneath the other
 * stage content. It holds an animated floor, an oversized date, a chapter rail with one node per
 * chapter, an effects canvas and a tap prompt. BuildJourneyStage sets _depth, _horizon and _trackY
 * before calling BuildFloor, which reads them and needs _journey to exist. Later code can move the
 * rail through _trackXf, grow the progress bar through _progressXf and reach each node through
 * _nodes. Floor bars get looping keyframe storyboards only when _speed is at least 1; those loops
 * go into both _floorLoops and _loops.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Media3D;
using Microsoft.UI.Xaml.Shapes;
using Windows.UI;

namespace RalmeMex.Pages;

public sealed partial class IntroTutorialOverlay : UserControl
{
  /// <summary>
  /// Children join _journey in this order: floor, big date, rail, effects canvas, tap hint. Each
  /// later child draws over the earlier ones.
  /// </summary>
  private void BuildJourneyStage(IReadOnlyList<Chapter> chapters)
  {
    // For W=1280 and H=720 this gives a depth of 1024, a horizon at 417.6 and a track at y=646.
    _depth = Math.Max(W, H) * 0.8;
    _horizon = H * 0.58;
    _trackY = H - 74;

    // 3D layer — everything that should sit on the floor lives in here
    _journey = new Grid { Width = W, Height = H, IsHitTestVisible = false };
    // OffsetY moves the perspective centre from the grid's vertical middle down to the horizon.
    // With H=720 it is 417.6 - 360 = 57.6.
    _journey.Transform3D = new PerspectiveTransform3D
    {
      Depth = _depth,
      OffsetX = 0,
      OffsetY = _horizon - H / 2
    };
    Canvas.SetLeft(_journey, 0);
    Canvas.SetTop(_journey, 0);
    // beneath the rest of the stage content
    _stage.Children.Insert(0, _journey);

    // This must run after _journey, _depth and _horizon are set. Because the floor is added first,
    // it sits under everything else in the layer.
    BuildFloor();

    // ── oversized date, set in 3D ──
    double dateSize = Math.Clamp(W * 0.15, 110, 210);
    _bigDate = new TextBlock
    {
      FontSize = dateSize,
      FontWeight = FontWeights.Bold,
      Foreground = VerticalGradient(Moon, Lavender),
      HorizontalAlignment = HorizontalAlignment.Right,
      VerticalAlignment = VerticalAlignment.Bottom,
      Margin = new Thickness(0, 0, W * 0.04, 104),
      Opacity = 0
    };
    _bigDateXf = SetTransform3D(_bigDate, 0, dateSize * 0.66, 0);
    _journey.Children.Add(_bigDate);

    // ── prompt ──
    _tapHint = new TextBlock
    {
      Text = "点击任意处继续", FontSize = 11, CharacterSpacing = 120,
      Foreground = new SolidColorBrush(Moon),
      HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top,
      Margin = new Thickness(0, 24, 32, 0), Opacity = 0
    };

    // ── chapter rail ──
    // nodes are spaced so each chapter's text fits between its neighbours'
    double nodeGap = _nodeGap = Math.Clamp(W * 0.19, 170, 250);
    // With W=1280 the gap is 243.2, so four chapters give a span of 729.6. Math.Max keeps the span
    // at least 1 for zero or one chapter, so the progress width and W/lineLen stay positive.
    double trackSpan = Math.Max(1, (chapters.Count - 1) * nodeGap);

    var rail = new Canvas();
    _journey.Children.Add(rail);

    // The first node sits at track x=0, so it starts at the screen centre. Changing
    // _trackXf.TranslateX slides the whole rail sideways.
    _trackX = W / 2;                  // the track starts at the screen centre
    _trackXf = new() { TranslateX = _trackX };
    var track = new Canvas { RenderTransform = _trackXf };
    Canvas.SetTop(track, _trackY);
    rail.Children.Add(track);

    // the base line reaches one screen width past both ends of the rail
    double lineLen = trackSpan + W * 2;
    // The base line is transparent at both ends and reaches alpha 72 between 30% and 70% of its
    // length.
    var lineFade = new LinearGradientBrush { StartPoint = new(0, .5), EndPoint = new(1, .5) };
    lineFade.GradientStops.Add(new() { Color = Color.FromArgb(0, 245, 242, 255), Offset = 0 });
    lineFade.GradientStops.Add(new() { Color = Color.FromArgb(72, 245, 242, 255), Offset = .30 });
    lineFade.GradientStops.Add(new() { Color = Color.FromArgb(72, 245, 242, 255), Offset = .70 });
    lineFade.GradientStops.Add(new() { Color = Color.FromArgb(0, 245, 242, 255), Offset = 1 });
    _baseLine = new Rectangle { Width = lineLen, Height = 1.2, Fill = lineFade };
    _baseLine.RenderTransform = new CompositeTransform { ScaleX = 0 };   // hidden until revealed
    // The line starts at -W in track coordinates, so node 0 lies W/lineLen of the way along it.
    // For W=1280 and a span of 729.6, lineLen is 3289.6 and the origin is about 0.389. Scaling
    // ScaleX up from 0 therefore grows the line outward from the first node.
    _baseLine.RenderTransformOrigin = new(W / lineLen, .5);              // origin at the first node
    Canvas.SetLeft(_baseLine, -W);
    // The -0.6 offset centres the 1.2-high line on the track's y.
    Canvas.SetTop(_baseLine, -0.6);
    track.Children.Add(_baseLine);

    // progress fill
    var progressFill = new LinearGradientBrush { StartPoint = new(0, .5), EndPoint = new(1, .5) };
    progressFill.GradientStops.Add(new() { Color = Lavender, Offset = 0 });
    progressFill.GradientStops.Add(new() { Color = Pink, Offset = .45 });
    progressFill.GradientStops.Add(new() { Color = Cyan, Offset = 1 });
    _progressXf = new() { ScaleX = 0 };
    var progress = new Rectangle
    {
      Width = trackSpan, Height = 2.6, Fill = progressFill,
      RadiusX = 1.3, RadiusY = 1.3,
      RenderTransform = _progressXf,
      RenderTransformOrigin = new(0, .5),   // origin = track's left end
    };
    // The -1.3 offset centres the 2.6-high bar on the line. Its left-edge origin makes ScaleX=1
    // reach exactly the last node at trackSpan.
    Canvas.SetTop(progress, -1.3);
    track.Children.Add(progress);

    for (int i = 0; i < chapters.Count; i++)
    {
      var c = chapters[i];
      // Node i sits at i*nodeGap, so node 3 is at 729.6 when the gap is 243.2.
      double nx = i * nodeGap;

      var root = new Grid
      {
        Width = 44, Height = 44, Opacity = 0,
        RenderTransform = new CompositeTransform(),
        RenderTransformOrigin = new(.5, .5),
      };
      var halo = new Ellipse
      {
        Width = 44, Height = 44,
        Fill = RadialBrush(c.Tint, (byte)(48 * 4)), Opacity = 0
      };
      root.Children.Add(halo);
      root.Children.Add(new Ellipse
      {
        Width = 14, Height = 14, StrokeThickness = 1.4,
        Stroke = new SolidColorBrush(Color.FromArgb(170, 245, 242, 255)),
        Fill = new SolidColorBrush(Color.FromArgb(255, 18, 15, 36)),
        HorizontalAlignment = HorizontalAlignment.Center,
        VerticalAlignment = VerticalAlignment.Center
      });
      root.Children.Add(new Ellipse
      {
        Width = 7, Height = 7, Fill = new SolidColorBrush(c.Tint),
        HorizontalAlignment = HorizontalAlignment.Center,
        VerticalAlignment = VerticalAlignment.Center
      });
      // Subtracting 22 centres the 44-pixel node on nx. The 120-wide texts below use -60 for the
      // same reason and sit under the line at 16 and 34.
      Canvas.SetLeft(root, nx - 22);
      Canvas.SetTop(root, -22);
      track.Children.Add(root);

      var nodeTb = new TextBlock
      {
        Text = c.Node, Width = 120, FontSize = 12, FontWeight = FontWeights.SemiBold,
        TextAlignment = TextAlignment.Center,
        Foreground = new SolidColorBrush(Moon), Opacity = 0
      };
      Canvas.SetLeft(nodeTb, nx - 60);
      Canvas.SetTop(nodeTb, 16);
      track.Children.Add(nodeTb);

      var labelTb = new TextBlock
      {
        Text = c.Label, Width = 120, FontSize = 11,
        TextAlignment = TextAlignment.Center,
        Foreground = new SolidColorBrush(c.Tint), Opacity = 0
      };
      Canvas.SetLeft(labelTb, nx - 60);
      Canvas.SetTop(labelTb, 34);
      track.Children.Add(labelTb);

      // Entries are stored in chapter order, so an index into _nodes matches the chapter index.
      // Every part starts at opacity 0.
      _nodes.Add((root, halo, nodeTb, labelTb));
    }

    // effects layer
    _fx3d = new Canvas();
    _journey.Children.Add(_fx3d);
    // Added last, the prompt draws above the effects canvas and every other child of the journey
    // layer.
    _journey.Children.Add(_tapHint);
  }

  // ---- the floor: horizon haze, perspective lines converging towards ----
  //   a vanishing point, and horizontal bars approaching the viewer.
  private void BuildFloor()
  {
    _floor = new Canvas { Opacity = 0 };
    _journey.Children.Add(_floor);

    // These locals shadow the W and H fields. drop is the vertical distance below the horizon for
    // the z where the projection factor is 1.
    double W = this.W, H = this.H, depth = _depth, cx = W / 2, horizon = _horizon, drop = H * 0.30;
    // With depth 1024 these come to bottomZ = -4096, pz = 348.16 and barGap = 225.28.
    double bottomZ = -4 * depth;            // line rows — reach far ahead
    double pz = +0.34 * depth;              // vanishing point — beyond it
    double barGap = +0.22 * depth;          // z-depth between bars

    // haze on the horizon
    var haze = new Ellipse
    {
      Width = W * 1.3,
      Height = H * 0.30,
      Fill = RadialBrush(Lavender, 58)
    };
    Canvas.SetLeft(haze, cx - W * .65);
    Canvas.SetTop(haze, horizon - H * .10);
    _floor.Children.Add(haze);

    // to-vanishing-point lines, regular X spacing
    double yBottom = depth / (depth - bottomZ);
    double yVanish = depth / (depth - pz);
    double hspace = 0.16 * depth;
    // With W=1280, hspace is 163.84 and the far-row spacing is 32.768. That gives ceil(19.53)+1 =
    // 21 lines per side, or 43 in all, covering half the width at the far row.
    int perSide = (int)Math.Ceiling(W / 2 / (hspace * yBottom)) + 1;
    for (int n = -perSide; n <= perSide; n++)
    {
      double x = n * hspace;
      var lg = new LinearGradientBrush { StartPoint = new(.5, 0), EndPoint = new(.5, 1) };
      lg.GradientStops.Add(new() { Color = Color.FromArgb(0, Lavender.R, Lavender.G, Lavender.B), Offset = 0 });
      lg.GradientStops.Add(new() { Color = Color.FromArgb(48, Lavender.R, Lavender.G, Lavender.B), Offset = .35 });
      lg.GradientStops.Add(new() { Color = Color.FromArgb(88, Lavender.R, Lavender.G, Lavender.B), Offset = 1 });
      _floor.Children.Add(new Line
      {
        X1 = cx + x * yBottom, Y1 = horizon + drop * yBottom,
        X2 = cx + x * yVanish, Y2 = horizon + drop * yVanish,
        Stroke = lg,
        StrokeThickness = 1,
      });
    }

    // approaching horizontal bars
    int bars = (int)Math.Ceiling((pz - bottomZ) / barGap) + 1;   // spans the whole depth range
    // The bar count is ceil((348.16 + 4096) / 225.28) + 1 = 21.
    double barWidth = W * 6;                                        // oversized so the edges stay off-screen
    for (int i = 0; i < bars; i++)
    {
      // Over one cycle each bar moves exactly one barGap, ending where the next bar began, so the
      // looping motion looks continuous.
      double z = bottomZ + i * barGap;
      var barXf = new CompositeTransform();
      var bar = new Rectangle
      {
        Width = barWidth, Height = 1.2,
        Fill = new SolidColorBrush(Lavender),
        RenderTransform = barXf,
        RenderTransformOrigin = new(.5, .5),
        Opacity = 0
      };
      Canvas.SetLeft(bar, cx - barWidth / 2);
      Canvas.SetTop(bar, horizon + drop - .6);
      _floor.Children.Add(bar);

      // keyframes over 1.7 s while the bar advances one gap in depth:
      // width scale, thickness, vertical offset and fade
      const int k = 8;
      var scaleXKeys = new (double T, double V)[k + 1];   // width scale
      var scaleYKeys = new (double T, double V)[k + 1];   // thickness
      var offsetYKeys = new (double T, double V)[k + 1];  // vertical offset
      var opacityKeys = new (double T, double V)[k + 1];  // opacity
      for (int seg = 0; seg <= k; seg++)
      {
        double t = 1700.0 * seg / k;
        double zv = z + barGap * seg / k;
        // The denominator is floored at 5% of depth, which caps the factor at 20 and prevents
        // division by zero or a sign flip. The offset drop*(zDist - 1) moves the bar from
        // horizon+drop to horizon+drop*zDist, matching the line projection.
        double zDist = depth / Math.Max(depth * 0.05, depth - zv);
        // dNear rises from 0 at bottomZ to 1 over 1.6*depth. dFar is 1 until zv passes pz +
        // barGap/2 - 0.3*depth and reaches 0 at pz + barGap/2. Peak opacity is 0.38.
        double dNear = Math.Clamp((zv - bottomZ) / (1.6 * depth), 0, 1);          // fades in from the far end
        double dFar = Math.Clamp((pz + barGap * 0.5 - zv) / (0.3 * depth), 0, 1); // fades out near the viewer
        scaleXKeys[seg] = (t, zDist);
        scaleYKeys[seg] = (t, Math.Clamp(zDist, 0.5, 2.2));
        offsetYKeys[seg] = (t, drop * (zDist - 1));
        opacityKeys[seg] = (t, 0.38 * dNear * dFar);
      }
      // Applying the first keyframe up front means the static case still shows a correctly placed
      // bar.
      bar.Opacity = opacityKeys[0].V;
      barXf.ScaleX = scaleXKeys[0].V;
      barXf.ScaleY = scaleYKeys[0].V;
      barXf.TranslateY = offsetYKeys[0].V;
      // The four per-property storyboards are passed to Loop. The result goes into both loop lists
      // and starts at once.
      if (_speed >= 1)
      {
        var loop = Loop(new Storyboard[] { Keys(barXf, "ScaleX", 0, scaleXKeys), Keys(barXf, "ScaleY", 0, scaleYKeys),
          Keys(barXf, "TranslateY", 0, offsetYKeys), Keys(bar, "Opacity", 0, opacityKeys) });
        _floorLoops.Add(loop);
        _loops.Add(loop);
        loop.Begin();
      }   // _speed<1 → static, no .Begin() (still shows a first frame)
    }
  }
}
