namespace RalmeMex.Models.Service
{
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptions(WriteIndented = false)]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RalmeMex.Models.Service.CloudHashCacheFile))]
    internal partial class CloudHashJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
