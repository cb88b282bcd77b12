/*
 * Maps a JSON server-metadata reply: an "ok" flag and an optional "server" object whose
 * "gameversion" string is read.
 */
using System.Text.Json.Serialization;

namespace RalmeMex.Models;

public sealed class DalnolixServerMetadataResponse
{
    [JsonPropertyName("ok")]
    public bool Ok { get; set; }

    [JsonPropertyName("server")]
    public DalnolixServerMetadata? Server { get; set; }
}

public sealed class DalnolixServerMetadata
{
    [JsonPropertyName("gameversion")]
    public string? GameVersion { get; set; }
}
