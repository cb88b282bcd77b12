// Stand-in for the launcher content (forum.example) and the private servers (game.example and each
// server's metadata), answered from data.Root/launcher and data.Root/dalnolix.
namespace RalmeMex.Backend;

public static partial class StandInServer
{
    /// <summary>
    /// Launcher content (forum.example) and the Dalnolix private servers: the server list at
    /// game.example, and each server's metadata on its own host.
    /// Data: launcher/content.json, dalnolix/servers.json, dalnolix/&lt;host&gt;/gameversion.txt.
    /// </summary>
    private static void MapHome(WebApplication app, DataFolder data)
    {
        app.MapGet("/wp-json/launcher/v1/content", () => FileUnder(data, "launcher", "content.json"))
            .RequireHost("forum.example");
        app.MapGet("/api/servers", () => FileUnder(data, "dalnolix", "servers.json"))
            .RequireHost("game.example");
        app.MapGet("/api/metadata", (HttpContext context) =>
        {
            var file = data.PathOf("dalnolix", context.Request.Host.Host, "gameversion.txt");
            return File.Exists(file)
                ? Results.Json(new { ok = true, server = new { gameversion = File.ReadAllText(file).Trim() } })
                : Results.Json(new { ok = false }, statusCode: 503);
        });
    }
}
