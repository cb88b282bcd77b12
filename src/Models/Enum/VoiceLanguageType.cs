namespace RalmeMex.Models.Enum;

/// <summary>
/// The voice packs installed beside the game.
/// </summary>
[System.Flags]
public enum VoiceLanguageType
{
    None = 0,
    Chinese = 1,
    English = 2,
    Japanese = 4,
    Korean = 8,
}
