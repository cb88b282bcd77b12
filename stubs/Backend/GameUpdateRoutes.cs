// Stand-in for the download API's patch endpoint: a patch between two version folders of data.Root/game.
using System.IO.Compression;
using System.Text;

namespace RalmeMex.Backend;

public static partial class StandInServer
{
    /// <summary>
    /// The incremental patch between two game versions of data/game/&lt;region&gt;/&lt;tag&gt;/ (the
    /// folders the game download routes serve): files/ holds each file of the target version that is
    /// new or differs from the source version, deleted.txt lists the source's files the target lacks.
    /// Voice files count only for the languages asked for. The zip is written to
    /// data/patch-store/&lt;region&gt;/&lt;id&gt;.zip, which the download route serves.
    /// </summary>
    private static void MapGameUpdate(WebApplication app, DataFolder data)
    {
        app.MapGet("/{region}/patch", (string region, string? from, string? to, string? voice) =>
        {
            region = Path.GetFileName(region);
            var source = data.PathOf("game", region, Path.GetFileName(from ?? ""));
            var target = data.PathOf("game", region, Path.GetFileName(to ?? ""));
            if (string.IsNullOrWhiteSpace(from) || string.IsNullOrWhiteSpace(to) || from == to
                || !Directory.Exists(source) || !Directory.Exists(target))
                return Results.Json(new { retcode = -1, message = "no patch from this version" });

            var languages = (voice ?? "").Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
                .Select(v => v.ToLowerInvariant()).Order().ToList();
            bool Wanted(string relative) => GameCategoryOf(relative) is var category
                && (category == "game" || languages.Any(category.StartsWith));
            var id = Md5Hex(Encoding.UTF8.GetBytes($"{region}|{from}|{to}|{string.Join(',', languages)}"))[..16];
            var zipPath = data.PathOf("patch-store", region, id + ".zip");
            Directory.CreateDirectory(Path.GetDirectoryName(zipPath)!);
            File.Delete(zipPath);
            using (var zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
            {
                var sourceFiles = RelativeFiles(source);
                var targetFiles = RelativeFiles(target);
                foreach (var relative in targetFiles.Where(Wanted))
                {
                    var old = Path.Combine(source, relative);
                    var now = Path.Combine(target, relative);
                    if (File.Exists(old) && File.ReadAllBytes(old).AsSpan().SequenceEqual(File.ReadAllBytes(now))) continue;
                    zip.CreateEntryFromFile(now, "files/" + relative);
                }
                var deleted = sourceFiles.Except(targetFiles).Where(Wanted).ToList();
                if (deleted.Count > 0)
                {
                    using var writer = new StreamWriter(zip.CreateEntry("deleted.txt").Open());
                    writer.Write(string.Join('\n', deleted));
                }
            }
            var size = new FileInfo(zipPath).Length;
            var url = $"https://{GameDownloadHost}/{region}/patch/{id}";
            return Results.Json(new { retcode = 0, message = "OK", data = new { id, source = from, target = to, size, url } });
        }).RequireHost(GameDownloadHost);

        app.MapGet("/{region}/patch/{id}", (string region, string id) =>
        {
            var file = data.PathOf("patch-store", Path.GetFileName(region), Path.GetFileName(id) + ".zip");
            return File.Exists(file) ? Results.File(file, "application/zip") : Results.NotFound();
        }).RequireHost(GameDownloadHost);
    }

    private static List<string> RelativeFiles(string root) =>
        Directory.GetFiles(root, "*", SearchOption.AllDirectories)
            .Select(f => Path.GetRelativePath(root, f).Replace('\\', '/')).ToList();
}
