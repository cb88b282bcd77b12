// Stand-in for the repair host (repair-host.example): the repair manifest (also on launcher-site.example) and its
// files from data.Root/repair.
namespace RalmeMex.Backend;

public static partial class StandInServer
{
    /// <summary>
    /// The repair host: the manifest (repair/files.json: path, url, size, sha256, target per file) and
    /// the files it links to (repair/files/...), both read from the data folder; the manifest is on the
    /// site too, where the status page probes it.
    /// </summary>
    private static void MapDiagnostics(WebApplication app, DataFolder data)
    {
        app.MapGet("/launcher/repair/files.json", () => FileUnder(data, "repair", "files.json"))
            .RequireHost("repair-host.example", "launcher-site.example");
        app.MapGet("/launcher/repair/files/{**path}", (string path) => FileUnder(data, "repair/files", path))
            .RequireHost("repair-host.example");
    }
}
