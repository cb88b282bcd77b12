using System.Text.Json;
using RalmeMex.Models.Market;

namespace RalmeMex.Models.Service;

/// <summary>
/// 市场安装器：下载、校验、解压、备份被覆盖的文件，并按条目 ID 在数据目录下保存安装记录。
/// </summary>
public static partial class MarketInstaller
{
    private static readonly JsonSerializerOptions RecordJson = new() { WriteIndented = true };

    /// <summary>安装记录目录：每个条目一个 &lt;id&gt;.json。</summary>
    private static string RecordDir => AppPaths.Local("market-installs");

    private static string RecordPath(string id) => Path.Combine(RecordDir, SafeName(id) + ".json");

    /// <summary>全部安装记录；读不出的记录跳过。</summary>
    public static IReadOnlyList<MarketInstallRecord> ReadAll()
    {
        var list = new List<MarketInstallRecord>();
        if (!Directory.Exists(RecordDir)) return list;
        foreach (var file in Directory.EnumerateFiles(RecordDir, "*.json"))
        {
            if (Load(file) is { } record) list.Add(record);
        }
        return list;
    }

    /// <summary>某个条目的安装记录；没装过返回 null。</summary>
    public static MarketInstallRecord? ReadRecord(string id) =>
        string.IsNullOrWhiteSpace(id) ? null : Load(RecordPath(id));

    private static MarketInstallRecord? Load(string path)
    {
        try
        {
            return File.Exists(path)
                ? JsonSerializer.Deserialize<MarketInstallRecord>(File.ReadAllText(path), RecordJson)
                : null;
        }
        catch (Exception ex)
        {
            LogService.Warn($"读取安装记录失败（{Path.GetFileName(path)}）：{ex.Message}");
            return null;
        }
    }

    private static void WriteRecord(MarketInstallRecord record)
    {
        Directory.CreateDirectory(RecordDir);
        var path = RecordPath(record.Id);
        File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(record, RecordJson));
        File.Move(path + ".tmp", path, true);
    }

    private static void DeleteRecord(string id)
    {
        var path = RecordPath(id);
        if (File.Exists(path)) File.Delete(path);
    }

    /// <summary>文件名里不能用的字符换成 '_'。</summary>
    private static string SafeName(string name) =>
        string.Concat(name.Select(ch => Path.GetInvalidFileNameChars().Contains(ch) || ch is '/' or '\\' ? '_' : ch));
}
