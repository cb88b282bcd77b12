using Windows.Storage.Streams;

namespace RalmeMex.Models.Service;

/// <summary>画面背景亮度判定。</summary>
public static class BackgroundLuminance
{
    /// <summary>感知亮度的明暗分界。</summary>
    public const double LightThreshold = 0.56;

    public static double OfBgra(byte[] bgra, int width, int height)
    {
        if (bgra is null || bgra.Length < 4 || width <= 0 || height <= 0)
            return double.NaN;
        int pixels = width * height;
        // Stride chosen so about 40,000 pixels are sampled: 1920×1080 gives 2,073,600 / 40,000 =
        // 51, about 40,659 samples.
        int target = Math.Max(1, pixels / 40_000);
        double sum = 0;
        long count = 0;
        for (int index = 0; index < pixels; index += target)
        {
            int offset = index * 4;
            if (offset + 3 >= bgra.Length)
                break;
            // Fully transparent pixels are skipped; if every sample is, the result is NaN.
            if (bgra[offset + 3] == 0)
                continue;
            var blue = bgra[offset];
            var green = bgra[offset + 1];
            var red = bgra[offset + 2];
            sum += (0.299 * red + 0.587 * green + 0.114 * blue) / 255.0;
            count++;
        }
        return count == 0 ? double.NaN : sum / count;
    }
}
