/*
 * Plays a scripted first-run animation over the window. The constructor stacks see-through layers
 * in one root grid: backdrop, spotlight, ambient, stage, hero, card, cursor, flash and an optional
 * skip button. RunAsync drives these layers once the control has loaded. PlayStoryAsync fades in
 * the backdrop, then plays either the journey segment alone or the opening, one segment per tour
 * stop, the finale and, if requested, the journey. A shared completion source records a skip,
 * which each step checks before it starts.
 */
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
using Microsoft.UI.Xaml.Media.Media3D;
using Microsoft.UI.Xaml.Shapes;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages;

/// <summary>
/// 首次启动的沉浸式引导动画。
/// </summary>
public sealed partial class IntroTutorialOverlay : UserControl
{
    const double SpotThickness = 3000;

    readonly IReadOnlyList<TourStop> _stops;
    readonly FrameworkElement _contentArea;
    readonly double _speed;

    readonly Grid _root;
    readonly CompositeTransform _rootXf;
    readonly Grid _backdrop;
    readonly Canvas _spotLayer;
    readonly Border _spot = new();
    readonly CompositeTransform _spotXf = new();
    readonly Border _ring = new();
    readonly CompositeTransform _ringXf = new();
    readonly Canvas _ambient;
    readonly Canvas _stage;
    readonly CompositeTransform _stageXf;
    readonly Canvas _cursorLayer;
    readonly CompositeTransform _cursorLayerXf;
    readonly Grid _heroHost;
    readonly CompositeTransform _heroXf;
    readonly Grid _cardHost;
    readonly Canvas _flashLayer;
    readonly Button _skipButton;
    readonly bool _allowSkip;
    readonly List<Storyboard> _loops = new();
    /// <summary>
    /// Completed by the skip button, and TrySetResult ignores repeated clicks. Steps are never
    /// cancelled; they read Skipped and stop starting new work.
    /// </summary>
    readonly TaskCompletionSource<bool> _skipped = new();
    FakeCursor _main;
    FakeCursor[] _trail = Array.Empty<FakeCursor>();
    Windows.Foundation.Rect _spotRect;
    bool _tourStarted;

    readonly List<UIElement> _sceneItems = new();
    readonly List<Windows.Foundation.Point> _badgeSpots = new();
    Border _card;
    StackPanel _cardList;
    CompositeTransform _pageXf;
    Transform _pageOriginal;
    Windows.Foundation.Point _pageOriginalOrigin;
    bool _zoomed;
    double _zoomScale = 1;
    double _zoomX, _zoomY;
    double _panelLeft, _panelTop = 56, _panelWidth = 360;

    /// <summary>
    /// 是否承接之后的 3D 历程环节。
    /// </summary>
    public bool IncludeJourney { get; set; }

    /// <summary>
    /// 只播放 3D 历程环节。
    /// </summary>
    public bool JourneyOnly { get; set; }

    Grid _journey;
    Canvas _floor;
    Canvas _fx3d;
    Rectangle _baseLine;
    CompositeTransform _trackXf;
    CompositeTransform _progressXf;
    readonly List<(Grid root, Ellipse node, TextBlock date, TextBlock badge)> _nodes = new();
    TextBlock _bigDate;
    CompositeTransform3D _bigDateXf;
    TextBlock _tapHint;
    TaskCompletionSource<bool> _tap;

    readonly List<UIElement> _fx = new();
    readonly List<Storyboard> _fxLoops = new();
    readonly List<Storyboard> _floorLoops = new();
    double _depth = 1000, _horizon, _nodeGap;
    double _trackY, _trackX;
    double _progress;
    bool _bigDateShown, _hintShown;

    public IntroTutorialOverlay(IReadOnlyList<TourStop> stops, FrameworkElement contentArea, bool allowSkip)
    {
        _stops = stops;
        _contentArea = contentArea;
        _allowSkip = allowSkip;
        bool anim = true;
        // Reading the system animation setting may throw, and in that case animations stay treated
        // as enabled.
        try { anim = new Windows.UI.ViewManagement.UISettings().AnimationsEnabled; } catch { }
        // With animations turned off, the speed factor is 0.15 rather than 0.
        _speed = anim ? 1.0 : 0.15;

        HorizontalAlignment = HorizontalAlignment.Stretch;
        VerticalAlignment = VerticalAlignment.Stretch;

        _root = new Grid { Background = new SolidColorBrush(Colors.Transparent) };
        _rootXf = new CompositeTransform();
        _root.RenderTransform = _rootXf;
        _root.RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5);

        _backdrop = new Grid { Opacity = 0, IsHitTestVisible = false };
        _spotLayer = new Canvas { IsHitTestVisible = false, Opacity = 0 };
        BuildBackdrop();
        BuildSpotlight();

        _ambient = new Canvas { IsHitTestVisible = false, Opacity = 0 };

        _stage = new Canvas { IsHitTestVisible = false };
        _stageXf = new CompositeTransform();
        _stage.RenderTransform = _stageXf;

        _cursorLayer = new Canvas { IsHitTestVisible = false };
        _cursorLayerXf = new CompositeTransform();
        _cursorLayer.RenderTransform = _cursorLayerXf;

        _heroHost = new Grid();
        _heroXf = new CompositeTransform();
        _heroHost.RenderTransform = _heroXf;

        _cardHost = new Grid();
        _flashLayer = new Canvas { IsHitTestVisible = false };

        // The order in which children are added sets the z-order. The cursor and flash layers draw
        // above the hero and cards, and the skip button, added last, sits on top.
        _root.Children.Add(_backdrop);
        _root.Children.Add(_spotLayer);
        _root.Children.Add(_ambient);
        _root.Children.Add(_stage);
        _root.Children.Add(_heroHost);
        _root.Children.Add(_cardHost);
        _root.Children.Add(_cursorLayer);
        _root.Children.Add(_flashLayer);

        _skipButton = MakeGhostButton("跳过预览");
        _skipButton.HorizontalAlignment = HorizontalAlignment.Right;
        _skipButton.VerticalAlignment = VerticalAlignment.Top;
        _skipButton.Margin = new Thickness(0, 60, 28, 0);
        _skipButton.Opacity = 0;
        _skipButton.Click += (_, _) => _skipped.TrySetResult(true);
        // The button is always built and wired, but it joins the visual tree only when skipping is
        // allowed. Otherwise it can never be clicked, and _skipped stays incomplete.
        if (_allowSkip) _root.Children.Add(_skipButton);

        Content = _root;
    }

    bool Skipped => _skipped.Task.IsCompleted;
    /// <summary>
    /// Clamped to at least 1, so an unmeasured control with ActualWidth 0 still yields a positive
    /// size.
    /// </summary>
    double W => Math.Max(1, ActualWidth);
    double H => Math.Max(1, ActualHeight);

    public async Task RunAsync()
    {
        // Cursors and ambient effects are built only after WaitLoadedAsync returns, so the control
        // is in the tree before they are created.
        await WaitLoadedAsync();
        BuildCursors();
        StartAmbient();

        var story = PlayStoryAsync();
        // This returns when either the story ends or skip is pressed. A skipped story keeps
        // running until its next Skipped check, while ExitAsync starts at once.
        await Task.WhenAny(story, _skipped.Task);
        await ExitAsync();
    }

    async Task PlayStoryAsync()
    {
        try
        {
            if (_allowSkip)
                Play(Fade(_skipButton, 0, 0.85, 500, null, 900));
            await Play(Fade(_backdrop, 0, 1, 650, new CubicEase { EasingMode = EasingMode.EaseOut }));

            if (JourneyOnly)
            {
                // JourneyOnly overrides IncludeJourney and leaves out the opening, the stops and
                // the finale.
                if (!Skipped) await PlayJourneyAsync();
                return;
            }

            if (!Skipped) await PlayOpeningAsync();
            // Skipped is checked before each stop, so a skip lets the current stop finish and
            // starts no further ones. With zero stops, the finale follows directly.
            for (int i = 0; i < _stops.Count && !Skipped; i++) await PlayStopAsync(i);
            if (!Skipped) await PlayFinaleAsync();
            if (IncludeJourney && !Skipped) await PlayJourneyAsync();
        }
        catch (Exception ex)
        {
            // Any failure is logged as a warning and swallowed, so the story task completes
            // normally and RunAsync still runs ExitAsync.
            LogService.Warn($"新手引导动画中断：{ex.Message}");
        }
    }
}
