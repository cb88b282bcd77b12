/*
 * Element categories assigned to damage text colors; Unknown covers unclassified pixels.
 */
namespace RalmeMex.Models.Service.Dps;

/// <summary>
/// 伤害元素（颜色分类）。
/// </summary>
public enum DamageElement
{
    Unknown,
    Pyro,
    Hydro,
    Cryo,
    Dendro,
    Electro,
    Anemo,
    Geo,
    Physical
}
