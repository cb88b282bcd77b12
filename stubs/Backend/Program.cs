// Stand-in backend for the servers the launcher talks to (forum.example, launcher-site.example, ...).
// It serves HTTPS with a certificate made at start, and a CONNECT proxy on loopback pipes every
// tunnel to it, so HTTPS_PROXY=http://127.0.0.1:PORT points the program's clients here. Plain
// http:// requests sent to the proxy go to the same routes over HTTP. Routes match by Host and
// path, and each does its work from the data folder the caller gives.
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.StaticFiles;

namespace RalmeMex.Backend;

public static partial class StandInServer
{
    public static async Task Main(string[] args)
    {
        var data = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "backend-data");
        await using var server = await StartAsync(data);
        Console.WriteLine($"proxy http://127.0.0.1:{server.ProxyPort}  data {data}");
        await Task.Delay(Timeout.Infinite);
    }

    public static async Task<RunningServer> StartAsync(string dataDir)
    {
        Directory.CreateDirectory(dataDir);
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        using var cert = MakeCertificate();
        var pfx = X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
        builder.WebHost.ConfigureKestrel(k =>
        {
            k.Listen(IPAddress.Loopback, 0);
            k.Listen(IPAddress.Loopback, 0, o => o.UseHttps(pfx));
        });
        var app = builder.Build();
        var data = new DataFolder(dataDir);
        MapRoutes(app, data);
        await app.StartAsync();

        var ports = app.Urls.Select(u => new Uri(u)).ToList();
        int httpPort = ports.First(u => u.Scheme == "http").Port;
        int httpsPort = ports.First(u => u.Scheme == "https").Port;
        var proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        var stop = new CancellationTokenSource();
        _ = AcceptLoopAsync(proxy, httpPort, httpsPort, stop.Token);
        return new RunningServer(app, proxy, stop, ((IPEndPoint)proxy.LocalEndpoint).Port, data);
    }

    /// <summary>Every area adds its routes here, one Map call each.</summary>
    private static void MapRoutes(WebApplication app, DataFolder data)
    {
        app.MapGet("/__alive", () => "ok");
        MapTools(app, data);
        MapAuth(app, data);
        MapHome(app, data);
        MapMarket(app, data);
        MapGameBanana(app, data);
        MapGameDownload(app, data);
        MapGameUpdate(app, data);
        MapLauncherUpdate(app, data);
        MapDiagnostics(app, data);
        MapMedia(app, data);
    }

    private static readonly FileExtensionContentTypeProvider ContentTypes = new();

    /// <summary>
    /// The file at <paramref name="relative"/> under data.Root/<paramref name="folder"/>, typed by its
    /// extension; 404 when it is absent or the path leads outside that folder.
    /// </summary>
    private static IResult FileUnder(DataFolder data, string folder, string relative)
    {
        var root = Path.GetFullPath(data.PathOf(folder)) + Path.DirectorySeparatorChar;
        var full = Path.GetFullPath(Path.Combine(root, relative));
        if (!full.StartsWith(root, StringComparison.Ordinal) || !File.Exists(full)) return Results.NotFound();
        return Results.File(full, ContentTypes.TryGetContentType(full, out var type) ? type : "application/octet-stream");
    }

    /// <summary>The JSON in the file at data.Root/<paramref name="parts"/>, or null when there is no such file.</summary>
    private static JsonNode? ReadJson(DataFolder data, params string[] parts)
    {
        var path = data.PathOf(parts);
        return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) : null;
    }

    /// <summary>Writes the node to the file at data.Root/<paramref name="parts"/>, making its folder.</summary>
    private static void WriteJson(DataFolder data, JsonNode node, params string[] parts)
    {
        var path = data.PathOf(parts);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, node.ToJsonString());
    }

    private static X509Certificate2 MakeCertificate()
    {
        using var rsa = RSA.Create(2048);
        var request = new CertificateRequest("CN=stand-in backend", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
    }

    private static async Task AcceptLoopAsync(TcpListener proxy, int httpPort, int httpsPort, CancellationToken ct)
    {
        while (!ct.IsCancellationRequested)
        {
            TcpClient client;
            try { client = await proxy.AcceptTcpClientAsync(ct); }
            catch { return; }
            _ = Task.Run(() => TunnelAsync(client, httpPort, httpsPort), ct);
        }
    }

    /// <summary>CONNECT opens a tunnel to the HTTPS listener; any other request is passed to the HTTP one.</summary>
    private static async Task TunnelAsync(TcpClient client, int httpPort, int httpsPort)
    {
        using (client)
        {
            var stream = client.GetStream();
            var head = new MemoryStream();
            var one = new byte[1];
            // Read the request head byte by byte up to the blank line, so nothing past it is consumed.
            while (!EndsWithBlankLine(head))
            {
                if (await stream.ReadAsync(one) == 0) return;
                head.WriteByte(one[0]);
            }

            var text = Encoding.ASCII.GetString(head.ToArray());
            bool connect = text.StartsWith("CONNECT ", StringComparison.OrdinalIgnoreCase);
            using var upstream = new TcpClient();
            await upstream.ConnectAsync(IPAddress.Loopback, connect ? httpsPort : httpPort);
            var up = upstream.GetStream();
            if (connect)
                await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n"));
            else
                await up.WriteAsync(head.ToArray());

            var a = stream.CopyToAsync(up);
            var b = up.CopyToAsync(stream);
            await Task.WhenAny(a, b);
        }
    }

    private static bool EndsWithBlankLine(MemoryStream s)
    {
        if (s.Length < 4) return false;
        var b = s.GetBuffer();
        long n = s.Length;
        return b[n - 4] == '\r' && b[n - 3] == '\n' && b[n - 2] == '\r' && b[n - 1] == '\n';
    }
}

/// <summary>The started stand-in: its proxy port and data folder.</summary>
public sealed class RunningServer(WebApplication app, TcpListener proxy, CancellationTokenSource stop, int proxyPort, DataFolder data)
    : IAsyncDisposable
{
    public int ProxyPort { get; } = proxyPort;

    public DataFolder Data { get; } = data;

    public async ValueTask DisposeAsync()
    {
        stop.Cancel();
        proxy.Stop();
        await app.StopAsync();
        await app.DisposeAsync();
    }
}

/// <summary>The folder the routes answer from.</summary>
public sealed class DataFolder(string root)
{
    public string Root { get; } = root;

    public string PathOf(params string[] parts) => Path.Combine([Root, .. parts]);
}
