namespace RalmeMex.Models.Enum;

/// <summary>
/// The game's server region: CN is the YuanShen_Data client, OS the GenshinImpact_Data client.
/// </summary>
public enum ServerRegionType
{
    CN,
    OS,
}
