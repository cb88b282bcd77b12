namespace RalmeMex.Models;

/// <summary>
/// What keeps the client from joining the chosen Dalnolix server.
/// </summary>
public enum DalnolixCompatibilityIssue
{
    /// <summary>The client's version differs from the one the server requires.</summary>
    ClientVersionMismatch,

    /// <summary>The client's region differs from the one the server requires.</summary>
    RegionMismatch,
}
