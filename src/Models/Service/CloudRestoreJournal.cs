/*
 * Persists resume progress for a chunked download so a rerun can skip chunks already written. Open
 * loads the JSON journal under the game root, or starts a new one when none exists or its tag
 * differs. The downloader then calls MarkChunk for each verified chunk, MarkFileDone or
 * ForgetChunks for each file, and Dispose at the end. One lock guards all mutable state, and every
 * write goes through Flush, which throttles chunk-driven saves and writes through a temp file.
 * Read, ReadPending and Clear work on the file without opening a session.
 */
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RalmeMex.Models.Service;

/// <summary>
///     回退的断点续传进度。
///
///     这个日志让重跑跳过已落盘的 chunk，从断掉那一刻接着拉。
///
///     语义是保守的：只记录"已经落盘并校验过"的 chunk，
///     所以哪怕日志过期，最坏也只是多下一块，绝不会留下残缺文件。
/// </summary>
internal sealed class CloudRestoreJournal
{
    private const string FileName = "restore-journal.json";

    /// <summary>每下载完多少个 chunk 落一次盘 —— 频率大了 IO 会成为瓶颈。</summary>
    private const int FlushEveryChunks = 24;

    /// <summary>两次落盘之间的最短间隔。</summary>
    private static readonly TimeSpan FlushInterval = TimeSpan.FromSeconds(3);

    /// <summary>
    /// Private fields are not serialized; _path is set again by ReadFile or Open after loading.
    /// </summary>
    private string _path;
    private int _pendingChunks;
    private bool _disposed;
    private readonly object _gate = new();
    private readonly Stopwatch _clock = Stopwatch.StartNew();
    /// <summary>
    /// Starting a minute in the past lets the first unforced Flush pass the 3-second check: 0 −
    /// (−60000) = 60000 ms.
    /// </summary>
    private long _lastFlushAt = -60_000;

    [JsonPropertyName("schema")]
    public int Schema { get; set; } = 1;

    /// <summary>目标版本。日志只认这一个版本，换了版本整体作废。</summary>
    [JsonPropertyName("tag")]
    public string Tag { get; set; } = string.Empty;

    [JsonPropertyName("started_at")]
    public string StartedAt { get; set; } = string.Empty;

    [JsonPropertyName("updated_at")]
    public string UpdatedAt { get; set; } = string.Empty;

    /// <summary>回退前的版本。</summary>
    [JsonPropertyName("version_before")]
    public string? VersionBefore { get; set; }

    [JsonPropertyName("total_files")]
    public int TotalFiles { get; set; }

    /// <summary>
    ///     已确认完整落盘的文件数。
    /// </summary>
    [JsonPropertyName("done_files")]
    public int DoneFiles { get; set; }

    /// <summary>
    ///     正在下载的文件 → 已经写进去的 chunk ID 集合。
    /// </summary>
    [JsonPropertyName("chunks")]
    public Dictionary<string, List<string>> Chunks { get; set; } =
        new(StringComparer.OrdinalIgnoreCase);

    [JsonPropertyName("quarantine")]
    public string? Quarantine { get; set; }

    public CloudRestoreJournal()
    {
        _path = string.Empty;
    }

    private CloudRestoreJournal(string path) : this()
    {
        _path = path;
    }

    public bool HasChunks(string relative)
    {
        lock (_gate)
        {
            // A key that is present but holds an empty list counts as no progress.
            return Chunks.TryGetValue(relative, out var ids) && ids.Count > 0;
        }
    }

    /// <summary>取出某个文件已经落盘的 chunk 集合（用于续传）。</summary>
    public HashSet<string> ChunksOf(string relative)
    {
        lock (_gate)
        {
            // Returns a copy, so callers can change it without touching the journal; duplicate IDs
            // in the stored list collapse here.
            return Chunks.TryGetValue(relative, out var ids)
                ? new HashSet<string>(ids, StringComparer.Ordinal)
                : new HashSet<string>(StringComparer.Ordinal);
        }
    }

    /// <summary>一个 chunk 落盘并校验通过之后才调用；绝不提前记。</summary>
    public void MarkChunk(string relative, string chunkId)
    {
        bool shouldFlush;
        lock (_gate)
        {
            if (!Chunks.TryGetValue(relative, out var ids))
            {
                ids = [];
                Chunks[relative] = ids;
            }

            // IDs are appended without a duplicate check.
            ids.Add(chunkId);
            _pendingChunks++;
            // Reaching 24 only requests a flush. If fewer than 3 seconds have passed since the
            // last write, Flush returns without resetting the counter, so each later chunk asks
            // again. Example: 24 chunks arrive 1.5 s after a write, so that flush is skipped; the
            // first chunk after the 3 s mark writes and resets the count to 0.
            shouldFlush = _pendingChunks >= FlushEveryChunks;
        }

        // Called after leaving the gate; Flush takes the lock itself.
        if (shouldFlush) Flush(false);
    }

    /// <summary>文件已完整合并到游戏目录 —— 从日志里剔除，避免重启后当成未完成再下一遍。</summary>
    public void MarkFileDone(string relative)
    {
        lock (_gate)
        {
            Chunks.Remove(relative);
            // DoneFiles rises by one per call and is not checked against TotalFiles.
            DoneFiles++;
        }

        // Forced, so a finished file is on disk immediately rather than after the next throttled
        // flush.
        Flush(true);
    }

    /// <summary>文件校验被拿掉/文件被替换时，它名下的 chunk 就不能再信任了。</summary>
    public void ForgetChunks(string relative)
    {
        lock (_gate)
        {
            Chunks.Remove(relative);
        }

        Flush(true);
    }

    public void Flush(bool force)
    {
        lock (_gate)
        {
            if (_disposed) return;
            var now = _clock.ElapsedMilliseconds;
            // Unforced calls within 3 seconds of the last write are dropped; forced calls always
            // write unless the journal is disposed.
            if (!force && now - _lastFlushAt < (long)FlushInterval.TotalMilliseconds) return;
            _lastFlushAt = now;
            _pendingChunks = 0;
            UpdatedAt = DateTime.UtcNow.ToString("o");

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
                // Writing a temp file and then moving it over the target means an interrupted
                // write leaves the previous journal, not a truncated one.
                var tmp = _path + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(this, JournalJsonContext.Default.CloudRestoreJournal));
                File.Move(tmp, _path, true);
            }
            catch (Exception ex)
            {
                // Write failures are logged and swallowed; the in-memory state stays, and a later
                // flush tries again.
                LogService.Warn($"写回退进度失败: {ex.Message}");
            }
        }
    }

    public static string PathFor(string root) => Path.Combine(root, ".cyronex", FileName);

    /// <summary>
    ///     打开（或新建）同一版本的日志。
    ///     日志里的 tag 与本次要回的版本不一致时整体作废 —— 不同版本的 chunk
    ///     ID 不通用，混用会把不同版本的字节拼在一起。
    /// </summary>
    public static CloudRestoreJournal Open(string root, string tag, string? versionBefore, int totalFiles)
    {
        var path = PathFor(root);
        var existing = ReadFile(path);
        // The tag match ignores case. On a mismatch the old chunk lists are dropped, and the
        // forced flush below overwrites the old file.
        if (existing is null || !string.Equals(existing.Tag, tag, StringComparison.OrdinalIgnoreCase))
            existing = new CloudRestoreJournal(path)
            {
                StartedAt = DateTime.UtcNow.ToString("o")
            };

        // Metadata is refreshed even for a reused journal, and the forced flush writes the file
        // right away.
        existing._path = path;
        existing.Tag = tag;
        existing.VersionBefore = versionBefore;
        existing.TotalFiles = totalFiles;
        existing._disposed = false;  // 上一轮 可能已经dispose了 重新打开要解除
        existing.Flush(true);
        return existing;
    }

    public static CloudRestoreJournal? Read(string root) => ReadFile(PathFor(root));

    private static CloudRestoreJournal? ReadFile(string path)
    {
        try
        {
            if (!File.Exists(path)) return null;
            var loaded = JsonSerializer.Deserialize(File.ReadAllText(path),
                JournalJsonContext.Default.CloudRestoreJournal);
            // A file that is missing, fails to parse or has a blank tag counts as no journal.
            if (loaded is null || string.IsNullOrWhiteSpace(loaded.Tag)) return null;
            loaded._path = path;
            // Rebuilt so the loaded dictionary uses case-insensitive keys again, and a null chunks
            // entry becomes empty.
            loaded.Chunks =
                new Dictionary<string, List<string>>(loaded.Chunks ?? [], StringComparer.OrdinalIgnoreCase);
            return loaded;
        }
        catch (Exception ex)
        {
            LogService.Warn($"读取回退进度失败: {ex.Message}");
            return null;
        }
    }

    public static void Clear(string root)
    {
        try
        {
            var path = PathFor(root);
            // Removes only the journal file; failures are logged, not thrown.
            if (File.Exists(path)) File.Delete(path);
        }
        catch (Exception ex)
        {
            LogService.Warn($"清理回退进度失败: {ex.Message}");
        }
    }

    /// <summary>读取未完成的回退进度，没有则返回 null（正常情况）。</summary>
    public static CloudRestorePending? ReadPending(string root)
    {
        var journal = Read(root);
        if (journal is null) return null;
        // Chunk lists are not carried over, so the summary's HasProgress ignores chunks of files
        // not yet finished.
        return new CloudRestorePending
        {
            Tag = journal.Tag,
            VersionBefore = journal.VersionBefore,
            StartedAt = journal.StartedAt,
            TotalFiles = journal.TotalFiles,
            DoneFiles = journal.DoneFiles
        };
    }

    public void Dispose()
    {
        // The final forced write happens before the flag is set; after that Flush does nothing
        // until Open clears the flag.
        Flush(true);
        _disposed = true;
    }
}

/// <summary>
///     下次打开启动器时发现一个没跑完的回退用的。把"已经下了多少"
///     摆到用户眼前。
/// </summary>
public sealed class CloudRestorePending
{
    /// <summary>要回退的目标版本。</summary>
    public required string Tag { get; init; }

    /// <summary>回退前的版本。</summary>
    public string? VersionBefore { get; init; }

    public string StartedAt { get; init; } = string.Empty;
    public int TotalFiles { get; init; }

    /// <summary>已经完整落盘的文件数。</summary>
    public int DoneFiles { get; init; }

    /// <summary>还剩下多少个文件没落盘；不会小于 0。</summary>
    public int Remaining => Math.Max(0, TotalFiles - DoneFiles);

    /// <summary>有进度才值得续作，否则当新鲜一轮做。</summary>
    public bool HasProgress => DoneFiles > 0;
}
