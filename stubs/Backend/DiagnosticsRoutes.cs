// Stand-in for the repair host (repair-host.example): the repair manifest and its files from data.Root/repair.
namespace RalmeMex.Backend;

public static partial class StandInServer
{
    /// <summary>
    /// The repair host: the manifest (repair/files.json: path, url, size, sha256, target per file) and
    /// the files it links to (repair/files/...), both read from the data folder.
    /// </summary>
    private static void MapDiagnostics(WebApplication app, DataFolder data)
    {
        app.MapGet("/launcher/repair/files.json", () =>
        {
            var manifest = data.PathOf("repair", "files.json");
            return File.Exists(manifest) ? Results.File(manifest, "application/json") : Results.NotFound();
        }).RequireHost("repair-host.example");

        app.MapGet("/launcher/repair/files/{**path}", (string path) =>
        {
            var root = Path.GetFullPath(data.PathOf("repair", "files")) + Path.DirectorySeparatorChar;
            var file = Path.GetFullPath(Path.Combine(root, path));
            return file.StartsWith(root, StringComparison.Ordinal) && File.Exists(file)
                ? Results.File(file, "application/octet-stream")
                : Results.NotFound();
        }).RequireHost("repair-host.example");
    }
}
