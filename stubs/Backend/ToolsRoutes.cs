// Stand-in for BetterGI's release API (api.github.com) and downloads (github.com) from data.Root/bettergi.
using System.Text.Json;

namespace RalmeMex.Backend;

public static partial class StandInServer
{
    /// <summary>
    /// BetterGI's releases: the newest folder under data/bettergi/&lt;tag&gt;/ is the latest release,
    /// each file in it an asset (notes.md, if present, is the release body).
    /// </summary>
    private static void MapTools(WebApplication app, DataFolder data)
    {
        const string repo = "/repos/babalae/better-genshin-impact";
        app.MapGet(repo + "/releases/latest", () =>
        {
            var root = data.PathOf("bettergi");
            var latest = Directory.Exists(root)
                ? Directory.GetDirectories(root).OrderByDescending(d => Version.TryParse(Path.GetFileName(d), out var v) ? v : new Version()).FirstOrDefault()
                : null;
            if (latest is null) return Results.NotFound();
            var tag = Path.GetFileName(latest);
            var notes = Path.Combine(latest, "notes.md");
            var assets = Directory.GetFiles(latest).Where(f => f != notes).Select(f => new
            {
                name = Path.GetFileName(f),
                size = new FileInfo(f).Length,
                browser_download_url = $"https://github.com/babalae/better-genshin-impact/releases/download/{tag}/{Path.GetFileName(f)}",
            });
            return Results.Json(new { tag_name = tag, body = File.Exists(notes) ? File.ReadAllText(notes) : "", assets });
        }).RequireHost("api.github.com");
        app.MapGet("/babalae/better-genshin-impact/releases/download/{tag}/{name}", (string tag, string name) =>
        {
            var file = data.PathOf("bettergi", Path.GetFileName(tag), Path.GetFileName(name));
            return File.Exists(file) ? Results.File(file, "application/octet-stream") : Results.NotFound();
        }).RequireHost("github.com");
    }
}
