using System.Net.Http;
using System.Text.Json;
using RalmeMex.Models.Config;

namespace RalmeMex.Models.Service;

/// <summary>
/// 启动器任务成就。定义从服务器读取（读不到时沿用上次的，最初是内置的几条）；
/// 进度保存在本机 achievements.json：{ 计数键: 次数 }，Track 的 id 就是这个计数键（定义里的 Key）。
/// </summary>
public static class AchievementService
{
    private const string DefinitionsUrl = "https://launcher-site.example/wp-json/kunfu/v1/achievements/definitions";

    private static readonly object FileLock = new();

    private static readonly HttpClient Http = CertificatePolicy.CreateClient(
        TimeSpan.FromSeconds(8), "ColumbiaLauncher/" + AppVersion.Current + " (Windows)");

    private static readonly JsonSerializerOptions Json = new() { PropertyNameCaseInsensitive = true };

    private static IReadOnlyList<AchievementDefinition> _definitions =
    [
        new() { Id = "first_screenshot", Key = "screenshot", Title = "留影", Description = "用启动器截一张游戏画面", Icon = "\uE722" },
        new() { Id = "first_repair", Key = "game_repaired", Title = "妙手回春", Description = "完成一次游戏修复", Icon = "\uE90F" },
    ];

    private static string FilePath => AppPaths.Local("achievements.json");

    /// <summary>当前定义的来源：内置 / 服务器。</summary>
    public static string DefinitionSource { get; private set; } = "内置";

    /// <summary>从服务器刷新定义（一个定义数组）；失败或为空时保留现有定义。</summary>
    public static async Task RefreshDefinitionsAsync()
    {
        try
        {
            var list = JsonSerializer.Deserialize<List<AchievementDefinition>>(await Http.GetStringAsync(DefinitionsUrl), Json);
            var valid = (list ?? [])
                .Where(d => !string.IsNullOrWhiteSpace(d.Id))
                .Select(d => new AchievementDefinition
                {
                    Id = d.Id,
                    Key = string.IsNullOrWhiteSpace(d.Key) ? d.Id : d.Key,
                    Title = d.Title,
                    Description = d.Description,
                    Target = Math.Max(1, d.Target),
                    Icon = string.IsNullOrEmpty(d.Icon) ? "\uE8BD" : d.Icon
                })
                .ToList();
            if (valid.Count == 0) return;
            _definitions = valid;
            DefinitionSource = "服务器";
        }
        catch (Exception ex)
        {
            LogService.Debug("读取成就定义失败：" + ex.Message);
        }
    }

    /// <summary>计数键累加 amount；从不抛出，记不上只写日志。</summary>
    public static void Track(string id, int amount)
    {
        lock (FileLock)
        {
            try
            {
                var counts = Read();
                counts[id] = (int)Math.Clamp((long)counts.GetValueOrDefault(id) + amount, 0, int.MaxValue);
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(counts));
            }
            catch (Exception ex)
            {
                LogService.Warn($"记录成就进度失败（{id}）：{ex.Message}");
            }
        }
    }

    public static List<AchievementView> GetViews()
    {
        Dictionary<string, int> counts;
        lock (FileLock) counts = Read();
        return _definitions.Select(d =>
        {
            int count = Math.Min(counts.GetValueOrDefault(d.Key), d.Target);
            bool unlocked = count >= d.Target;
            return new AchievementView
            {
                Title = d.Title,
                Description = d.Description,
                Icon = d.Icon,
                ProgressText = $"{count} / {d.Target}",
                StateText = unlocked ? "已解锁" : count > 0 ? "进行中" : "未解锁",
                ProgressValue = 100d * count / d.Target,
                CardOpacity = unlocked ? 1 : 0.6
            };
        }).ToList();
    }

    private static Dictionary<string, int> Read()
    {
        try
        {
            if (File.Exists(FilePath))
                return JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) ?? [];
        }
        catch (Exception ex)
        {
            LogService.Warn("读取成就进度失败，按 0 处理：" + ex.Message);
        }
        return [];
    }
}
