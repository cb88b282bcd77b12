/*
 * Carries one license check's outcome: success and offline flags, optional license data and a
 * message that defaults to empty.
 */
namespace RalmeMex.Models.Service;

/// <summary>一次授权校验的结果。</summary>
public sealed class LicenseCheckResult
{
    public bool Ok { get; init; }

    public bool Offline { get; init; }

    public LicenseInfo? Info { get; init; }

    public string Message { get; init; } = string.Empty;
}
