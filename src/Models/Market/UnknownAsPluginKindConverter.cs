using System.Text.Json;
using System.Text.Json.Serialization;

namespace RalmeMex.Models.Market;

/// <summary>
/// 读取条目种类：名称不分大小写；未知的名称、数字或 null 一律当作 <see cref="MarketItemKind.Plugin"/>。
/// </summary>
public sealed class UnknownAsPluginKindConverter : JsonConverter<MarketItemKind>
{
    public override MarketItemKind Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.String
            && System.Enum.TryParse(reader.GetString(), ignoreCase: true, out MarketItemKind kind)
            && System.Enum.IsDefined(kind))
            return kind;
        if (reader.TokenType is JsonTokenType.StartObject or JsonTokenType.StartArray)
            reader.Skip();
        return MarketItemKind.Plugin;
    }

    public override void Write(Utf8JsonWriter writer, MarketItemKind value, JsonSerializerOptions options) =>
        writer.WriteStringValue(value.ToString().ToLowerInvariant());
}
