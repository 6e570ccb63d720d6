// Stand-in for MiniJSON: Json.Serialize/Deserialize handed on to System.Text.Json, with MiniJSON's result types.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try { return Convert(JsonSerializer.Deserialize<JsonElement>(json)); }
			catch (JsonException) { return null; }
		}

		public static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				// Duplicate keys throw here, while MiniJSON keeps the last value.
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
