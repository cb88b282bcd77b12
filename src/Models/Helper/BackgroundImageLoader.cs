/*
 * Picks a background image file and decodes it into a bitmap that fills a viewport with no empty
 * bands, scaling it up or down to cover the whole area. ResolveSourcePath chooses the custom file
 * or a bundled asset. GetMovementAsync reads only the decoded dimensions to report which axis
 * overflows once the image is scaled to cover the viewport. LoadAsync scales by the same cover
 * rule and crops a viewport-sized window placed by the offsets. Each async method opens and
 * decodes the file itself, and neither relies on the other having run.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;

namespace RalmeMex.Models.Helper;

internal static class BackgroundImageLoader
{
    internal static string ResolveSourcePath(bool useCustomBackground, string customPath)
    {
        // The custom path is used only when the flag is set, the string is non-empty and the file
        // exists at call time; any failed condition falls back to the default asset.
        return useCustomBackground && !string.IsNullOrEmpty(customPath) && File.Exists(customPath)
            ? customPath
            : DefaultBackgroundPath();
    }

    internal static string DefaultBackgroundPath()
    {
        string assetRoot = Path.Combine(AppContext.BaseDirectory, "Assets");
        string background = Path.Combine(assetRoot, "Background.jpg");
        // Only the first asset is checked for existence; the second name is returned as is, so the
        // result can point at a missing file.
        return File.Exists(background) ? background : Path.Combine(assetRoot, "Nahida.png");
    }

    internal static async Task<(bool Horizontal, bool Vertical)> GetMovementAsync(
        string path, double viewportWidth, double viewportHeight, CancellationToken cancellationToken)
    {
        // NaN, infinities, zero and negatives are all rejected, because the ratio below would
        // otherwise be meaningless or a division by zero.
        if (!double.IsFinite(viewportWidth) || !double.IsFinite(viewportHeight) ||
            viewportWidth <= 0d || viewportHeight <= 0d)
        {
            throw new ArgumentOutOfRangeException(nameof(viewportWidth));
        }

        cancellationToken.ThrowIfCancellationRequested();
        using FileStream file = File.OpenRead(path);
        using IRandomAccessStream stream = file.AsRandomAccessStream();
        BitmapDecoder decoder = await BitmapDecoder.CreateAsync(stream).AsTask(cancellationToken).ConfigureAwait(false);
        // Cancellation is checked again after the decoder is created, so a request made while the
        // header was being read stops here before any ratio is computed.
        cancellationToken.ThrowIfCancellationRequested();
        if (decoder.OrientedPixelWidth == 0 || decoder.OrientedPixelHeight == 0)
        {
            throw new InvalidDataException("Background image has no pixels");
        }

        double imageRatio = decoder.OrientedPixelWidth / (double)decoder.OrientedPixelHeight;
        double viewportRatio = viewportWidth / viewportHeight;
        // A tolerance of 1e-6 treats nearly equal ratios as equal, giving (false, false); at most
        // one flag can be true. Example: a 1920x1080 image (1.778) in a 1280x1024 viewport (1.25)
        // gives (true, false), since the width overflows.
        return (imageRatio > viewportRatio + 0.000001, imageRatio < viewportRatio - 0.000001);
    }

    internal static async Task<SoftwareBitmap> LoadAsync(
        string path,
        int pixelWidth,
        int pixelHeight,
        int horizontalOffset,
        int verticalOffset,
        CancellationToken cancellationToken)
    {
        // Both target sizes must be positive; they become the crop window and are later cast to
        // uint.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(pixelWidth);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(pixelHeight);
        cancellationToken.ThrowIfCancellationRequested();
        using FileStream file = new(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        using IRandomAccessStream stream = file.AsRandomAccessStream();
        BitmapDecoder decoder = await BitmapDecoder.CreateAsync(stream).AsTask(cancellationToken).ConfigureAwait(false);
        if (decoder.OrientedPixelWidth == 0 || decoder.OrientedPixelHeight == 0)
        {
            throw new InvalidDataException("Background image has no pixels");
        }

        // Taking the larger of the two ratios makes the scaled image at least as large as the
        // target on both axes (cover, not fit).
        double scale = Math.Max(
            pixelWidth / (double)decoder.OrientedPixelWidth,
            pixelHeight / (double)decoder.OrientedPixelHeight);
        // The scale is applied to the raw pixel size and rounded up, so a size working out to
        // 1599.6 becomes 1600 and does not fall short of the window; checked throws
        // OverflowException if the result exceeds uint.
        uint scaledWidth = checked((uint)Math.Ceiling(decoder.PixelWidth * scale));
        uint scaledHeight = checked((uint)Math.Ceiling(decoder.PixelHeight * scale));
        // Raw and oriented widths differ only when the EXIF orientation turns the image a quarter
        // turn, so the scaled sizes are swapped to get the width and height after rotation.
        bool reversedDimensions = decoder.OrientedPixelWidth != decoder.PixelWidth;
        uint orientedWidth = reversedDimensions ? scaledHeight : scaledWidth;
        uint orientedHeight = reversedDimensions ? scaledWidth : scaledHeight;
        // Example: oriented width 2000 and pixelWidth 1600 leave 400 spare pixels; offset 0 gives
        // X = 200, offset 100 gives 0 and offset -100 gives 400. Fant is used when shrinking,
        // Cubic when enlarging or at the same size.
        BitmapTransform transform = new()
        {
            ScaledWidth = scaledWidth,
            ScaledHeight = scaledHeight,
            InterpolationMode = scale < 1 ? BitmapInterpolationMode.Fant : BitmapInterpolationMode.Cubic,
            // 偏移 -100..100 映射到可裁剪范围：100 贴左上，0 居中，-100 贴右下。
            Bounds = new BitmapBounds
            {
                X = (uint)Math.Round((orientedWidth - (uint)pixelWidth) *
                    (100 - Math.Clamp(horizontalOffset, -100, 100)) / 200d),
                Y = (uint)Math.Round((orientedHeight - (uint)pixelHeight) *
                    (100 - Math.Clamp(verticalOffset, -100, 100)) / 200d),
                Width = (uint)pixelWidth,
                Height = (uint)pixelHeight
            }
        };
        // Decodes to premultiplied BGRA8 in sRGB, applying the EXIF rotation along with the scale
        // and crop.
        SoftwareBitmap bitmap = await decoder.GetSoftwareBitmapAsync(
            BitmapPixelFormat.Bgra8,
            BitmapAlphaMode.Premultiplied,
            transform,
            ExifOrientationMode.RespectExifOrientation,
            ColorManagementMode.ColorManageToSRgb)
            .AsTask(cancellationToken)
            .ConfigureAwait(false);
        // If cancellation arrives during decoding, the finished bitmap is disposed before
        // throwing; otherwise the caller receives it and owns its disposal.
        if (cancellationToken.IsCancellationRequested)
        {
            bitmap.Dispose();
            cancellationToken.ThrowIfCancellationRequested();
        }

        return bitmap;
    }
}
