/*
 * Holds an installation license issued by the server and derives display text from its Unix-second
 * timestamps. Times are converted to local time, and a dash is shown when a timestamp is not
 * positive. Clone copies every settable property into a new instance.
 */
using System.Globalization;

namespace RalmeMex.Models.Service;

/// <summary>服务器签发的安装级授权。</summary>
public sealed class LicenseInfo
{
    public string Code { get; set; } = string.Empty;

    /// <summary>Unix 秒；0 表示永久有效。</summary>
    public long ExpiresAt { get; set; }

    public string Note { get; set; } = string.Empty;

    /// <summary>已签名授权票据。</summary>
    public string Token { get; set; } = string.Empty;

    public string DeviceName { get; set; } = string.Empty;

    public long ActivatedAt { get; set; }

    public long LastCheckedAt { get; set; }

    /// <summary>
    /// Any non-positive ExpiresAt counts as never expiring, not only 0.
    /// </summary>
    public bool IsNeverExpires => ExpiresAt <= 0;

    public DateTimeOffset? ExpiresLocal =>
        ExpiresAt > 0
            ? DateTimeOffset.FromUnixTimeSeconds(ExpiresAt).ToLocalTime()
            : null;

    public string ExpiresText => IsNeverExpires
        ? "永久有效"
        : ExpiresLocal?.ToString("yyyy-MM-dd") ?? "—";

    public string ShortCode
    {
        get
        {
            // Codes shorter than 8 characters are shown whole; from 8 characters up, the first 8
            // plus an ellipsis are shown.
            if (Code.Length < 8)
                return Code;

            return Code[..8] + "…";
        }
    }

    public int RemainingDays
    {
        get
        {
            if (IsNeverExpires)
                return -1;

            var expires = DateTimeOffset.FromUnixTimeSeconds(ExpiresAt);
            // Rounds partial days up and clamps at 0: an expiry 1.2 days away gives 2, and one
            // already past gives 0; a never-expiring license returns -1 above.
            return Math.Max(0, (int)Math.Ceiling((expires - DateTimeOffset.UtcNow).TotalDays));
        }
    }

    /// <summary>
    /// The never-expiring case is checked first, so the -1 sentinel is never turned into text.
    /// </summary>
    public string RemainingText => IsNeverExpires
        ? "不限"
        : RemainingDays <= 0
            ? "已到期"
            : $"剩余 {RemainingDays} 天";

    public string ActivatedText =>
        ActivatedAt > 0
            ? DateTimeOffset.FromUnixTimeSeconds(ActivatedAt).ToLocalTime()
                .ToString("yyyy-MM-dd HH:mm", CultureInfo.CurrentCulture)
            : "—";

    public string LastCheckedText =>
        LastCheckedAt > 0
            ? DateTimeOffset.FromUnixTimeSeconds(LastCheckedAt).ToLocalTime()
                .ToString("yyyy-MM-dd HH:mm", CultureInfo.CurrentCulture)
            : "—";

    public LicenseInfo Clone() => new()
    {
        Code = Code,
        Note = Note,
        ExpiresAt = ExpiresAt,
        Token = Token,
        DeviceName = DeviceName,
        ActivatedAt = ActivatedAt,
        LastCheckedAt = LastCheckedAt,
    };
}
