using System.Text.Json.Serialization;
using RalmeMex.Models;

namespace RalmeMex.Models.Service
{
	[JsonSourceGenerationOptions(WriteIndented = true)]
	[JsonSerializable(typeof(GameVersionSnapshotMeta))]
	internal partial class GameVersionSnapshotJsonContext : JsonSerializerContext
	{
	}
}
