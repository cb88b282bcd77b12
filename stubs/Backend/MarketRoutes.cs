// Stand-in for the launcher site's market files (market.json, packages, previews) and the forum's
// 18+ status and MOD submission endpoints, answered from data.Root/market and data.Root/adult.
using System.Text.Json;

namespace RalmeMex.Backend;

public static partial class StandInServer
{
    private static void MapMarket(WebApplication app, DataFolder data)
    {
        // market.json and every file it points to live under data.Root/market.
        app.MapGet("/launcher/market.json", () => FileUnder(data, "market", "market.json"))
            .RequireHost("launcher-site.example");
        app.MapGet("/launcher/market/{**path}", (string path) => FileUnder(data, "market", path))
            .RequireHost("launcher-site.example");

        // adult/status.json maps a forum user id to "approved" / "pending"; others have submitted nothing.
        app.MapPost("/wp-json/launcher/v1/adult/status", async (HttpRequest request) =>
        {
            using var body = await JsonDocument.ParseAsync(request.Body);
            var token = body.RootElement.TryGetProperty("token", out var t) ? t.GetString() : null;
            if (MarketTokenUser(data, token) is not { } user) return Results.Json(new { state = "none", message = "登录已失效" }, statusCode: 401);
            return Results.Json(new { state = ReadJson(data, "adult", "status.json")?[user]?.GetValue<string>() ?? "none" });
        }).RequireHost("forum.example");

        // A MOD submission is stored under market/submissions/<id>/ for review.
        app.MapPost("/wp-json/launcher/v1/market/submit", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            var fields = new[] { "token", "name", "summary", "author", "tags" }.ToDictionary(k => k, k => form[k].ToString());
            var missing = new[] { "token", "name", "summary", "author" }.Where(k => fields[k].Length == 0)
                .Concat(new[] { "zip", "preview" }.Where(k => form.Files[k] is null)).ToList();
            if (missing.Count > 0)
                return Results.Json(new { ok = false, message = "缺少字段：" + string.Join(", ", missing) }, statusCode: 400);
            if (MarketTokenUser(data, fields["token"]) is null)
                return Results.Json(new { ok = false, message = "登录已失效，请重新登录。" }, statusCode: 401);

            var dir = data.PathOf("market", "submissions", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            await File.WriteAllTextAsync(Path.Combine(dir, "fields.json"), JsonSerializer.Serialize(fields));
            foreach (var part in new[] { "zip", "preview" })
            {
                var file = form.Files[part]!;
                await using var output = File.Create(Path.Combine(dir, part + "-" + Path.GetFileName(file.FileName)));
                await file.CopyToAsync(output);
            }
            return Results.Json(new { ok = true, message = "已提交，等待管理员审核。" });
        }).RequireHost("forum.example");
    }

    /// <summary>The forum user id a session token belongs to (forum/tokens.json, kept by the sign-in routes).</summary>
    private static string? MarketTokenUser(DataFolder data, string? token) =>
        string.IsNullOrEmpty(token) ? null : ReadJson(data, "forum", "tokens.json")?[token]?.ToString();
}
