// Stand-in for the launcher's media host (music-cdn.example): the online background-music track from data.Root/music.
namespace RalmeMex.Backend;

public static partial class StandInServer
{
    /// <summary>The media host: each file under launcher/media/ (bgm.mp3 for the music controls). Data: music/&lt;file&gt;.</summary>
    private static void MapMedia(WebApplication app, DataFolder data)
    {
        app.MapGet("/launcher/media/{file}", (string file) => FileUnder(data, "music", file))
            .RequireHost("music-cdn.example");
    }
}
