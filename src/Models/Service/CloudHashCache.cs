/*
 * Remembers each file's MD5, keyed case-insensitively by full path, and keeps the cache as JSON
 * under root/.nahida/cloud. Load is called first and builds the in-memory dictionary; TryGet and
 * Set read and update that dictionary; Save writes the whole dictionary back to disk. A cached MD5
 * is reused only when the caller's size and the file's current UTC write ticks both match the
 * stored entry.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RalmeMex.Models.Service;

/// <summary>
/// 本地单文件 MD5 缓存的一条记录。判定文件是否改动只看大小与写入时间。
/// </summary>
internal sealed class CloudHashEntry
{
    /// <summary>
    /// TryGet compares this against the size the caller passes in; it does not read the size from
    /// the file.
    /// </summary>
    [JsonPropertyName("size")]
    public long Size { get; set; }

    /// <summary>写入时间（UTC ticks），与 <see cref="Size"/> 一起用于校验。</summary>
    [JsonPropertyName("ticks")]
    public long Ticks { get; set; }

    [JsonPropertyName("md5")]
    public string Md5 { get; set; } = string.Empty;
}

/// <summary>缓存文件的磁盘形态，带一个版本号。</summary>
internal sealed class CloudHashCacheFile
{
    /// <summary>
    /// Save always writes 1 here, and Load never checks the value.
    /// </summary>
    [JsonPropertyName("version")]
    public int Version { get; set; } = 1;

    /// <summary>键是文件的完整路径。</summary>
    [JsonPropertyName("files")]
    public Dictionary<string, CloudHashEntry> Files { get; set; } = new(StringComparer.OrdinalIgnoreCase);
}
/// <summary>
/// 按文件记住 MD5，免得每次都把未改动的本地文件重新读一遍。
/// 命中判定只用 大小 + 写入时间。
/// </summary>
internal sealed class CloudHashCache
{
    private const string FileName = "hash-cache.json";

    /// <summary>
    /// Keys ignore case, so "C:\A.txt" and "c:\a.txt" share one entry.
    /// </summary>
    private readonly Dictionary<string, CloudHashEntry> _entries;

    private CloudHashCache(Dictionary<string, CloudHashEntry> entries)
    {
        _entries = entries;
    }

    /// <summary>
    /// 加载 <c>&lt;root&gt;/.nahida/cloud/hash-cache.json</c>；文件不存在或损坏时返回空缓存。
    /// </summary>
    public static CloudHashCache Load(string root)
    {
        var path = Path.Combine(root, ".nahida", "cloud", FileName);
        try
        {
            if (File.Exists(path))
            {
                var file = JsonSerializer.Deserialize(File.ReadAllText(path), CloudHashJsonContext.Default.CloudHashCacheFile);
                // Copying into a new dictionary restores case-insensitive lookup, whatever
                // comparer the deserialized dictionary was given. A null result or a null "files"
                // value falls through to the empty cache.
                if (file?.Files is not null)
                    return new CloudHashCache(new Dictionary<string, CloudHashEntry>(file.Files, StringComparer.OrdinalIgnoreCase));
            }
        }
        catch (Exception ex)
        {
            // Any read or JSON error is logged and gives an empty cache instead of throwing.
            LogService.Warn($"读取 md5 缓存失败: {ex.Message}");
        }
        return new CloudHashCache(new Dictionary<string, CloudHashEntry>(StringComparer.OrdinalIgnoreCase));
    }

    /// <summary>
    /// 记录的大小与写入时间都与当前文件一致时返回缓存的 MD5。
    /// </summary>
    public bool TryGet(string fullPath, long size, out string? md5)
    {
        md5 = null;
        // The size is checked first, so a size mismatch is rejected without touching the file
        // system.
        if (!_entries.TryGetValue(fullPath, out var e) || e.Size != size) return false;
        long now;
        // A missing or inaccessible file counts as a miss.
        try { now = File.GetLastWriteTimeUtc(fullPath).Ticks; } catch { return false; }
        // Example: the entry holds {Size 100, Ticks T} and the file is rewritten to 100 bytes at
        // T+1, so this is a miss. A blank stored MD5 is also a miss.
        if (e.Ticks != now || string.IsNullOrWhiteSpace(e.Md5)) return false;
        md5 = e.Md5;
        return true;
    }

    public void Set(string fullPath, long size, string md5)
    {
        long ticks;
        // The write time is read when Set runs, not when the MD5 was computed. If the file cannot
        // be read, nothing is recorded.
        try { ticks = File.GetLastWriteTimeUtc(fullPath).Ticks; } catch { return; }
        // This replaces any earlier entry for the same path.
        _entries[fullPath] = new CloudHashEntry { Size = size, Ticks = ticks, Md5 = md5 };
    }

    /// <summary>
    /// 写回 <c>&lt;root&gt;/.nahida/cloud/hash-cache.json</c>：先写临时文件再覆盖，避免崩溃写到一半留下残缺 JSON。
    /// </summary>
    public void Save(string root)
    {
        try
        {
            var dir = Path.Combine(root, ".nahida", "cloud");
            Directory.CreateDirectory(dir);
            var file = new CloudHashCacheFile
            {
                Files = _entries.ToDictionary(pair => pair.Key, pair => pair.Value, StringComparer.OrdinalIgnoreCase)
            };
            var final = Path.Combine(dir, FileName);
            var temp = final + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(file, CloudHashJsonContext.Default.CloudHashCacheFile));
            // The overwrite flag lets the move replace an existing cache file with the finished
            // temporary one.
            File.Move(temp, final, true);
        }
        catch (Exception ex)
        {
            // A failed save is only logged, and the in-memory entries stay as they are.
            LogService.Warn($"保存 md5 缓存失败: {ex.Message}");
        }
    }
}
