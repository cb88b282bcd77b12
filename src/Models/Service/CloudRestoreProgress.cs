/*
 * Snapshot of a cloud restore's byte counts and speed, from which a fraction clamped to 0–1 and an
 * optional time estimate are derived.
 */
namespace RalmeMex.Models.Service;

public readonly record struct CloudRestoreProgress
{
    public long Downloaded { get; init; }

    public long Total { get; init; }

    public double BytesPerSecond { get; init; }

    public string? CurrentFile { get; init; }

    /// <summary>0 ~ 1。</summary>
    public double Fraction
    {
        get
        {
            if (Total <= 0L)
            {
                return 0d;
            }
            return System.Math.Clamp((double)Downloaded / Total, 0d, 1d);
        }
    }

    public System.TimeSpan? Remaining
    {
        get
        {
            // A speed at or below 65536 B/s, or no bytes left, yields null; e.g. 1,048,576 bytes
            // left at 131,072 B/s gives 8 s.
            if (!(BytesPerSecond > 65536d) || Total <= Downloaded)
            {
                return null;
            }
            return System.TimeSpan.FromSeconds((Total - Downloaded) / BytesPerSecond);
        }
    }
}
