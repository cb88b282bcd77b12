/*
 * Pairs a server region with a version string for an installed game.
 */
using RalmeMex.Models.Enum;

namespace RalmeMex.Models;

internal sealed record InstalledGameInfo(ServerRegionType Region, string Version);
