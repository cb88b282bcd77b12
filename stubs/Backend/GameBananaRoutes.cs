// Stand-in for the GameBanana API (gamebanana.com/apiv11) and its file downloads, answered from
// data.Root/gamebanana: records/<id>.json holds one submission in the API's record shape (any
// section; _sModelName names it), files/<fileId> the bytes behind a file's download URL.
using System.Text.Json.Nodes;

namespace RalmeMex.Backend;

public static partial class StandInServer
{
    private static void MapGameBanana(WebApplication app, DataFolder data)
    {
        string[] hosts = ["gamebanana.com", "*.gamebanana.com"];

        // The records of one category (the record's root, super or own category id), sorted and paged.
        app.MapGet("/apiv11/Mod/Index", (HttpRequest request) =>
        {
            var category = GbQuery(request, "_aFilters[Generic_Category]");
            var mods = GbRecords(data).Where(r => new[] { "_aRootCategory", "_aSuperCategory", "_aCategory" }
                .Any(k => GbLong(r[k]?["_idRow"]) == category));
            var sortKey = request.Query["_sSort"].ToString() switch
            {
                "Generic_Newest" => "_tsDateAdded",
                "Generic_LatestModified" => "_tsDateModified",
                "Generic_MostLiked" => "_nLikeCount",
                _ => "_nDownloadCount"
            };
            return GbPage(mods.OrderByDescending(r => GbLong(r[sortKey])), request, (int)GbQuery(request, "_nPerpage", 15));
        }).RequireHost(hosts);

        // Search: the records of the game whose name holds the words, 15 a page.
        app.MapGet("/apiv11/Util/Search/Results", (HttpRequest request) =>
        {
            var words = request.Query["_sSearchString"].ToString().Trim();
            var game = GbQuery(request, "_idGameRow");
            var hits = GbRecords(data).Where(r => GbLong(r["_aGame"]?["_idRow"]) == game
                && GbText(r["_sName"]).Contains(words, StringComparison.OrdinalIgnoreCase));
            return GbPage(hits.OrderByDescending(r => GbLong(r["_nDownloadCount"])), request, 15);
        }).RequireHost(hosts);

        app.MapGet("/apiv11/Mod/{id:long}/ProfilePage", (long id) =>
            GbRecords(data).FirstOrDefault(r => GbModel(r) == "Mod" && GbLong(r["_idRow"]) == id) is { } record
                ? Results.Text(record.ToJsonString(), "application/json")
                : Results.Json(new { _sErrorCode = "NOT_FOUND", _sErrorMessage = "Mod " + id + " not found" }, statusCode: 404));

        // A file's bytes; a Range request is answered with 206 and the rest of the file.
        app.MapGet("/dl/{id:long}", (long id) =>
        {
            var path = data.PathOf("gamebanana", "files", id.ToString());
            return File.Exists(path) ? Results.File(path, "application/octet-stream", enableRangeProcessing: true) : Results.NotFound();
        }).RequireHost(hosts);
    }

    private static IEnumerable<JsonNode> GbRecords(DataFolder data)
    {
        var dir = data.PathOf("gamebanana", "records");
        if (!Directory.Exists(dir)) yield break;
        foreach (var file in Directory.EnumerateFiles(dir, "*.json").Order(StringComparer.Ordinal))
            if (JsonNode.Parse(File.ReadAllText(file)) is { } node) yield return node;
    }

    private static IResult GbPage(IEnumerable<JsonNode> records, HttpRequest request, int perPage)
    {
        var all = records.ToList();
        var page = Math.Max(1, (int)GbQuery(request, "_nPage", 1));
        var shown = all.Skip((page - 1) * perPage).Take(perPage).Select(r => r.DeepClone()).ToArray();
        var body = new JsonObject
        {
            ["_aMetadata"] = new JsonObject
            {
                ["_nRecordCount"] = all.Count,
                ["_nPerpage"] = perPage,
                ["_bIsComplete"] = page * perPage >= all.Count
            },
            ["_aRecords"] = new JsonArray(shown)
        };
        return Results.Text(body.ToJsonString(), "application/json");
    }

    private static string GbModel(JsonNode record) => GbText(record["_sModelName"]);

    private static string GbText(JsonNode? node) => node is JsonValue v && v.TryGetValue<string>(out var s) ? s : string.Empty;

    private static long GbLong(JsonNode? node) =>
        node is JsonValue v && (v.TryGetValue<long>(out var n) || (v.TryGetValue<string>(out var s) && long.TryParse(s, out n))) ? n : 0;

    private static long GbQuery(HttpRequest request, string key, long fallback = 0) =>
        long.TryParse(request.Query[key].ToString(), out var n) ? n : fallback;
}
