// Stand-in for the launcher's own servers: update manifests and packages, beta, changelog, achievements,
// developer API, avatars and health, answered from folders under data.Root.
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace RalmeMex.Backend;

public static partial class StandInServer
{
    /// <summary>
    /// Launcher self-update, beta channel, changelog, achievements, developer extras, avatars and
    /// the health summary. Data: updates/ (manifest.json, manifest.json.sig, manifest-beta.json,
    /// packages/...), changelog/changelog.json, beta/applications.json (token -> application),
    /// beta/manifest.json(.sig), kunfu/achievements.json, kunfu/mcp-tools.json, dev/developers.json
    /// (token -> {status, isAdmin, reason}), vault/&lt;sha256 of token&gt;.json, plugin/signing.pem,
    /// avatars/&lt;id&gt;.png.
    /// </summary>
    private static void MapLauncherUpdate(WebApplication app, DataFolder data)
    {
        var gate = new object();
        const string kunfu = "/wp-json/kunfu/v1/";
        const string beta = "/wp-json/launcher/v1/";

        // Update files: every path on updates.example, and the ones the status page probes on the site.
        app.MapMethods("/launcher/{**path}", ["GET", "HEAD"], (string path) => FileUnder(data, "updates", path))
            .RequireHost("updates.example");
        foreach (var name in new[] { "manifest.json", "manifest.json.sig", "manifest-beta.json" })
            app.MapMethods("/launcher/" + name, ["GET", "HEAD"], () => FileUnder(data, "updates", name))
                .RequireHost("launcher-site.example");
        app.MapMethods("/launcher/packages/{file}", ["GET", "HEAD"], (string file) => FileUnder(data, "updates", "packages/" + file))
            .RequireHost("launcher-site.example");
        app.MapGet("/launcher/changelog.json", () => FileUnder(data, "changelog", "changelog.json"))
            .RequireHost("changelog-mirror.example");
        app.MapGet(kunfu + "achievements/definitions", () => FileUnder(data, "kunfu", "achievements.json"))
            .RequireHost("launcher-site.example");
        app.MapGet("/wp-json/seltenor/v1/avatar", (int id) => FileUnder(data, "avatars", $"{id}.png"))
            .RequireHost("forum.example");

        // Beta channel: one application per forum token.
        app.MapPost(beta + "beta/status", async (HttpRequest request) =>
        {
            var token = (await BodyAsync(request))["token"]?.GetValue<string>();
            if (string.IsNullOrEmpty(token)) return Reply(new JsonObject { ["ok"] = false }, 401);
            var record = Load("beta", "applications.json")[token]?.DeepClone().AsObject() ?? new JsonObject { ["status"] = "none" };
            record["ok"] = true;
            return Reply(record);
        }).RequireHost("forum.example");
        app.MapPost(beta + "beta/apply", async (HttpRequest request) =>
        {
            var body = await BodyAsync(request);
            var token = body["token"]?.GetValue<string>();
            if (string.IsNullOrEmpty(token)) return Reply(new JsonObject { ["ok"] = false, ["message"] = "请先登录论坛账号。" }, 401);
            lock (gate)
            {
                var all = Load("beta", "applications.json");
                var status = all[token]?["status"]?.GetValue<string>();
                if (status is "pending" or "approved")
                    return Reply(new JsonObject { ["ok"] = false, ["message"] = "已有申请，无需重复提交。" });
                all[token] = new JsonObject { ["status"] = "pending", ["title"] = body["title"]?.DeepClone(), ["reason"] = body["reason"]?.DeepClone() };
                WriteJson(data, all, "beta", "applications.json");
            }
            return Reply(new JsonObject { ["ok"] = true, ["message"] = "申请已提交，等待审核。" });
        }).RequireHost("forum.example");
        app.MapPost(beta + "update/beta", async (HttpRequest request) =>
        {
            var token = (await BodyAsync(request))["token"]?.GetValue<string>() ?? "";
            var approved = Load("beta", "applications.json")[token]?["status"]?.GetValue<string>() == "approved";
            var manifest = data.PathOf("beta", "manifest.json");
            if (!approved || !File.Exists(manifest) || !File.Exists(manifest + ".sig"))
                return Reply(new JsonObject { ["ok"] = false });
            return Reply(new JsonObject
            {
                ["ok"] = true,
                ["manifest_b64"] = Convert.ToBase64String(File.ReadAllBytes(manifest)),
                ["sig"] = File.ReadAllText(manifest + ".sig").Trim()
            });
        }).RequireHost("forum.example");

        // Developer certification.
        app.MapGet(kunfu + "dev/status", (string? token) =>
        {
            if (string.IsNullOrEmpty(token)) return Reply(new JsonObject { ["message"] = "未登录" }, 401);
            var me = Load("dev", "developers.json")[token];
            return Reply(new JsonObject { ["status"] = me?["status"]?.DeepClone() ?? "none", ["isAdmin"] = me?["isAdmin"]?.GetValue<bool>() == true });
        }).RequireHost("launcher-site.example");
        app.MapPost(kunfu + "dev/apply", async (HttpRequest request) =>
        {
            var body = await BodyAsync(request);
            var token = body["token"]?.GetValue<string>();
            if (string.IsNullOrEmpty(token)) return Reply(new JsonObject { ["message"] = "未登录" }, 401);
            lock (gate)
            {
                var all = Load("dev", "developers.json");
                var me = all[token]?.DeepClone().AsObject() ?? new JsonObject();
                if (me["status"]?.GetValue<string>() == "approved")
                    return Reply(new JsonObject { ["message"] = "已经是认证开发者。" });
                me["status"] = "pending";
                me["reason"] = body["reason"]?.DeepClone();
                all[token] = me;
                WriteJson(data, all, "dev", "developers.json");
            }
            return Reply(new JsonObject { ["message"] = "申请已提交，等待管理员审批。" });
        }).RequireHost("launcher-site.example");
        app.MapGet(kunfu + "dev/admin", (string? token) =>
        {
            var all = Load("dev", "developers.json");
            if (string.IsNullOrEmpty(token) || all[token]?["isAdmin"]?.GetValue<bool>() != true)
                return Reply(new JsonObject { ["message"] = "无权限" }, 403);
            var pending = new JsonArray();
            foreach (var (_, dev) in all)
                if (dev?["status"]?.GetValue<string>() == "pending")
                    pending.Add(new JsonObject { ["reason"] = dev["reason"]?.DeepClone() });
            return Reply(new JsonObject { ["pending"] = pending });
        }).RequireHost("launcher-site.example");

        // Credential vault: one file per token.
        app.MapPost(kunfu + "vault/{action}", async (string action, HttpRequest request) =>
        {
            var body = await BodyAsync(request);
            var token = body["token"]?.GetValue<string>();
            if (string.IsNullOrEmpty(token)) return Reply(new JsonObject { ["message"] = "未登录" }, 401);
            var key = body["key"]?.GetValue<string>() ?? "";
            var file = VaultFile(token);
            lock (gate)
            {
                var vault = Load("vault", file);
                switch (action)
                {
                    case "keys":
                        return Reply(new JsonObject { ["keys"] = new JsonArray(vault.Select(p => (JsonNode)new JsonObject { ["key"] = p.Key }).ToArray()) });
                    case "put" when key.Length > 0:
                        vault[key] = body["value"]?.DeepClone() ?? "";
                        WriteJson(data, vault, "vault", file);
                        return Reply(new JsonObject { ["message"] = "已保存。" });
                    case "delete" when key.Length > 0:
                        var removed = vault.Remove(key);
                        WriteJson(data, vault, "vault", file);
                        return Reply(new JsonObject { ["message"] = removed ? "已删除。" : "没有这条凭证。" });
                    case "put" or "delete":
                        return Reply(new JsonObject { ["message"] = "键不能为空。" });
                    default:
                        return Results.NotFound();
                }
            }
        }).RequireHost("launcher-site.example");
        app.MapGet(kunfu + "vault/get", (string? token, string? key) =>
        {
            if (string.IsNullOrEmpty(token)) return Reply(new JsonObject { ["message"] = "未登录" }, 401);
            var value = Load("vault", VaultFile(token))[key ?? ""];
            return Reply(new JsonObject { ["found"] = value is not null, ["value"] = value?.DeepClone() });
        }).RequireHost("launcher-site.example");

        // MCP tools and the plugin signature check.
        app.MapGet(kunfu + "mcp/tools", () => FileUnder(data, "kunfu", "mcp-tools.json")).RequireHost("launcher-site.example");
        app.MapPost(kunfu + "mcp/call", async (HttpRequest request) =>
        {
            var tool = (await BodyAsync(request))["tool"]?.GetValue<string>();
            if (tool != "get_launcher_version") return Reply(new JsonObject { ["message"] = "未知工具" }, 404);
            var manifest = Load("updates", "manifest.json");
            return Reply(new JsonObject { ["result"] = new JsonObject { ["version"] = manifest["version"]?.DeepClone() } });
        }).RequireHost("launcher-site.example");
        app.MapPost(kunfu + "plugin/verify", async (HttpRequest request) =>
        {
            var body = await BodyAsync(request);
            bool valid;
            try
            {
                using var rsa = RSA.Create();
                rsa.ImportFromPem(File.ReadAllText(data.PathOf("plugin", "signing.pem")));
                valid = rsa.VerifyData(Convert.FromHexString(body["hash"]!.GetValue<string>()),
                    Convert.FromBase64String(body["signature"]!.GetValue<string>()), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }
            catch (Exception)
            {
                valid = false;
            }
            return Reply(new JsonObject { ["valid"] = valid });
        }).RequireHost("launcher-site.example");

        app.MapGet(kunfu + "health/detailed", () =>
        {
            var updates = data.PathOf("updates");
            var pending = Load("dev", "developers.json").Count(p => p.Value?["status"]?.GetValue<string>() == "pending");
            return Reply(new JsonObject
            {
                ["time"] = DateTimeOffset.UtcNow.ToString("O"),
                ["launcher"] = new JsonObject
                {
                    ["version"] = Load("updates", "manifest.json")["version"]?.DeepClone(),
                    ["files"] = Directory.Exists(updates) ? Directory.GetFiles(updates, "*", SearchOption.AllDirectories).Length : 0
                },
                ["content"] = new JsonObject { ["devPending"] = pending }
            });
        }).RequireHost("launcher-site.example");

        JsonObject Load(string folder, string file)
        {
            try { return ReadJson(data, folder, file)?.AsObject() ?? []; }
            catch (Exception) { return []; }
        }

        static string VaultFile(string token) => Convert.ToHexStringLower(SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(token))) + ".json";

        static async Task<JsonObject> BodyAsync(HttpRequest request)
        {
            try { return (await JsonNode.ParseAsync(request.Body))?.AsObject() ?? []; }
            catch (Exception) { return []; }
        }

        static IResult Reply(JsonObject body, int status = 200) =>
            Results.Text(body.ToJsonString(), "application/json", statusCode: status);
    }
}
