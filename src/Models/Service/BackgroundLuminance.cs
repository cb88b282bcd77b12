/*
 * Estimates how light an image or a video's first frame looks by averaging perceived brightness
 * over its pixels, to compare against LightThreshold. OfVideoFrameAsync asks the video for a small
 * thumbnail, decodes it to BGRA bytes and hands them to OfBgra. Both return NaN when no brightness
 * can be measured.
 */
using Windows.Graphics.Imaging;
using Windows.Media.Editing;
using Windows.Storage;
using Windows.Storage.Streams;

namespace RalmeMex.Models.Service;

/// <summary>画面背景亮度判定。</summary>
public static class BackgroundLuminance
{
    /// <summary>感知亮度的明暗分界。</summary>
    public const double LightThreshold = 0.56;

    /// <summary>
    /// Samples about 40,000 pixels: for 1920×1080 (2,073,600 pixels) the stride is 51, and for a
    /// 160×90 thumbnail it is 1, so every pixel is read.
    /// </summary>
    public static double OfBgra(byte[] bgra, int width, int height)
    {
        if (bgra is null || bgra.Length < 4 || width <= 0 || height <= 0)
            return double.NaN;
        int pixels = width * height;
        int stride = Math.Max(1, pixels / 40_000);
        double sum = 0;
        long count = 0;
        for (int index = 0; index < pixels; index += stride)
        {
            int offset = index * 4;
            if (offset + 3 >= bgra.Length)
                break;
            // Fully transparent pixels carry no visible colour and are left out of the average.
            if (bgra[offset + 3] == 0)
                continue;
            var blue = bgra[offset];
            var green = bgra[offset + 1];
            var red = bgra[offset + 2];
            // Rec. 601 luma weights scale each channel, and dividing by 255 keeps every sample,
            // and so the mean, within 0–1.
            sum += (0.299 * red + 0.587 * green + 0.114 * blue) / 255.0;
            count++;
        }
        return count == 0 ? double.NaN : sum / count;
    }

    /// <summary>视频首帧的亮度；读不出画面时为 NaN。</summary>
    public static async Task<double> OfVideoFrameAsync(string path)
    {
        try
        {
            var composition = new MediaComposition();
            composition.Clips.Add(await MediaClip.CreateFromFileAsync(await StorageFile.GetFileFromPathAsync(path)));
            // A small frame is enough for an average.
            using IRandomAccessStream frame = await composition.GetThumbnailAsync(TimeSpan.Zero, 160, 90, VideoFramePrecision.NearestFrame);
            var decoder = await BitmapDecoder.CreateAsync(frame);
            var pixels = await decoder.GetPixelDataAsync(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Straight, new BitmapTransform(), ExifOrientationMode.IgnoreExifOrientation, ColorManagementMode.DoNotColorManage);
            // Decoded as straight-alpha Bgra8, which is the byte order OfBgra reads.
            return OfBgra(pixels.DetachPixelData(), (int)decoder.PixelWidth, (int)decoder.PixelHeight);
        }
        catch (Exception ex)
        {
            LogService.Debug("读取背景亮度失败：" + ex.Message);
            return double.NaN;
        }
    }
}
