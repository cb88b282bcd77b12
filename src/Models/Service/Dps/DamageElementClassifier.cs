/*
 * Maps one pixel's color to a damage element with fixed thresholds, tested in order.
 */
namespace RalmeMex.Models.Service.Dps;

/// <summary>
/// 伤害文字颜色 → 元素的经验分类器。
/// </summary>
public static class DamageElementClassifier
{
    /// <summary>
    /// 对单个 RGB 像素给出元素归类。
    /// </summary>
    public static DamageElement Classify(byte r, byte g, byte b)
    {
        int max = Math.Max(r, Math.Max(g, b));
        int min = Math.Min(r, Math.Min(g, b));
        int chroma = max - min;

        // 亮度/饱和度门槛：太暗或太灰的像素视为未知。
        if (max < 120 || chroma < 35)
        {
            return DamageElement.Unknown;
        }

        // Checks run in order and the first match wins, so a pixel passing several tests gets the
        // earliest one. Example: (255, 80, 40) passes here as Pyro.
        if (r > g * 1.35 && r > b * 1.25)
        {
            return DamageElement.Pyro;
        }

        if (b > r * 1.25 && b > g * 1.15)
        {
            // Within blue-dominant pixels, stronger green separates the two: (60, 180, 230) has g
            // 180 > 69, so it is Cryo.
            return g > r * 1.15 ? DamageElement.Cryo : DamageElement.Hydro;
        }

        if (g > r * 1.25 && g > b * 1.1)
        {
            return DamageElement.Dendro;
        }

        if (r > g * 1.15 && b > g * 1.15)
        {
            return DamageElement.Electro;
        }

        if (r > 150 && g > 120 && b < 100)
        {
            return DamageElement.Geo;
        }

        if (g > r * 1.1 && b > r * 1.1)
        {
            return DamageElement.Anemo;
        }

        // Bright, saturated colors matching no rule, such as pure orange-yellow with high blue,
        // fall back to Unknown.
        return DamageElement.Unknown;
    }
}
