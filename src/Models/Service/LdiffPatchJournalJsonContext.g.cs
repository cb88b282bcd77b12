#nullable enable

namespace RalmeMex.Models.Service
{
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RalmeMex.Models.Service.LdiffPatchJournal))]
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(WriteIndented = true)]
    internal partial class LdiffPatchJournalJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
