/*
 * Probes a fixed list of launcher endpoints in parallel, then reads a health summary. It returns
 * one status row per endpoint plus a formatted text summary. All requests share one static
 * HttpClient with an 8-second timeout. Each probe catches its own exceptions, so Task.WhenAll
 * never faults and every target yields a row. The summary is fetched only after all probes finish,
 * and it degrades to an error message or "-" fields instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;

namespace RalmeMex.Models.Service;

/// <summary>
/// 服务状态检查。
/// 并行探测更新清单、内容接口与各项服务，并读取 /health/detailed 摘要，让用户在启动前就知道线上能力是不是健康的。
/// </summary>
public sealed class ServiceStatusRow
{
    public string Name { get; init; } = string.Empty;
    public string Url { get; init; } = string.Empty;
    public string State { get; init; } = string.Empty;
    public string Detail { get; init; } = string.Empty;
}

public static class ServiceStatusService
{
    private static readonly HttpClient Http = CertificatePolicy.CreateClient(
        TimeSpan.FromSeconds(8), "ColumbiaLauncher/" + RalmeMex.Models.Config.AppVersion.Current + " (Windows)", "*/*");
    private const string Site = "https://launcher-site.example";

    /// <summary>
    /// This is a property, so the array is rebuilt on each access, and the package URL embeds the
    /// current version. HEAD checks that the package exists without downloading it. allowAuth only
    /// changes how a 401 or 403 is judged.
    /// </summary>
    private static (string name, string url, string method, bool allowAuth)[] Targets => new[]
    {
        ("正式更新清单", $"{Site}/launcher/manifest.json", "GET", false),
        ("清单签名", $"{Site}/launcher/manifest.json.sig", "GET", false),
        ("测试版清单", $"{Site}/launcher/manifest-beta.json", "GET", false),
        ("当前整包", $"{Site}/launcher/packages/Columbia-Launcher-{RalmeMex.Models.Config.AppVersion.Current}-x64.zip", "HEAD", false),
        ("插件与 MOD 市场", $"{Site}/launcher/market.json", "GET", false),
        ("修复资源清单", $"{Site}/launcher/repair/files.json", "GET", false),
        ("运营内容接口", $"{Site}/wp-json/kunfu/v1/launcher", "GET", false),
        ("宏商城", $"{Site}/wp-json/kunfu/v1/macros", "GET", false),
        ("MCP 工具", $"{Site}/wp-json/kunfu/v1/mcp/tools", "GET", false),
        ("服务健康详情", $"{Site}/wp-json/kunfu/v1/health/detailed", "GET", false),
        ("成就定义", $"{Site}/wp-json/kunfu/v1/achievements/definitions", "GET", false),
        ("安卓兼容服务", "http://launcher-site.example:5179/api/health", "GET", false),
        ("预览图服务", "http://launcher-site.example:5180/", "GET", false),
        // 需要开发者令牌：未登录 401/403 属于正常。
        ("网页审批台", $"{Site}/launcher/dev-console.php", "GET", true),
    };

    /// <summary>探测全部服务；逐项独立，单项失败不影响其他显示。</summary>
    public static async Task<(List<ServiceStatusRow> rows, string serverInfo)> CheckAsync()
    {
        var tasks = new List<Task<ServiceStatusRow>>();
        foreach (var t in Targets)
            tasks.Add(ProbeAsync(t.name, t.url, t.method, t.allowAuth));
        // WhenAll returns results in the order the tasks were added, so rows follow the order of
        // Targets no matter which probe finishes first.
        var rows = new List<ServiceStatusRow>(await Task.WhenAll(tasks).ConfigureAwait(false));
        var info = await ServerInfoAsync().ConfigureAwait(false);
        return (rows, info);
    }

    private static async Task<ServiceStatusRow> ProbeAsync(string name, string url, string method, bool allowAuth)
    {
        var sw = Stopwatch.StartNew();
        try
        {
            using var req = new HttpRequestMessage(method == "HEAD" ? HttpMethod.Head : HttpMethod.Get, url);
            // ResponseHeadersRead returns as soon as the headers arrive, so the status code is
            // known without buffering the body. The response is disposed unread.
            using var resp = await Http.SendAsync(req, HttpCompletionOption.ResponseHeadersRead);
            sw.Stop();
            int code = (int)resp.StatusCode;
            string state;
            // Examples: a 200 gives 正常; a 403 on the allowAuth target gives 正常（需登录）; a 403
            // anywhere else, or a 500, gives 异常. Any exception, such as a DNS failure or a
            // timeout, gives 不可达 with the exception's type name.
            if (resp.IsSuccessStatusCode)
                state = "正常";
            else if (allowAuth && (code == 401 || code == 403))
                state = "正常（需登录）";
            else
                state = "异常";
            return new ServiceStatusRow { Name = name, Url = url, State = state, Detail = $"HTTP {code} · {sw.ElapsedMilliseconds} ms" };
        }
        catch (Exception ex)
        {
            sw.Stop();
            return new ServiceStatusRow { Name = name, Url = url, State = "不可达", Detail = $"{ex.GetType().Name} · {sw.ElapsedMilliseconds} ms" };
        }
    }

    private static async Task<string> ServerInfoAsync()
    {
        try
        {
            var json = await Http.GetStringAsync($"{Site}/wp-json/kunfu/v1/health/detailed");
            using var doc = System.Text.Json.JsonDocument.Parse(json);
            var root = doc.RootElement;
            // 各字段统一走 Ask 按路径安全读取，单个字段缺失或类型不符不影响其余段落。
            int devPending = 0;
            // devPending is read separately as an int. A missing or non-integer value leaves 0 in
            // the text rather than the "-" that Ask would produce.
            if (root.TryGetProperty("content", out var content) &&
                content.TryGetProperty("devPending", out var dp))
                dp.TryGetInt32(out devPending);
            return $"服务端 {Ask(root, "time")} · PHP {Ask(root, "php")} · WP {Ask(root, "wordpress")}\n" +
                   $"线上 {Ask(root, "launcher", "version")} / {Ask(root, "launcher", "files")} 文件 · {Ask(root, "launcher", "blobs")} 个 blob · {Ask(root, "content", "mods")} 个 MOD · " +
                   $"修复资源 {Ask(root, "content", "repairFiles")} 项 · 待审申请 {devPending} 条";
        }
        catch (Exception ex)
        {
            return "服务端详情读取失败：" + ex.Message;
        }
    }

    // 只做展示，按路径逐级读取，任一级缺失或取值时的类型不符都退化成 "-"，绝不让整方法抛出。
    private static string Ask(System.Text.Json.JsonElement root, params string[] path)
    {
        var e = root;
        foreach (var p in path)
        {
            // The walk stops at the first level that is not an object. For example, Ask(root,
            // "launcher", "version") returns "-" when "launcher" is a string or is absent.
            if (e.ValueKind != System.Text.Json.JsonValueKind.Object || !e.TryGetProperty(p, out var next)) return "-";
            e = next;
        }
        // Numbers keep their source text through GetRawText, so 1.50 stays 1.50. Strings come out
        // without quotes, and objects or arrays come out as their JSON text.
        return e.ValueKind == System.Text.Json.JsonValueKind.Number ? e.GetRawText() : e.ToString();
    }
}
