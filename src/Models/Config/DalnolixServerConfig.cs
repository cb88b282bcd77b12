/*
 * Chooses the Dalnolix server entry that an AppSettings instance points to and derives the proxy
 * address from it. Resolve falls back to a built-in story entry when the catalog is empty.
 * GetAddress and GetEffectiveProxyAddress build on Resolve. The effective address is the plain
 * proxy address unless both the proxy and Dalnolix flags are on.
 */
using System.Collections.Generic;
using RalmeMex.Models.Enum;
using RalmeMex.Models.Service;

namespace RalmeMex.Models.Config;

public static class DalnolixServerConfig
{
    public const string FallbackStoryAddress = "https://game.example";

    public static IReadOnlyList<DalnolixServerEntry> Servers => DalnolixServerCatalog.Current;

    public static bool IsEnabled(AppSettings settings)
    {
        return settings.EnableProxy && settings.EnableDalnolix;
    }

    public static DalnolixServerEntry Resolve(AppSettings settings)
    {
        var servers = Servers;
        if (servers.Count == 0)
        {
            return new DalnolixServerEntry
            {
                Id = "dalnolix-all",
                Name = "剧情 / 指令一体服",
                Address = FallbackStoryAddress,
                Mode = "story",
            };
        }

        // An explicit server id wins and is matched case-insensitively; an unknown id falls
        // through to the mode search.
        if (!string.IsNullOrWhiteSpace(settings.DalnolixServerId))
        {
            foreach (var server in servers)
            {
                if (string.Equals(server.Id, settings.DalnolixServerId, System.StringComparison.OrdinalIgnoreCase))
                {
                    return server;
                }
            }
        }

        // Any server type other than Command means story; the first entry with a matching mode is
        // used, otherwise the first entry in the list.
        var mode = settings.DalnolixServer == DalnolixServerType.Command
            ? "command"
            : "story";

        foreach (var server in servers)
        {
            if (string.Equals(server.Mode, mode, System.StringComparison.OrdinalIgnoreCase))
            {
                return server;
            }
        }

        return servers[0];
    }

    public static string GetAddress(AppSettings settings)
    {
        return Resolve(settings).Address;
    }

    public static string GetEffectiveProxyAddress(AppSettings settings)
    {
        if (!IsEnabled(settings))
        {
            return settings.ProxyAddress;
        }

        return GetAddress(settings);
    }
}
