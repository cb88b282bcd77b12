namespace RalmeMex.Models.Enum;

/// <summary>
/// The private server mode: story (the default) or command.
/// </summary>
public enum DalnolixServerType
{
    Story,
    Command,
}
