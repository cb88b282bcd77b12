/*
 * Data shapes for a cloud restore. The category, file and chunk records describe the official
 * package. A plan holds the read-only comparison against the local folder as one item per path. A
 * result and an exception report what an apply run did. Plan counts and byte totals are recomputed
 * from Items on each access, so they always agree with the item list. The exception carries the
 * partial result of an aborted run, so its counts are not lost when the run throws.
 */
using System.Text.Json.Serialization;

namespace RalmeMex.Models.Service;

/// <summary>官方服务器上的一个分块。<c>Md5</c> 是磁盘上这块压缩数据的摘要，拼装前逐块核对。</summary>
internal sealed class CloudChunk
{
    /// <summary>
    /// Chunk identifier. In the self-test a download address is the category's ChunkPrefix, a
    /// slash, then this Id, and the same Id is used to name the chunk on an alternate source.
    /// </summary>
    public required string Id { get; init; }

    /// <summary>在原文件里的偏移，单位字节。不反压缩也知道这段内容落在哪。</summary>
    public long Offset { get; init; }

    /// <summary>
    /// Bytes actually transferred for this chunk. The self-test sets it to the length of the zstd
    /// output, and Md5 covers these same compressed bytes.
    /// </summary>
    public long CompressedSize { get; init; }

    /// <summary>
    /// Length once decompressed. Together with Offset it locates the slice of the original file:
    /// offset 3 with size 3 covers bytes 3 to 5.
    /// </summary>
    public long UncompressedSize { get; init; }

    public string? Md5 { get; init; }
}

/// <summary>清单里的一个文件。<c>Path</c> 是相对游戏根目录的正斜杠路径。</summary>
internal sealed class CloudFile
{
    public required string Path { get; init; }

    public long Size { get; init; }

    /// <summary>
    /// Digest of the whole uncompressed file, unlike the per-chunk digest, which covers compressed
    /// bytes.
    /// </summary>
    public string? Md5 { get; init; }

    /// <summary>
    /// Defaults to an empty list rather than null, so a file's chunks can be enumerated without a
    /// null check. A zero-length file built by the self-test also ends up with no chunks.
    /// </summary>
    public IReadOnlyList<CloudChunk> Chunks { get; init; } = Array.Empty<CloudChunk>();
}

/// <summary>一个可被用户单独勾选的资源类别（如「游戏资源」「语音包-中文」）。</summary>
internal sealed class CloudCategory
{
    public required string CategoryId { get; init; }

    public string? Name { get; init; }

    /// <summary>分块下载地址的公共前缀，后面接 <c>/{chunkId}</c>。不同类别指向不同的分块池。</summary>
    public required string ChunkPrefix { get; init; }

    public required IReadOnlyList<CloudFile> Files { get; init; }

    public long PackageBytes { get; init; }

    /// <summary>
    /// 用户有没有装这个类别。没装的类别仍放进清单，只是其中缺失的文件不算进缺失。
    /// </summary>
    public bool Included { get; init; } = true;
}

/// <summary>一个类别会下多少东西，给类别选择界面用。</summary>
public sealed class CloudCategoryUsage
{
    public required string Name { get; init; }

    public int FileCount { get; init; }

    public int MissingCount { get; init; }

    public long DownloadBytes { get; init; }
}

/// <summary>
/// How one path differs between the local folder and the official list. Only Unchanged leaves the
/// disk alone, and the plan's Changes view filters it out.
/// </summary>
public enum CloudRestoreKind
{
    /// <summary>本地文件和官方一致，无需处理。</summary>
    Unchanged,

    /// <summary>本地缺失这个文件，官方包里有。还原后会被补回来。</summary>
    Restore,

    /// <summary>本地文件和官方不一致。还原后会被换回官方内容。</summary>
    Replace,

    /// <summary>本地有这个文件，官方包里没有。还原时会被挪进回退隔离区。</summary>
    Extra,
}

public sealed class CloudRestoreItem
{
    public required string RelativePath { get; init; }

    public CloudRestoreKind Kind { get; init; }

    public long Size { get; init; }

    /// <summary>这个文件落到本地需要下载多少字节（压缩后）。</summary>
    public long DownloadBytes { get; init; }

    /// <summary>
    /// These internal members carry what is needed to fetch and verify the file later: the address
    /// prefix, the expected whole-file digest, the category it came from and its chunk list. They
    /// stay hidden outside the assembly.
    /// </summary>
    internal string? ChunkPrefix { get; init; }

    internal string? ExpectedMd5 { get; init; }

    internal string? Category { get; init; }

    internal IReadOnlyList<CloudChunk> Chunks { get; init; } = Array.Empty<CloudChunk>();
}

/// <summary>
/// 一次对比的结果。对比是只读的：知道本地缺什么、坏了什么、多了什么，但什么都还没动。
/// 把「报告」和「动手」拆开，才能在落盘前把完整清单摆给用户看。
/// </summary>
public sealed class CloudRestorePlan
{
    /// <summary>对比之初读到的本地版本号。</summary>
    public string? CurrentVersion { get; init; }

    /// <summary>参与对比的目标版本号。</summary>
    public string Tag { get; init; } = string.Empty;

    /// <summary>目录清单里写的标识。</summary>
    public string? ManifestId { get; init; }

    /// <summary>清单里一共多少文件（含用户没装的类别）。拿它判断「几乎是整个游戏」用。</summary>
    public int ExpectedFileCount { get; init; }

    /// <summary>清单标注的整包体积；缺省时为 0，判断要退回到「是不是绝大多数文件都要补」。</summary>
    public long PackageBytes { get; init; }

    /// <summary>本地文件坏了，须以云端为准换回来。</summary>
    public int ReplaceCount => Items.Count(item => item.Kind == CloudRestoreKind.Replace);

    /// <summary>本地文件丢了，还原时补回。</summary>
    public int RestoreCount => Items.Count(item => item.Kind == CloudRestoreKind.Restore);

    /// <summary>本地多出来的文件，还原时进隔离区。</summary>
    public int ExtraCount => Items.Count(item => item.Kind == CloudRestoreKind.Extra);

    /// <summary>
    /// Unchanged items are left out, so a plan whose items are all Unchanged has ChangeCount 0 and
    /// HasWork false. Each of the three counts walks Items once per access.
    /// </summary>
    public int ChangeCount => ReplaceCount + RestoreCount + ExtraCount;

    /// <summary>需要下载的字节数（压缩后）。</summary>
    public long DownloadBytes => Items
        .Where(item => item.Kind is CloudRestoreKind.Replace or CloudRestoreKind.Restore)
        .Sum(item => item.DownloadBytes);

    /// <summary>还有没做完的事：要替换、要补回，或者要把多余的东西挪开。</summary>
    public bool HasWork => ChangeCount > 0;

    /// <summary>差异已经大到像是整包重装（未安装、目录烂掉）——此时细分项没用，调用方会提示。</summary>
    public bool IsWholePackage
    {
        get
        {
            // With no known file count the share cannot be computed, so the plan is not treated as
            // whole-package, which also avoids dividing by zero.
            if (ExpectedFileCount <= 0) return false;
            // Only missing files count here, not replaced or extra ones: 7 missing out of 10
            // expected gives 0.7, which passes the 0.6 threshold.
            double share = (double)RestoreCount / ExpectedFileCount;
            if (share < 0.6) return false;
            // If the manifest gave no package size, the file share alone decides. Otherwise the
            // download must also reach 60% of it, so 500 bytes against a 1000-byte package fails
            // because 500 < 600.
            return PackageBytes <= 0 || DownloadBytes >= PackageBytes * 0.6;
        }
    }

    /// <summary>所有「会动到磁盘」的差异，供调用方在确认前逐条展示。</summary>
    public IEnumerable<CloudRestoreItem> Changes => Items.Where(item => item.Kind != CloudRestoreKind.Unchanged);

    public IReadOnlyList<string> Categories { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Every count, byte total and the Changes view derive from this list.
    /// </summary>
    public IReadOnlyList<CloudRestoreItem> Items { get; init; } = Array.Empty<CloudRestoreItem>();

    public IReadOnlyList<CloudCategoryUsage> Usages { get; init; } = Array.Empty<CloudCategoryUsage>();
}

/// <summary>一次执行的结果。</summary>
public sealed class CloudRestoreResult
{
    public int Replaced { get; set; }

    public int Restored { get; set; }

    public int Quarantined { get; set; }

    public int Failed { get; set; }

    public long DownloadedBytes { get; set; }

    public string? VersionBefore { get; set; }

    public string? VersionAfter { get; set; }

    /// <summary>隔离区的位置；没有文件被挪出来就是空。</summary>
    public string? QuarantineDirectory { get; set; }

    public IReadOnlyList<string> Failures { get; set; } = Array.Empty<string>();

    /// <summary>
    /// Failed items are not part of Total, which counts only completed replacements, restorations
    /// and moves into quarantine.
    /// </summary>
    public int Total => Replaced + Restored + Quarantined;
}

/// <summary>
/// Thrown when a run cannot finish, carrying the counts gathered so far. The self-test catches it
/// to confirm that an interrupted download really stopped.
/// </summary>
public sealed class CloudRestoreException : InvalidOperationException
{
    public CloudRestoreException(string message, CloudRestoreResult result)
        : base(message)
    {
        Result = result;
    }

    public CloudRestoreResult Result { get; }
}
