namespace RalmeMex.Models;

/// <summary>
/// An InvalidOperationException that also exposes a GameInstallationIssue value.
/// </summary>
internal sealed class GameInstallationDetectionException : InvalidOperationException
{
    internal GameInstallationIssue Issue { get; }
}
