using System.Runtime.CompilerServices;
using RalmeMex.Backend;
using Xunit;

// Services keep static state and write under %LocalAppData%: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalmeMex.Tests;

/// <summary>
/// Points HOME (and so %LocalAppData%) and TEMP at a fresh folder before any test touches a service,
/// and starts the stand-in backend with the proxy variables pointing at it.
/// </summary>
internal static class TestEnvironment
{
    public static string Home { get; private set; } = string.Empty;

    public static RunningServer Backend { get; private set; } = null!;

    [ModuleInitializer]
    internal static void Init()
    {
        Home = Path.Combine(Path.GetTempPath(), "ralmemex-tests-" + Guid.NewGuid().ToString("N"));
        // GetFolderPath(LocalApplicationData) answers "" until ~/.local/share exists.
        Directory.CreateDirectory(Path.Combine(Home, ".local", "share"));
        Environment.SetEnvironmentVariable("HOME", Home);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        Environment.SetEnvironmentVariable("TEMP", Home);
        Environment.SetEnvironmentVariable("TMPDIR", Home);

        Backend = StandInServer.StartAsync(Path.Combine(Home, "backend-data")).GetAwaiter().GetResult();
        var proxy = $"http://127.0.0.1:{Backend.ProxyPort}";
        Environment.SetEnvironmentVariable("HTTPS_PROXY", proxy);
        Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
        Environment.SetEnvironmentVariable("NO_PROXY", null);
    }

    /// <summary>A new empty folder under the test home.</summary>
    public static string NewFolder()
    {
        var path = Path.Combine(Home, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }
}
