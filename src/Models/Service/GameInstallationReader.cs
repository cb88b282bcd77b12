/*
 * Works out a game directory's server region and version from its entry executables, its data
 * folders and the APMConfig.json metadata. Each failure is thrown as a
 * GameInstallationDetectionException that carries a specific issue. ReadAsync does the full check,
 * reading the metadata through the size-capped ReadMetadataTextAsync and cleaning the version with
 * NormalizeVersion. TryReadVersionAsync wraps it to return null instead of throwing. IsSameVersion
 * compares version strings, and FindMetadataPath only locates the metadata file.
 */
using RalmeMex.Models.Enum;
using System.Text.Json;

namespace RalmeMex.Models.Service;

internal static class GameInstallationReader
{
    internal static async Task<InstalledGameInfo> ReadAsync(string root, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        if (string.IsNullOrWhiteSpace(root) || !Directory.Exists(root))
            throw new GameInstallationDetectionException(GameInstallationIssue.DirectoryMissing);
        try
        {
            bool hasYuanShenExecutable = File.Exists(Path.Combine(root, "YuanShen.exe"));
            bool hasGenshinExecutable = File.Exists(Path.Combine(root, "GenshinImpact.exe"));
            bool hasYuanShenData = Directory.Exists(Path.Combine(root, "YuanShen_Data"));
            bool hasGenshinData = Directory.Exists(Path.Combine(root, "GenshinImpact_Data"));
            // The executables decide first: if exactly one kind exists, it sets the region. Only
            // when both or neither exist do the data folders decide. For example, both executables
            // plus only YuanShen_Data gives CN. Both data folders give MixedEntrypoints, and
            // neither gives SelectedDirectoryInvalid.
            ServerRegionType? expectedRegion;
            if (hasYuanShenExecutable != hasGenshinExecutable)
                expectedRegion = hasYuanShenExecutable ? ServerRegionType.CN : ServerRegionType.OS;
            else if (hasYuanShenData != hasGenshinData)
                expectedRegion = hasYuanShenData ? ServerRegionType.CN : ServerRegionType.OS;
            else throw new GameInstallationDetectionException(hasYuanShenData || hasGenshinData
                ? GameInstallationIssue.MixedEntrypoints : GameInstallationIssue.SelectedDirectoryInvalid);
            // expectedRegion cannot be null here, because every other branch above threw.
            string dataName = expectedRegion is ServerRegionType.CN ? "YuanShen_Data" : "GenshinImpact_Data";
            string configPath = Path.Combine(root, dataName, "StreamingAssets", "APMConfig.json");
            if (!File.Exists(configPath)) throw new GameInstallationDetectionException(GameInstallationIssue.MetadataMissing);
            APMConfig config;
            string text = await ReadMetadataTextAsync(configPath, ct).ConfigureAwait(false);
            config = JsonSerializer.Deserialize(text, AppJsonSerializerContext.Default.APMConfig)
                ?? throw new GameInstallationDetectionException(GameInstallationIssue.MetadataInvalid);
            // IsCN is tested before IsOS, so a config reporting both is treated as CN.
            var detectedRegion = config.IsCN ? ServerRegionType.CN : config.IsOS ? ServerRegionType.OS
                : throw new GameInstallationDetectionException(GameInstallationIssue.RegionUnknown);
            // The region claimed by the metadata must agree with the one inferred from the folder
            // layout.
            if (detectedRegion != expectedRegion)
                throw new GameInstallationDetectionException(GameInstallationIssue.RegionMismatch);
            string version = NormalizeVersion(config.GetVersionNumber())
                ?? throw new GameInstallationDetectionException(GameInstallationIssue.VersionMissing);
            return new(detectedRegion, version);
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested) { throw; }
        catch (JsonException exception) { throw new GameInstallationDetectionException(GameInstallationIssue.MetadataInvalid, exception); }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            throw new GameInstallationDetectionException(GameInstallationIssue.MetadataUnreadable, exception);
        }
    }

    private static string? NormalizeVersion(string? value)
    {
        if (!Version.TryParse(value?.Trim(), out var version)
            || version.Major <= 0
            || version.Build < 0)
            return null;
        return version.ToString(3);
    }

    internal static async Task<string?> TryReadVersionAsync(string root, CancellationToken ct = default)
    {
        // Every failure other than cancellation of this token, including any detection issue,
        // becomes null.
        try { return (await ReadAsync(root, ct).ConfigureAwait(false)).Version; }
        catch (OperationCanceledException) when (ct.IsCancellationRequested) { throw; }
        catch { return null; }
    }

    /// <summary>
    /// A blank value on either side never matches, even when both are blank. Case and surrounding
    /// spaces are ignored.
    /// </summary>
    internal static bool IsSameVersion(string? left, string? right) =>
        !string.IsNullOrWhiteSpace(left) && !string.IsNullOrWhiteSpace(right)
        && string.Equals(left.Trim(), right.Trim(), StringComparison.OrdinalIgnoreCase);

    internal static string? FindMetadataPath(string root)
    {
        if (string.IsNullOrWhiteSpace(root) || !Directory.Exists(root)) return null;
        // The executable only sets which data folder is tried first. Unlike ReadAsync, no region
        // consistency is checked, and a file found in either folder is returned.
        string[] dataDirs = File.Exists(Path.Combine(root, "YuanShen.exe"))
            ? ["YuanShen_Data", "GenshinImpact_Data"]
            : ["GenshinImpact_Data", "YuanShen_Data"];
        foreach (var dataDir in dataDirs)
        {
            var path = Path.Combine(root, dataDir, "StreamingAssets", "APMConfig.json");
            if (File.Exists(path)) return path;
        }
        return null;
    }

    private const int MaximumMetadataBytes = 128 * 1024;

    private static async Task<string> ReadMetadataTextAsync(string path, CancellationToken ct)
    {
        // FileShare.ReadWrite lets the metadata be opened even while another process has it open
        // for writing.
        await using var file = new FileStream(path, FileMode.Open, FileAccess.Read,
            FileShare.ReadWrite, 4096, useAsync: true);
        // Rejects oversized files before reading; the cap is 131072.
        if (file.Length > MaximumMetadataBytes)
            throw new GameInstallationDetectionException(GameInstallationIssue.MetadataInvalid);
        using var reader = new StreamReader(file, detectEncodingFromByteOrderMarks: true);
        var text = new System.Text.StringBuilder();
        var buffer = new char[4096];
        int count;
        while ((count = await reader.ReadAsync(buffer.AsMemory(), ct)
            .ConfigureAwait(false)) > 0)
        {
            // This second check counts characters rather than bytes, and it also catches content
            // that grows past the cap during reading.
            if (text.Length + count > MaximumMetadataBytes)
                throw new GameInstallationDetectionException(GameInstallationIssue.MetadataInvalid);
            text.Append(buffer, 0, count);
        }
        // A cancellation that arrives after the last read still throws instead of returning
        // partial text.
        ct.ThrowIfCancellationRequested();
        return text.ToString();
    }
}
