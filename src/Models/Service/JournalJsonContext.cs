using System.Text.Json.Serialization;

namespace RalmeMex.Models.Service;

[JsonSerializable(typeof(CloudRestoreJournal))]
internal sealed partial class JournalJsonContext : JsonSerializerContext
{
}
