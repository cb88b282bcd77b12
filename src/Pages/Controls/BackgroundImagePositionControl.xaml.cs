/*
 * Lets the user shift a background image sideways and up or down by -100 to 100 percent with two
 * sliders, and shows a delayed, cancellable thumbnail preview. Configure resets the state for a
 * new image and clamps the offsets. Slider moves, Center, Retry, loading and width changes all go
 * through QueuePreview. Each preview request owns a CancellationTokenSource held in _previewCts,
 * so a newer request cancels the older one. Which sliders get enabled depends on which axes can
 * move, fetched once per configured image.
 */
using RalmeMex.Models;
using RalmeMex.Models.Helper;
using RalmeMex.Models.Service;
using System;
using System.Threading;

namespace RalmeMex.Pages.Controls;

public sealed partial class BackgroundImagePositionControl
{
    public event Action<int, int>? PositionChanged;
    public int HorizontalOffset => (int)Math.Round(HorizontalSlider.Value);
    public int VerticalOffset => (int)Math.Round(VerticalSlider.Value);

    /// <summary>
    /// Starts true so that ValueChanged events raised during InitializeComponent are ignored; the
    /// constructor clears it afterwards.
    /// </summary>
    private bool _suppressChanges = true;
    private bool _supported;
    /// <summary>
    /// Cleared by Configure, so the first preview for a new path asks again which axes can move.
    /// </summary>
    private bool _capabilitiesKnown;
    private bool _horizontalAvailable;
    private bool _verticalAvailable;
    private string _path = string.Empty;
    /// <summary>
    /// Defaults used until Configure supplies the real viewport; together they set the preview's
    /// aspect ratio.
    /// </summary>
    private double _viewportWidth = 1200;
    private double _viewportHeight = 676;
    private CancellationTokenSource? _previewCts;

    public BackgroundImagePositionControl()
    {
        InitializeComponent();
        _suppressChanges = false;
        Loaded += (_, _) => QueuePreview();
        Unloaded += (_, _) => _previewCts?.Cancel();
        // Only width changes of more than 1 pixel trigger a new render, because the preview width
        // comes from ActualWidth.
        SizeChanged += (_, args) => { if (Math.Abs(args.NewSize.Width - args.PreviousSize.Width) > 1) QueuePreview(); };
    }

    public void Configure(string path, double viewportWidth, double viewportHeight, int horizontal, int vertical)
    {
        // Cancels any preview still running for the previous image before its state is
        // overwritten.
        _previewCts?.Cancel();
        _path = path;
        _viewportWidth = viewportWidth;
        _viewportHeight = viewportHeight;
        var extension = System.IO.Path.GetExtension(path).ToLowerInvariant();
        _supported = extension is ".png" or ".jpg" or ".jpeg" or ".bmp" or ".webp";
        _capabilitiesKnown = false;
        // Suppressed so that setting the clamped values neither raises PositionChanged nor queues
        // a preview on its own.
        _suppressChanges = true;
        HorizontalSlider.Value = Math.Clamp(horizontal, -100, 100);
        VerticalSlider.Value = Math.Clamp(vertical, -100, 100);
        _suppressChanges = false;
        UpdateValues();
        // The sliders stay disabled until a preview succeeds and the capabilities show that the
        // axis can move.
        HorizontalSlider.IsEnabled = false;
        VerticalSlider.IsEnabled = false;
        PreviewRetryButton.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
        if (!_supported)
        {
            PreviewImage.Source = null;
            PreviewProgress.IsActive = false;
            PreviewProgress.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
            PreviewState.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
            PreviewStateText.Text = Lang.HomeSettingDialog_ImagePositionStaticOnly;
        }
        else
        {
            PreviewState.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
            QueuePreview();
        }
    }

    public void UpdateLanguage()
    {
        Bindings.Update();
        UpdateValues();
        if (!_supported)
        {
            PreviewStateText.Text = Lang.HomeSettingDialog_ImagePositionStaticOnly;
            return;
        }

        // A visible retry button means the last preview failed, so the failure text is translated
        // again too.
        if (PreviewRetryButton.Visibility == Microsoft.UI.Xaml.Visibility.Visible)
            PreviewStateText.Text = Lang.HomeSettingDialog_ImagePositionFailed;
    }

    private void PositionSlider_ValueChanged(object sender, Microsoft.UI.Xaml.Controls.Primitives.RangeBaseValueChangedEventArgs e)
    {
        if (_suppressChanges) return;
        UpdateValues();
        PositionChanged?.Invoke(HorizontalOffset, VerticalOffset);
        QueuePreview();
    }

    private void CenterButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        _suppressChanges = true;
        HorizontalSlider.Value = 0;
        VerticalSlider.Value = 0;
        _suppressChanges = false;
        UpdateValues();
        // Raised once with the final values rather than once for each slider.
        PositionChanged?.Invoke(0, 0);
        QueuePreview();
    }

    private void UpdateValues()
    {
        // The format always shows a sign: 25 gives "+25%", -7 gives "-7%" and 0 gives "0%".
        HorizontalValueText.Text = HorizontalOffset.ToString("+0;-0;0", System.Globalization.CultureInfo.CurrentCulture) + "%";
        VerticalValueText.Text = VerticalOffset.ToString("+0;-0;0", System.Globalization.CultureInfo.CurrentCulture) + "%";
        CenterButton.IsEnabled = _supported && (HorizontalOffset != 0 || VerticalOffset != 0);
    }

    private void PreviewRetryButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e) => QueuePreview();

    private void QueuePreview()
    {
        // Returns early before Loaded or at zero width; the Loaded and SizeChanged handlers queue
        // the preview again later.
        if (!IsLoaded || !_supported || ActualWidth <= 0) return;

        _previewCts?.Cancel();
        var request = new CancellationTokenSource();
        _previewCts = request;
        // Values are captured now, so a later slider move can't change what this request renders.
        _ = RefreshPreviewAsync(request, _path, HorizontalOffset, VerticalOffset, _viewportWidth, _viewportHeight);
    }

    private async System.Threading.Tasks.Task RefreshPreviewAsync(CancellationTokenSource request, string path, int horizontal, int vertical, double viewportWidth, double viewportHeight)
    {
        var ct = request.Token;
        try
        {
            // Acts as a debounce: a newer request made within 180 ms cancels this one before any
            // loading starts.
            await System.Threading.Tasks.Task.Delay(180, ct);
            PreviewState.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
            PreviewRetryButton.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
            PreviewProgress.IsActive = true;
            PreviewProgress.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
            if (!_capabilitiesKnown)
            {
                var capabilities = await System.Threading.Tasks.Task.Run(() => BackgroundImageLoader.GetMovementAsync(path, viewportWidth, viewportHeight, ct), ct);
                ct.ThrowIfCancellationRequested();
                _horizontalAvailable = capabilities.Horizontal;
                _verticalAvailable = capabilities.Vertical;
                _capabilitiesKnown = true;
            }

            var scale = XamlRoot?.RasterizationScale ?? 1;
            var viewportAspect = viewportWidth / viewportHeight;
            // Uses the smaller of the control width minus 10 and a 130-unit-high box at the
            // viewport's aspect, in physical pixels. Example: 1200x676, ActualWidth 300, scale 1.5
            // gives min(290, 230.8) × 1.5 = 346.2, rounded up to 347; the height is 347 / 1.775,
            // rounded to 195.
            var width = Math.Max(1, (int)Math.Ceiling(Math.Min(ActualWidth - 10, 130 * viewportAspect) * scale));
            var height = Math.Max(1, (int)Math.Round(width / viewportAspect));
            using var bitmap = await System.Threading.Tasks.Task.Run(() => BackgroundImageLoader.LoadAsync(path, width, height, horizontal, vertical, ct), ct);
            var source = new Microsoft.UI.Xaml.Media.Imaging.SoftwareBitmapSource();
            await source.SetBitmapAsync(bitmap).AsTask(ct);
            // Checked again after the conversion, so a request that has been replaced never
            // overwrites a newer image.
            ct.ThrowIfCancellationRequested();
            PreviewImage.Source = source;
            HorizontalSlider.IsEnabled = _horizontalAvailable;
            VerticalSlider.IsEnabled = _verticalAvailable;
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
        }
        catch (Exception ex)
        {
            // A failure from a cancelled request is dropped, so it can't show an error over the
            // newer state.
            if (ct.IsCancellationRequested) return;
            LogService.Warn("背景位置预览失败: " + ex.Message);
            PreviewStateText.Text = Lang.HomeSettingDialog_ImagePositionFailed;
            PreviewState.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
            PreviewRetryButton.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
            HorizontalSlider.IsEnabled = false;
            VerticalSlider.IsEnabled = false;
        }
        finally
        {
            // Only the current request hides the progress ring; an older request that finishes
            // late must leave its successor's ring showing.
            if (ReferenceEquals(_previewCts, request))
            {
                _previewCts = null;
                PreviewProgress.IsActive = false;
                PreviewProgress.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
            }
            // Each request disposes its own source, while QueuePreview only cancels the previous
            // one.
            request.Dispose();
        }
    }
}
