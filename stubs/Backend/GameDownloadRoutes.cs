// Stand-in for the game download API (game-download.example): branch, build info, manifests and chunks
// made from the version folders in data.Root/game.
using System.Security.Cryptography;
using System.Text;

namespace RalmeMex.Backend;

public static partial class StandInServer
{
    private const string GameDownloadHost = "game-download.example";
    private const int GameChunkSize = 64 * 1024;

    /// <summary>
    /// The game download API. Each folder data/game/&lt;cn|os&gt;/&lt;tag&gt;/ holds one game version's
    /// files as installed (YuanShen_Data/..., YuanShen.exe); the highest tag is the main branch,
    /// the others its diff tags. Build info cuts every file of the asked version into chunks and
    /// writes the chunks and the category manifests (protobuf, in a zstd frame) to
    /// data/game-store/&lt;region&gt;/, which the manifest and chunk routes serve. Voice files
    /// (.../AudioAssets/&lt;language&gt;/...) form one category per language, the rest is "game".
    /// </summary>
    private static void MapGameDownload(WebApplication app, DataFolder data)
    {
        app.MapGet("/{region}/branch", (string region) =>
        {
            var tags = GameTags(data, region);
            if (tags.Count == 0) return Results.Json(new { retcode = -1, message = "no game versions" });
            return Results.Json(new { retcode = 0, message = "OK", data = new { main = new { tag = tags[0], diff_tags = tags.Skip(1) } } });
        }).RequireHost(GameDownloadHost);

        app.MapGet("/{region}/build", (string region, string? tag) =>
        {
            var tags = GameTags(data, region);
            if (tags.Count == 0) return Results.Json(new { retcode = -1, message = "no game versions" });
            // An unknown tag is answered with the version the service serves now.
            var served = tags.FirstOrDefault(t => t == tag?.Trim()) ?? tags[0];
            var manifests = BuildGameManifests(data, region, served);
            return Results.Json(new { retcode = 0, message = "OK", data = new { tag = served, manifests } });
        }).RequireHost(GameDownloadHost);

        app.MapGet("/{region}/{kind}/{id}", (string region, string kind, string id) =>
        {
            if (kind is not ("manifests" or "chunks")) return Results.NotFound();
            var file = data.PathOf("game-store", Path.GetFileName(region), kind, Path.GetFileName(id));
            return File.Exists(file) ? Results.File(file, "application/octet-stream") : Results.NotFound();
        }).RequireHost(GameDownloadHost);
    }

    /// <summary>The version folders of a region, highest first.</summary>
    private static List<string> GameTags(DataFolder data, string region)
    {
        var root = data.PathOf("game", Path.GetFileName(region));
        if (region is not ("cn" or "os") || !Directory.Exists(root)) return [];
        return Directory.GetDirectories(root).Select(Path.GetFileName).OfType<string>()
            .Where(t => Version.TryParse(t, out _)).OrderByDescending(Version.Parse).ToList();
    }

    private static List<object> BuildGameManifests(DataFolder data, string region, string tag)
    {
        var root = data.PathOf("game", region, tag);
        var store = data.PathOf("game-store", region);
        Directory.CreateDirectory(Path.Combine(store, "chunks"));
        Directory.CreateDirectory(Path.Combine(store, "manifests"));
        var prefix = $"https://{GameDownloadHost}/{region}";
        var result = new List<object>();
        var files = RelativeFiles(root).Order(StringComparer.Ordinal);
        foreach (var category in files.GroupBy(GameCategoryOf))
        {
            var manifest = new MemoryStream();
            long packed = 0;
            foreach (var relative in category)
            {
                var content = File.ReadAllBytes(Path.Combine(root, relative));
                var entry = new MemoryStream();
                PbString(entry, 1, relative);
                for (var offset = 0; offset < content.Length; offset += GameChunkSize)
                {
                    var plain = content.AsSpan(offset, Math.Min(GameChunkSize, content.Length - offset));
                    var frame = ZstdFrame(plain);
                    var md5 = Md5Hex(frame);
                    var id = Md5Hex(plain)[..16] + "_" + md5;
                    var chunkPath = Path.Combine(store, "chunks", id);
                    if (!File.Exists(chunkPath)) File.WriteAllBytes(chunkPath, frame);
                    packed += frame.Length;
                    var chunk = new MemoryStream();
                    PbString(chunk, 1, id);
                    PbVarint(chunk, 2, offset);
                    PbVarint(chunk, 3, frame.Length);
                    PbVarint(chunk, 4, plain.Length);
                    PbString(chunk, 5, md5);
                    PbBytes(entry, 2, chunk.ToArray());
                }
                PbVarint(entry, 4, content.Length);
                PbString(entry, 5, Md5Hex(content));
                PbBytes(manifest, 1, entry.ToArray());
            }

            var manifestFrame = ZstdFrame(manifest.ToArray());
            var manifestId = Md5Hex(manifestFrame);
            File.WriteAllBytes(Path.Combine(store, "manifests", manifestId), manifestFrame);
            result.Add(new
            {
                category_id = category.Key == "game" ? "1" : "voice-" + category.Key,
                category_name = category.Key,
                manifest = new { id = manifestId, checksum = manifestId },
                manifest_download = new { url_prefix = prefix + "/manifests", url_suffix = "" },
                chunk_download = new { url_prefix = prefix + "/chunks", url_suffix = "" },
                matching_field = category.Key,
                stats = new { compressed_size = packed },
            });
        }
        return result;
    }

    /// <summary>"game", or the language folder for files under .../AudioAssets/&lt;language&gt;/.</summary>
    private static string GameCategoryOf(string relative)
    {
        var parts = relative.Split('/');
        var audio = Array.FindIndex(parts, p => p.Equals("AudioAssets", StringComparison.OrdinalIgnoreCase));
        return audio >= 0 && audio < parts.Length - 2 ? parts[audio + 1].ToLowerInvariant() : "game";
    }

    private static string Md5Hex(ReadOnlySpan<byte> data) => Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant();

    /// <summary>
    /// One zstd frame (RFC 8878) holding the data in raw blocks: single segment, 8-byte content
    /// size, blocks of at most 128 KiB, the last one flagged.
    /// </summary>
    private static byte[] ZstdFrame(ReadOnlySpan<byte> data)
    {
        var output = new MemoryStream();
        output.Write([0x28, 0xB5, 0x2F, 0xFD, 0xE0]);
        output.Write(BitConverter.GetBytes((ulong)data.Length));
        var offset = 0;
        do
        {
            var size = Math.Min(128 * 1024, data.Length - offset);
            var last = offset + size == data.Length ? 1 : 0;
            var header = (size << 3) | last; // block type 0 = raw
            output.Write([(byte)header, (byte)(header >> 8), (byte)(header >> 16)]);
            output.Write(data.Slice(offset, size));
            offset += size;
        } while (offset < data.Length);
        return output.ToArray();
    }

    private static void PbTag(Stream s, int field, int wireType) => PbRawVarint(s, (ulong)((field << 3) | wireType));

    private static void PbRawVarint(Stream s, ulong value)
    {
        while (value >= 0x80)
        {
            s.WriteByte((byte)(value | 0x80));
            value >>= 7;
        }
        s.WriteByte((byte)value);
    }

    private static void PbVarint(Stream s, int field, long value)
    {
        PbTag(s, field, 0);
        PbRawVarint(s, (ulong)value);
    }

    private static void PbBytes(Stream s, int field, byte[] value)
    {
        PbTag(s, field, 2);
        PbRawVarint(s, (ulong)value.Length);
        s.Write(value);
    }

    private static void PbString(Stream s, int field, string value) => PbBytes(s, field, Encoding.UTF8.GetBytes(value));
}
