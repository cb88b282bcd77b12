namespace RalmeMex.Models.Config;

/// <summary>Dalnolix 私服列表中的一项。</summary>
public sealed class DalnolixServerEntry
{
    public string Id { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    public string Address { get; set; } = string.Empty;

    /// <summary>"story" 或 "command"。</summary>
    public string Mode { get; set; } = "story";
}
