/*
 * Lists the reasons a game folder can fail to be read as an installation, and defines an exception
 * that carries one of those reasons, optionally wrapping the error behind it.
 */
namespace RalmeMex.Models;

/// <summary>
/// Why a game folder could not be read as an installation.
/// </summary>
internal enum GameInstallationIssue
{
    DirectoryMissing,
    SelectedDirectoryInvalid,
    MixedEntrypoints,
    MetadataMissing,
    MetadataInvalid,
    MetadataUnreadable,
    RegionUnknown,
    RegionMismatch,
    VersionMissing,
}

internal sealed class GameInstallationDetectionException : InvalidOperationException
{
    internal GameInstallationIssue Issue { get; }

    internal GameInstallationDetectionException(GameInstallationIssue issue) => Issue = issue;

    /// <summary>
    /// Passing null as the message leaves InvalidOperationException's default text in place, so
    /// callers tell failures apart by Issue.
    /// </summary>
    internal GameInstallationDetectionException(GameInstallationIssue issue, Exception innerException)
        : base(null, innerException) => Issue = issue;
}
